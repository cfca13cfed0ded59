/*
 * Holds one row of the "Real" sheet. InitWithDocs reads the row's numbers and adds the object to a
 * static list chosen by its Girl value. Level comes from AppData.RealLevel by Index. Price, effect
 * values, localized texts and sprites are all derived from that level and the row's numbers.
 */
using System.Collections.Generic;
using UnityEngine;

public class RealGirlData
{
	private const int GroupCount = 10;

	public static List<RealGirlData>[] Group = new List<RealGirlData>[GroupCount];

	public static int Count
	{
		get;
		set;
	}

	public int Index
	{
		get;
		private set;
	}

	public int ImageIndex
	{
		get;
		private set;
	}

	public int Girl
	{
		get;
		private set;
	}

	public int Seq
	{
		get;
		private set;
	}

	public int MaxLevel
	{
		get;
		private set;
	}

	public float LevelX
	{
		get;
		private set;
	}

	public float LevelY
	{
		get;
		private set;
	}

	public float StartX
	{
		get;
		private set;
	}

	public float StartY
	{
		get;
		private set;
	}

	public int SlotIndex
	{
		get;
		set;
	}

	public int Level
	{
		get
		{
			return AppData.RealLevel[Index];
		}
	}

	public void InitWithDocs(int row)
	{
		// Sheet row 2 becomes Index 0.
		Index = row - 2;
		ImageIndex = GoogleDocAPI.GetValue<int>("Real", row, 1, 0);
		Girl = GoogleDocAPI.GetValue<int>("Real", row, 2, 0);
		// Girl must lie in 0 to 9 to index Group. Seq is the count after adding, so the first row
		// of a group gets Seq 1 in load order.
		if (Group[Girl] == null)
		{
			Group[Girl] = new List<RealGirlData>();
		}
		Group[Girl].Add(this);
		Seq = Group[Girl].Count;
		MaxLevel = GoogleDocAPI.GetValue<int>("Real", row, 4, 0);
		LevelX = GoogleDocAPI.GetValue<float>("Real", row, 5, 0);
		LevelY = GoogleDocAPI.GetValue<float>("Real", row, 6, 0);
		StartX = GoogleDocAPI.GetValue<float>("Real", row, 7, 0);
		StartY = GoogleDocAPI.GetValue<float>("Real", row, 8, 0);
	}

	public int GetPrice(int level)
	{
		// At a nonzero MaxLevel the price is 0. Otherwise it is LevelX·(level+1)^LevelY truncated:
		// LevelX 10, LevelY 2, level 2 gives 90.
		return (MaxLevel == 0 || level != MaxLevel) ? ((int)(LevelX * Mathf.Pow(level + 1, LevelY))) : 0;
	}

	public float GetEffectX(int level)
	{
		return (level != 0) ? (StartX * level) : 0f;
	}

	public float GetEffectY(int level)
	{
		// StartY·(level+1)/2 raised by the DPS real girl's EffectX percent. StartY 4, level 3 and
		// EffectX 10 give 4·4·0.5·1.1 = 8.8; level 0 gives 0.
		return (level != 0) ? (StartY * (level + 1) * 0.5f * (1f + GirlManager.Instance.GetRealGirl(AppData.Real.DPS).EffectX * 0.01f)) : 0f;
	}

	public string Name
	{
		get
		{
			return string.Format(GoogleDocsLocalization.Instance.Get(string.Format("real_name_format_{0:00}", Girl)), Seq);
		}
	}

	public float EffectX
	{
		get
		{
			return GetEffectX(Level);
		}
	}

	public float EffectY
	{
		get
		{
			return GetEffectY(Level);
		}
	}

	public float EffectNextX
	{
		get
		{
			return GetEffectX(Level + 1);
		}
	}

	public float EffectNextY
	{
		get
		{
			return GetEffectY(Level + 1);
		}
	}

	public string EffectXDesc
	{
		get
		{
			// Index 20 and above share skill text 00.
			return string.Format(GoogleDocsLocalization.Instance.Get(string.Format("real_girl_skill_{0:00}", (Index >= 20) ? 0 : Index)), EffectX);
		}
	}

	public string EffectYDesc
	{
		get
		{
			return string.Format(GoogleDocsLocalization.Instance.Get("real_girl_skill_common"), EffectY);
		}
	}

	public string EffectNextXDesc
	{
		get
		{
			return string.Format(GoogleDocsLocalization.Instance.Get(string.Format("real_girl_skill_{0:00}", (Index >= 20) ? 0 : Index)), EffectNextX);
		}
	}

	public string EffectNextYDesc
	{
		get
		{
			return string.Format(GoogleDocsLocalization.Instance.Get("real_girl_skill_common"), EffectNextY);
		}
	}

	public Sprite Image
	{
		get
		{
			return ResourceCache.Load<Sprite>(string.Format("Sprites/Girls/Real/Real{0:00}", ImageIndex));
		}
	}

	public Sprite Icon
	{
		get
		{
			return ResourceCache.Load<Sprite>("Atlas/AtlasUI", string.Format("RealSmall{0:00}", ImageIndex));
		}
	}

	public int Price
	{
		get
		{
			return GetPrice(Level);
		}
	}

	public int Spent
	{
		get
		{
			// Slot price plus the prices of levels 1 to Level−1. Level 3 adds
			// GetPrice(1)+GetPrice(2); Level 0 or 1 gives the slot price alone.
			int spent = RealPanel.PRICE[SlotIndex];
			for (int i = 1; i < Level; i++)
			{
				spent += GetPrice(i);
			}
			return spent;
		}
	}
}
