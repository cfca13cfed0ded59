using UnityEngine;
using System.Collections;

/// <summary>
/// The girls and the level loop: a girl appears, leaves with hearts, and after the stage count the
/// day's girl comes as the boss on a timer.
/// </summary>
public class GirlManager : MonoBehaviour
{
	private const int REAL_START = 31;
	private const int HEARTS = 5;

	public static GirlManager Instance { get; private set; }

	// Girl with "Girl/imgBody" children and no attack: the attack is added here.
	public Girl prefab;

	private Girl[] girls = new Girl[51];
	private RealGirlData[] realGirls = new RealGirlData[32];
	private int girlCount;
	private float bossTime;
	private bool leaving;

	public Girl Current { get; private set; }
	public bool IsBoss { get; private set; }
	public bool IsBossFailed { get; private set; }

	private int StageLimit
	{
		get { return Mathf.Max(1, GoogleDocAPI.GetValue<int>("Common", 11, 3, 0) - (int)GetRealGirl(AppData.Real.StageCount).EffectX); }
	}

	private void Awake()
	{
		Instance = this;
		// Clones stay asleep until they appear, so Init and the attack come before Girl.Awake.
		prefab.gameObject.SetActive(false);
	}

	private void Start()
	{
		girlCount = GoogleDocAPI.GetValue<int>("Common", 13, 3, 0);
		for (int i = 0; i < girlCount; ++i)
			girls[i] = Create(i);
		for (int i = 0; i < AppData.RealCount; ++i)
			NewRealGirl(GetRealGirl(AppData.RealSlot[i]).ImageIndex);
		Next();
	}

	private void Update()
	{
		// The boss timer starts after the boss intro.
		if (bossTime > 0 && !leaving && !BossEffect.Instance.IsShowing)
		{
			bossTime -= Time.deltaTime;
			if (bossTime <= 0)
				Current.attack.Gone(false);
		}
	}

	private Girl Create(int index)
	{
		Girl girl = Instantiate(prefab) as Girl;
		girl.name = string.Format("Girl{0:00}", index);
		girl.transform.SetParent(transform, false);
		girl.Init(index);
		if (index < REAL_START)
			girl.attack = girl.gameObject.AddComponent<TapAttack>();
		else
			girl.attack = girl.gameObject.AddComponent<SwipeAttack>();
		return girl;
	}

	public Girl GetGirl(int index)
	{
		return girls[index];
	}

	// All real girls load at once in sheet order, so names and album places don't depend on who asks first.
	public RealGirlData GetRealGirl(int index)
	{
		if (realGirls[0] == null)
		{
			for (int i = 0; i < realGirls.Length; ++i)
			{
				realGirls[i] = new RealGirlData();
				realGirls[i].InitWithDocs(i + 2);
			}
		}
		return realGirls[index];
	}

	public float GetRealGirlEffect(int index)
	{
		return GetRealGirl(index).EffectX * 0.01f;
	}

	public void NewRealGirl(int imageIndex)
	{
		if (girls[REAL_START + imageIndex] == null)
			girls[REAL_START + imageIndex] = Create(REAL_START + imageIndex);
	}

	public void RemoveRealGirl(int imageIndex)
	{
		Girl girl = girls[REAL_START + imageIndex];
		if (girl == null)
			return;
		girls[REAL_START + imageIndex] = null;
		if (Current == girl)
		{
			StopAllCoroutines();
			Next();
		}
		Destroy(girl.gameObject);
	}

	public void Restart()
	{
		StopAllCoroutines();
		IsBossFailed = false;
		if (Current != null)
			Current.Disappear();
		Next();
	}

	// The boss is the day's girl; the others are drawn at random, a real girl now and then.
	private void Next()
	{
		IsBoss = AppData.StageCount >= StageLimit;
		int index = AppData.Level % girlCount;
		if (!IsBoss || IsBossFailed)
		{
			index = Random.Range(0, girlCount);
			// Half a chance in 20 for each real girl owned.
			int real = Random.Range(REAL_START, REAL_START + 40);
			if (real < girls.Length && girls[real] != null)
				index = real;
		}
		Current = girls[index];
		leaving = false;
		bossTime = 0;
		Current.Appear(AppData.Level, OnGone);
		if (IsBoss && !IsBossFailed)
		{
			bossTime = GoogleDocAPI.GetValue<float>("Common", 12, 3, 0) + GetRealGirl(AppData.Real.BossTime).EffectX;
			BossEffect.Instance.Show();
		}
	}

	private void OnGone(bool success)
	{
		if (leaving)
			return;
		leaving = true;
		bool boss = IsBoss && !IsBossFailed;
		if (success)
		{
			AppData.DateCount++;
			double love = DataManager.Girl.Bonus * (1 + GetRealGirlEffect(AppData.Real.LovePoint)) * (boss ? 1 + GetRealGirlEffect(AppData.Real.BossLovePoint) : 1);
			for (int i = 0; i < HEARTS; ++i)
				HeartPool.Instance.Spawn(love / HEARTS);
			if (boss)
			{
				if (AppData.GetGirlClear(Current.Index) == 0)
					AppData.SetGirlClear(Current.Index, 1);
				AppData.StageCount = 0;
				AppData.Level++;
				// The best time to day 70 since the last rebirth.
				if (AppData.Level + 1 == 70 && (AppData.PlayTime70High == 0 || AppData.PlayTime70 < AppData.PlayTime70High))
					AppData.PlayTime70High = AppData.PlayTime70;
				NextLevelPanel.Instance.Show();
			}
			else if (!IsBoss)
			{
				AppData.StageCount++;
			}
			IsBossFailed = false;
		}
		else
		{
			IsBossFailed = true;
			if (!AppData.GetTutorial(AppData.TUTORIAL_BOSS_FAILED))
			{
				AppData.SetTutorial(AppData.TUTORIAL_BOSS_FAILED, true);
				UIMessage.Instance.ShowLocalizedText("tutorial_boss_failed", 3f);
				UINotice.Instance.ShowLocalizedText("tutorial_boss_failed");
			}
		}
		StartCoroutine(AnimNext());
	}

	// The attack slides her off in 0.2 s; then the next girl comes.
	private IEnumerator AnimNext()
	{
		yield return new WaitForSeconds(0.25f);
		Current.Disappear();
		Next();
	}
}
