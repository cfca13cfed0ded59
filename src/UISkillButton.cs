using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A skill button of the game panel (slot 0..4 runs skill slot + 1 of SkillPanel). The cooldown
/// counts from the start, in server seconds, so it runs on while the game is closed.
/// </summary>
public class UISkillButton : MonoBehaviour
{
	// A note's bonus skill runs this long (SkillManager's note text counts it down).
	private const float BONUS_DURATION = 15f;

	public int index;
	public Text txtTime;

	private float elapsed;
	private float duration;
	private bool pressed;

	public float Duration
	{
		get
		{
			int real = AppData.Real.SkillDuration[index];
			return SkillManager.SkillDuration[index] * (1f + (real < 0 ? 0f : GirlManager.Instance.GetRealGirlEffect(real)));
		}
	}

	public float Cooltime
	{
		get { return SkillManager.SkillCooltime[index] * Mathf.Max(0f, 1f - GirlManager.Instance.GetRealGirlEffect(AppData.Real.SkillCooltime[index])); }
	}

	public float Remain
	{
		get { return (AppData.SkillTime[index] - TimeManager.CurrentTime) + Cooltime; }
	}

	private void Awake()
	{
		SkillManager.btnSkill[index] = this;
	}

	private void Update()
	{
		long remain = (long)Mathf.Ceil(Remain);
		txtTime.text = remain > 0 ? string.Format("{0}:{1:00}", TimeManager.GetMinute(remain, true), TimeManager.GetSecond(remain)) : string.Empty;
	}

	public void OnClick()
	{
		if (SkillManager.Instance.IsActivated(index) || Remain > 0)
			return;
		pressed = true;
		Skill();
		pressed = false;
	}

	public void Skill()
	{
		elapsed = 0f;
		duration = pressed ? Duration : BONUS_DURATION;
		AppData.SkillTime[index] = TimeManager.CurrentTime;
		AppData.AddSkillCount(index);
		SoundManager.Instance.Play(string.Format("skill{0}", index));
		SkillManager.Instance.SkillStart(index);
	}

	// Returns the time the skill has run; ends it at its duration.
	public float UpdateDuration(float deltaTime)
	{
		elapsed += deltaTime;
		if (elapsed >= duration)
			SkillManager.Instance.SkillEnd(index);
		return elapsed;
	}

	public void ResetCooltime()
	{
		AppData.SkillTime[index] = TimeManager.CurrentTime - (long)Mathf.Ceil(Cooltime);
	}
}
