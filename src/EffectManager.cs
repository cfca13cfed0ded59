using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Pools of hit effects fired by name, and the skill and bonus effects shown for a while.
/// </summary>
public class EffectManager : MonoBehaviour
{
	public enum eType
	{
		SkillDamage,
		SkillGift,
		SkillKiss,
		Bonus,
	}

	private const float DURATION = 1f;

	public static EffectManager Instance { get; private set; }

	public EffectBase.Info[] infos =
	{
		new EffectBase.Info { name = "Heart", prefab = "Prefabs/Effects/Heart", prewarm = 10 },
		new EffectBase.Info { name = "Damage", prefab = "Prefabs/Effects/Damage", prewarm = 10 },
	};

	// One per eType.
	public GameObject[] effects = new GameObject[4];

	private float[] times = new float[4];

	private void Awake()
	{
		Instance = this;
		foreach (EffectBase.Info info in infos)
		{
			info.pool = new List<EffectBase>();
			if (ResourceCache.Load<GameObject>(info.prefab) == null)
				continue;
			for (int i = 0; i < info.prewarm; ++i)
				New(info);
		}
	}

	private void Update()
	{
		for (int i = 0; i < times.Length; ++i)
		{
			if (times[i] > 0 && (times[i] -= Time.deltaTime) <= 0)
				EffectEnd((eType)i);
		}
	}

	private EffectBase New(EffectBase.Info info)
	{
		GameObject obj = Instantiate(ResourceCache.Load<GameObject>(info.prefab)) as GameObject;
		obj.transform.SetParent(info.parent != null ? info.parent : transform, false);
		// Wakes the clone so it can be shown at once later.
		obj.SetActive(true);
		obj.SetActive(false);
		EffectBase effect = obj.GetComponent<EffectBase>();
		info.pool.Add(effect);
		return effect;
	}

	public void Fire(string name, Vector3 position)
	{
		EffectBase.Info info = Array.Find(infos, x => x.name == name);
		if (info == null || info.pool.Count == 0)
			return;
		info.current = (info.current + 1) % info.pool.Count;
		EffectBase effect = info.pool[info.current];
		// The next one is still playing: the pool grows.
		if (!effect.End)
			effect = New(info);
		effect.Show(position);
	}

	// SkillGift stays until EffectEnd; the others end after DURATION.
	public void Effect(eType type)
	{
		if (type == eType.SkillDamage)
			GirlManager.Instance.Current.Damage(DataManager.Skill.Damage(1), true, false);
		times[(int)type] = type == eType.SkillGift ? 0 : DURATION;
		if (effects[(int)type] != null)
			effects[(int)type].SetActive(true);
	}

	public void EffectEnd(eType type)
	{
		times[(int)type] = 0;
		if (effects[(int)type] != null)
			effects[(int)type].SetActive(false);
	}
}
