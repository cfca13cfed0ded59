using System;

// The numbers of the Skill, Item and Girl sheets, worked out for the saved levels.
public static class DataManager
{
	private static double Value(string doc, int row, int col)
	{
		return GoogleDocAPI.GetValue<double>(doc, row, col);
	}

	private static double Effect(int index)
	{
		return GirlManager.Instance.GetRealGirlEffect(index);
	}

	// The price of the upgrade from level to level + 1, less the upgrade discount.
	private static double Price(double price, double growth, int level)
	{
		return Math.Floor(price * Math.Pow(growth, level) * (1 - Effect(AppData.Real.UpgradeDiscount)));
	}

	public static class Skill
	{
		// Row i + 1 for skill i: 1 price, 2 price growth, 3 value at level 1, 4 step, 5 growth.
		public static double GetPrice(int i, int level)
		{
			return Price(Value("Skill", i + 1, 1), Value("Skill", i + 1, 2), level);
		}

		// 0 tap damage, 1 a hit worth that many taps, 2 kisses a second, 3 gift damage bonus (%),
		// 4 tap damage bonus while button 3 runs (%), 5 love points a tap (% of tap damage).
		// A skill not bought yet tells its first level's value.
		public static double Damage(int i)
		{
			int level = Math.Max(AppData.SkillLevel[i], 1) - 1;
			double value = (Value("Skill", i + 1, 3) + Value("Skill", i + 1, 4) * level) * Math.Pow(Value("Skill", i + 1, 5), level);
			if (i == 1)
				return value * Damage(0);
			if (i != 0)
				return value;
			value *= AppData.Real.AllDamage * (1 + Effect(AppData.Real.TapDamage));
			if (SkillManager.Instance != null && SkillManager.Instance.IsActivated(3))
				value *= 1 + Damage(4) * 0.01;
			return value;
		}
	}

	public static class Item
	{
		// Column (i + 1) * 2 + 1 for item i: row 1 sprite, 2 price, 3 price growth, 4 damage a
		// level, 5 damage growth.
		public static double GetPrice(int i, int level)
		{
			return Price(Value("Item", 2, (i + 1) * 2 + 1), Value("Item", 3, (i + 1) * 2 + 1), level);
		}

		// Damage a second at ItemLevel[i]; AllDamage already holds the DPS girl's effect.
		public static double Damage(int i)
		{
			int col = (i + 1) * 2 + 1, level = AppData.ItemLevel[i];
			if (level == 0)
				return 0;
			return Value("Item", 4, col) * level * Math.Pow(Value("Item", 5, col), level - 1) * AppData.Real.AllDamage;
		}
	}

	public static class Girl
	{
		// Each Girl sheet row from 1 is a rule from the level in column 0 on: 1 HP growth a level,
		// 2 love point growth a level. Common rows 14 and 15 hold the values at level 0, row 16
		// the boss's HP in girls' HP.
		private static double Grow(int col)
		{
			double value = 1;
			int level = AppData.Level;
			for (int row = 1; Has(row); ++row)
			{
				int from = GoogleDocAPI.GetValue<int>("Girl", row, 0);
				int to = Has(row + 1) ? GoogleDocAPI.GetValue<int>("Girl", row + 1, 0) : level;
				if (level > from)
					value *= Math.Pow(Value("Girl", row, col), Math.Min(level, to) - from);
			}
			return value;
		}

		private static bool Has(int row)
		{
			return GoogleDocAPI.GetValue<string>("Girl", row, 0) != "";
		}

		public static double HP
		{
			get { return Math.Floor(Value("Common", 14, 3) * Grow(1)); }
		}

		public static double BossHP
		{
			get { return HP * Value("Common", 16, 3); }
		}

		public static double Bonus
		{
			get { return Value("Common", 15, 3) * Grow(2); }
		}
	}
}
