using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SkillManager : MonoBehaviour {
	/// <summary>
	/// SKILL_NAME is read at index + 1 by the description lookups, so entry 0 is never used for a
	/// skill button's description.
	/// </summary>
	public static string[] SKILL_NAME = { "skill_handsome", "skill_kiss_4", "skill_kiss_3", "skill_kiss_2", "skill_kiss_1", "skill_kiss_perfect", "skill_rebirth" };
	public static int[] SKILL_LEVEL_LIMIT = { 0, 50, 100, 200, 300, 400, 500 };		// 스킬 해금 레벨
	/// <summary>
	/// Indexed by skill number 0..5, one per entry in skillOn; index 5 has zero cooldown and zero
	/// duration because its own timer runs in Update.
	/// </summary>
	public static float[] SkillCooltime = { 530, 530, 30 * 59, 30 * 59, 3530, 0 };		// 스킬 쿨타임
	public static float[] SkillDuration = { 1, 30, 30, 30, 30, 0 };		// 스킬 지속 시간

	public static SkillManager Instance { get; private set; }

	public static UISkillButton[] btnSkill = new UISkillButton[5];		// 스킬 버튼
	public Transform tmSkill;		// 스킬 사용시 나타나는 연출
	Image imgSkill;
	public Text txtDesc;		// 스킬 설명

	public GameObject imgObesession;	// 강박 이미지
	public Text txtObesession;			// 강박 남은 시간
	float durationObesession;			// 강박 남은 시간

	public UIConveyor[] conveyers;

	float skillTapInterval;			// 키스 연타 타격 간격
	float skillTapTime;				// 키스 연타 누적 시간

	Queue<int> skills = new Queue<int>();			// 스킬 큐 (한 번에 하나씩 연출을 위해)
	bool[] skillOn = new bool[6];					// 스킬 사용중인지
	int bonusSkill = -1;							// 보너스 스킬 (아직 보너스가 아니라면 -1)

	void Awake() {
		Instance = this;
		imgSkill = tmSkill.GetComponent<Image>();
	}

	// 스킬 시작
	public void SkillStart(int index) {
		switch (index) {
		case 0:		// 도발은 바로 연출 시작
			EffectManager.Instance.Effect(EffectManager.eType.SkillDamage);
			break;
		case 1:		// 키스 연타는 타격 간격 초기화
			skillTapTime = 0;
			// Damage(2) is taken as hits per second, so a value of 4 gives a 0.25 second tick;
			// zero would give an infinite interval and no hits.
			skillTapInterval = 1.0f / (float)DataManager.Skill.Damage(2);		// 스킬 틱 간격 설정
			break;
		case 2:		// 탕약 효과 연출 시작
			EffectManager.Instance.Effect(EffectManager.eType.SkillGift);
			break;
		case 5:		// 강박은 (남은 시간이) 종료 될 때까지 활성화
			durationObesession = 120f;
			imgObesession.SetActive(true);
			break;
		}
		skillOn[index] = true;

		// Skill 5 has no cut-in; others queue so only one AnimSkill runs at a time, and a new one
		// starts only when the queue was empty.
		if (index != 5) {
			skills.Enqueue(index);
			if (skills.Count == 1) {
				StartCoroutine(AnimSkill(index));
			}
		}
		GamePanel.Instance.UpdateInfo();		// 버튼 갱신
		SkillPanel.Instance.Refresh();
	}

	// 스킬 종료
	public void SkillEnd(int index) {
		switch (index) {
		case 2:		// 탕약 기능을 종료
			EffectManager.Instance.EffectEnd(EffectManager.eType.SkillGift);
			break;
		case 5:		// 강박 비주얼을 종료
			imgObesession.SetActive(false);
			break;
		}

		// Clearing bonusSkill here stops Update from rewriting the note text after the skill ends.
		if (bonusSkill == index) {		// 보너스 스킬이 종료되면 텍스트 삭제
			bonusSkill = -1;
			GamePanel.Instance.txtNoteSkill.text = string.Empty;
		}
		skillOn[index] = false;
		GamePanel.Instance.UpdateInfo();		// 버튼 갱신
	}

	// 스킬 사용중일 때 유지
	void Update() {
		float deltaTime = Time.deltaTime;
		// While the panel is hidden, no time is consumed, so timers and tap ticks pause.
		if (!GamePanel.Instance.Visible) {
			return;
		}

		if (durationObesession > 0) {
			durationObesession -= deltaTime;
			long time = (long)durationObesession;		// 남는 시간 표시
			// Under one second the value shows one decimal, e.g. 0.4; otherwise minutes:seconds,
			// e.g. 75 becomes 1:15.
			txtObesession.text = (durationObesession <= 0f) ? string.Empty : (time == 0 ? string.Format("{0:0.0}", durationObesession) : string.Format("{0}:{1:00}", TimeManager.GetMinute(time, false), TimeManager.GetSecond(time)));
			if (durationObesession <= 0) {				// 강박 종료
				SkillEnd(5);
			}
		}
		if (IsActivated(1)) {		// 키스 연타의 경우 틱 간격마다 공격
			skillTapTime += deltaTime;
			// The while loop catches up on several ticks in one slow frame; the leftover carries
			// to the next frame.
			while (skillTapTime > skillTapInterval) {
				skillTapTime -= skillTapInterval;
				GirlManager.Instance.Current.Damage(AppData.AttackPoint, true, false);
			}
		}
		for (int i = 0; i < 5; i++) {
			if (IsActivated(i)) {
				float remain = btnSkill[i].UpdateDuration(deltaTime);		// 스킬 지속시간
				if (bonusSkill == i) {										// 보너스 스킬 상태를 표시
					// Assumes a bonus skill lasts 15 seconds; remain is taken as elapsed time, so
					// 3 elapsed shows 12 left.
					float left = 15f - remain;
					long time = (long)left;
					GamePanel.Instance.txtNoteSkill.text = string.Format("{0} <color=#ffff00>{1}</color>", string.Format(GoogleDocsLocalization.Instance.Get(string.Format("{0}_desc", SKILL_NAME[bonusSkill + 1])), Utils.ToMetricPrefixString(DataManager.Skill.Damage(bonusSkill + 1))), (time == 0 ? string.Format("{0:0.0}", left) : string.Format("{0}:{1:00}", TimeManager.GetMinute(time, false), TimeManager.GetSecond(time))));
				}
			}
		}
	}

	// 스킬 사용 연출
	IEnumerator AnimSkill(int index) {
		imgSkill.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", string.Format("skill_effect_{0}", index + 1));
		txtDesc.text = string.Format(GoogleDocsLocalization.Instance.Get(string.Format("{0}_desc", SKILL_NAME[index + 1])), Utils.ToMetricPrefixString(DataManager.Skill.Damage(index + 1)));
		Vector3 posStart = tmSkill.localPosition;

		Color color = txtDesc.color;
		color.a = 0;
		txtDesc.color = color;
		Vector3 posDesc = txtDesc.transform.localPosition;
		txtDesc.gameObject.SetActive(true);

		float time = 0f;
		float duration = 1.0f;
		float SPEED = 3000f;
		float t = duration / 3f;

		while (time < duration) {
			yield return new WaitForFixedUpdate();
			time += Time.deltaTime;

			float speed = 0f;
			if (time < t) {
				// Cut-in moves fast in the first third, slows to a tenth of SPEED in the middle
				// third, then speeds up again.
				speed = ((Mathf.Cos(time / t * Mathf.PI * 0.5f) + 0.1f) * SPEED);
			} else if (time < t * 2) {
				speed = SPEED * 0.1f;
			} else {
				speed = ((Mathf.Cos(((time - t * 2) / t) * Mathf.PI * 0.5f) + 0.1f) * SPEED);
			}

			tmSkill.localPosition += tmSkill.right * speed * Time.deltaTime;

			// Text alpha rises from 0 to 1 at the halfway point and back to 0; it drifts up in the
			// first half and down in the second.
			color.a = Mathf.Sin(time / duration * Mathf.PI);
			posDesc.y += Mathf.Cos(time / duration * Mathf.PI) * 30f * Time.deltaTime;
			txtDesc.transform.localPosition = posDesc;
			txtDesc.color = color;
		}
		tmSkill.localPosition = posStart;
		txtDesc.gameObject.SetActive(false);
		txtDesc.transform.localPosition = posDesc;

		// Dequeue only after the finished one, then start the next queued skill, keeping the chain
		// going.
		skills.Dequeue();
		if (skills.Count > 0) {
			int skill = skills.Peek();
			StartCoroutine(AnimSkill(skill));
		}
	}

	// 스킬 사용중인지
	public bool IsActivated(int index) {
		return skillOn[index];
	}

	// 보너스 스킬 시작
	public void Skill(int index) {
		bonusSkill = index;
		btnSkill[index].Skill();
	}
}
