/*
 * Controls one on-screen girl: Awake caches the child "Girl" transform, the body sprite renderer
 * and the attack component, and Appear loads her sprite, resets her position, and starts the
 * appear and face coroutines. The level overload of Appear also sets HP from girl data. Damage
 * lowers HP, shakes her, plays effects and calls attack.Gone once the current girl's HP is zero.
 * The coroutines share timeAppear, timeFace and face, so Appear stops all running coroutines
 * before starting new ones. Index, set by Init, picks her sprite: in Awake for 31 to 50, in Appear
 * below 31.
 */
using Medvedya.SpriteDeformerTools;
using System;
using System.Collections;
using UnityEngine;

public class Girl : MonoBehaviour
{
	private const float SHAKE_GAP = 0.1f;

	private const string FACE_CLOSE = "close";

	private const string FACE_FEEL = "feel";

	private const string FACE_SMILE = "smile";

	private const string FACE_ANGRY = "angry";

	private const string CLOTH_PANTY = "img2Panty";

	private const string CLOTH_PANTY_ = "img2Panty_";

	private const string CLOTH_BRA = "img3Bra";

	private const string CLOTH_BRA_ = "img3Bra_";

	private const string CLOTH_BOTTOM = "img4Bottom";

	private const string CLOTH_TOP = "img5Top";

	private const string CLOTH_ACC = "img7Acc";

	private const float TIME_APPEAR = 0.5f;

	public SpriteRenderer imgFace;

	private SpriteRenderer imgBody;

	private Transform tm;

	private Transform tmGirl;

	private double currentHP;

	private float timeFace;

	private float timeAppear;

	public BaseAttack attack;

	public Animator animator;

	private SpriteDeformerAnimation deformer;

	private Vector3 origScale;

	public int Index
	{
		get;
		private set;
	}

	public bool Visible
	{
		get;
		private set;
	}

	public bool CanAttack
	{
		get
		{
			// True once the appear animation passes half its length, 0.25 of 0.5. A click sets
			// timeAppear to full, which makes this true at once and ends the AnimAppear loop on
			// its next check.
			return timeAppear / TIME_APPEAR > 0.5f;
		}
	}

	public double CurrentHP
	{
		get
		{
			return currentHP;
		}
		private set
		{
			// HP is clamped at zero so the exact 0.0 test in Damage can end her. The same ratio
			// goes to both HP bars.
			currentHP = Math.Max(value, 0.0);
			float hpRatio = (float)(currentHP / MaxHP);
			SpyPanel.Instance.barHP.value = hpRatio;
			UIHP.Instance.Value = hpRatio;
		}
	}

	public double MaxHP
	{
		get;
		private set;
	}

	private eFace face;

	private void Awake()
	{
		tm = transform;
		tmGirl = tm.FindChild("Girl");
		imgBody = tmGirl.FindChild("imgBody").GetComponent<SpriteRenderer>();
		attack = GetComponent<BaseAttack>();
		origScale = tm.localScale;
		// Indices 31 to 50 map to Real sprites 00 to 19; Index 35, for example, loads Real04.
		if (Index >= 31 && Index < 51)
		{
			imgBody.sprite = ResourceCache.Load<Sprite>(string.Format("Sprites/Girls/Real/Real{0:00}", Index - 31));
		}
		if (animator != null)
		{
			deformer = animator.GetComponent<SpriteDeformerAnimation>();
		}
	}

	private void Update()
	{
		Vector3 localPosition = tmGirl.localPosition;
		// Gentle bob of ±0.1 on y. AnimShake overrides x and y briefly, and this line rewrites y
		// every frame.
		localPosition.y = Mathf.Sin(Time.time) * 0.1f;
		tmGirl.localPosition = localPosition;
	}

	public void Init(int index)
	{
		Index = index;
	}

	private void OnMouseDown()
	{
		timeAppear = TIME_APPEAR;
	}

	public void Show()
	{
	}

	public void Appear(int level, BaseAttack.OnGone callback)
	{
		gameObject.SetActive(true);
		if (Index < 31)
		{
			if (imgBody != null)
			{
				imgBody.sprite = ResourceCache.Load<Sprite>(string.Format("Sprites/Girls/Girl{0:00}/Girl{0:00}", Index));
			}
			else if (deformer != null)
			{
				deformer.sprite = ResourceCache.Load<Sprite>(string.Format("Sprites/Girls/Girl{0:00}/Girl{0:00}", Index));
			}
		}
		tm.localPosition = Vector3.zero;
		Visible = true;
		attack.Init(callback);
		// Cancels any earlier appear, face or shake run, since they share timeAppear, timeFace and
		// face.
		StopAllCoroutines();
		if (imgFace != null)
		{
			StartCoroutine(AnimFace());
		}
		StartCoroutine(AnimAppear());
		// A normal girl or a failed boss uses HP. A live boss uses BossHP cut by the BossHP real
		// girl's EffectX percent: BossHP 1000 with EffectX 20 gives 800.
		double maxHP = (!GirlManager.Instance.IsBoss || GirlManager.Instance.IsBossFailed) ? DataManager.Girl.HP : (DataManager.Girl.BossHP * (1f - GirlManager.Instance.GetRealGirl(AppData.Real.BossHP).EffectX * 0.01f));
		MaxHP = maxHP;
		// MaxHP must be set first because the CurrentHP setter divides by it.
		CurrentHP = maxHP;
		UIHP.Instance.Name(Index);
	}

	/// <summary>
	/// Same visual setup as the level overload, but with no attack init and no HP or name update.
	/// </summary>
	public void Appear(bool bikini = false)
	{
		gameObject.SetActive(true);
		if (Index < 31)
		{
			if (imgBody != null)
			{
				// The bikini flag appends "_": Index 3 loads Sprites/Girls/Girl03/Girl03_.
				imgBody.sprite = ResourceCache.Load<Sprite>(string.Format("Sprites/Girls/Girl{0:00}/Girl{0:00}{1}", Index, (!bikini) ? string.Empty : "_"));
			}
			else if (deformer != null)
			{
				deformer.sprite = ResourceCache.Load<Sprite>(string.Format("Sprites/Girls/Girl{0:00}/Girl{0:00}{1}", Index, (!bikini) ? string.Empty : "_"));
			}
		}
		tm.localPosition = Vector3.zero;
		Visible = true;
		StopAllCoroutines();
		if (imgFace != null)
		{
			StartCoroutine(AnimFace());
		}
		StartCoroutine(AnimAppear());
	}

	public void Disappear()
	{
		Visible = false;
		// Zeroing timeAppear makes CanAttack false. Visible false ends the appear and face loops,
		// and deactivating the object stops its coroutines.
		timeAppear = 0f;
		gameObject.SetActive(false);
	}

	public void Damage(double damage, bool skill = false, bool gift = false)
	{
		if (animator != null)
		{
			animator.CrossFade("hit", 0.1f);
		}
		if (double.IsNaN(damage))
		{
			// NaN damage counts as a full MaxHP hit, so she is defeated.
			damage = MaxHP;
		}
		// If the third hand object is showing, it is hidden and the keep_touch text is shown as
		// both message and notice.
		if (GamePanel.Instance.hands[2].activeInHierarchy)
		{
			GamePanel.Instance.hands[2].SetActive(false);
			UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Get("keep_touch"), 3f);
			UINotice.Instance.Show(GoogleDocsLocalization.Instance.Get("keep_touch"));
		}
		GamePanel.Instance.Damage(damage, skill);
		CurrentHP -= damage;
		if (imgFace != null)
		{
			Smile();
		}
		StartCoroutine(AnimShake());
		// Tests the GirlManager's current girl, not necessarily this instance.
		if (GirlManager.Instance.Current.CurrentHP == 0.0)
		{
			attack.Gone(true);
		}
		if (!gift)
		{
			// Effects spawn 50 pixels above the pointer, converted to world space; for skill
			// damage they spawn at the origin. Gift damage spawns none.
			EffectManager.Instance.Fire("Heart", (!skill) ? Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y + 50f, 0f)) : Vector3.zero);
			EffectManager.Instance.Fire("Damage", (!skill) ? Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y + 50f, 0f)) : Vector3.zero);
		}
	}

	private IEnumerator AnimAppear()
	{
		Vector3 origPos = tm.localPosition;
		Vector3 position = tm.localPosition;
		timeAppear = 0f;
		while (timeAppear < TIME_APPEAR && Visible)
		{
			// y dips 0.5 at a quarter of the time, returns at half, and rises 0.5 at three
			// quarters, while scale grows from 0.5 to 1. Scale and position are restored when the
			// loop ends, whether by time or by Visible turning false.
			position.y = origPos.y + Mathf.Sin(timeAppear / TIME_APPEAR * 2f * Mathf.PI) * -0.5f;
			tm.localPosition = position;
			tm.localScale = origScale * Mathf.Lerp(0.5f, 1f, timeAppear / TIME_APPEAR);
			yield return new WaitForFixedUpdate();
			timeAppear += Time.fixedDeltaTime;
		}
		tm.localScale = origScale;
		tm.localPosition = origPos;
	}

	private IEnumerator AnimFace()
	{
		imgFace.color = new Color(0f, 0f, 0f, 0f);
		timeFace = 0f;
		// A smile stopped by Appear or by her leaving cannot reset face, so it is reset here.
		face = eFace.Idle;
		while (Visible)
		{
			yield return new WaitForFixedUpdate();
			// Blinks "close" for 0.2 s about every 2.5 s. Smile, Feel and Anger set timeFace to 1,
			// which puts off the next blink to about 1.5 s later.
			if (timeFace > 2.5f)
			{
				yield return StartCoroutine(AnimFace("close", 0.2f));
				timeFace = 0f;
			}
			else if (timeFace == -1.0)
			{
				yield return StartCoroutine(AnimFace("feel", 1f));
				timeFace = 0f;
			}
			else if (timeFace == -2.0)
			{
				yield return StartCoroutine(AnimFace("smile", 1f));
				timeFace = 0f;
			}
			timeFace += Time.deltaTime;
		}
	}

	private IEnumerator AnimFace(string face, float duration)
	{
		// Shows the face overlay for the duration, then hides it and returns face to Idle.
		imgFace.color = Color.white;
		yield return new WaitForSeconds(duration);
		imgFace.color = Color.clear;
		this.face = eFace.Idle;
	}

	public void Anger()
	{
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(AnimAnger());
		}
	}

	private IEnumerator AnimAnger()
	{
		timeFace = 1f;
		yield return StartCoroutine(AnimFace("angry", 1.5f));
	}

	public void Smile()
	{
		// Stops smiles from stacking. face stays Smile until the 2 s AnimFace ends.
		if (face != eFace.Smile)
		{
			StartCoroutine(AnimSmile());
		}
	}

	private IEnumerator AnimSmile()
	{
		face = eFace.Smile;
		timeFace = 1f;
		yield return StartCoroutine(AnimFace("smile", 2f));
	}

	public void Feel()
	{
		StartCoroutine(AnimFeel());
	}

	private IEnumerator AnimFeel()
	{
		timeFace = 1f;
		yield return StartCoroutine(AnimFace("feel", 2f));
	}

	private IEnumerator AnimShake()
	{
		Vector3 pos = tmGirl.localPosition;
		float time = 0f;
		// Shakes for 0.1 s with random offsets of ±0.1 at each fixed step, then puts the child
		// back at zero.
		float duration = 0.1f;
		while (time < duration)
		{
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			pos.x = UnityEngine.Random.Range(-0.1f, 0.1f);
			pos.y = UnityEngine.Random.Range(-0.1f, 0.1f);
			tmGirl.localPosition = pos;
		}
		tmGirl.localPosition = Vector3.zero;
	}

	public enum eFace
	{
		Idle = 0,
		Close = 1,
		Smile = 2,
		Feel = 3,
		Angry = 4
	}
}
