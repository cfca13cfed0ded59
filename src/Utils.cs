using System;
using System.Globalization;

public static class Utils
{
	private static readonly string[] PREFIX = { "", "K", "M", "G", "T", "P", "E", "Z", "Y" };

	/// <summary>
	/// Big numbers in thousands with a metric prefix and two decimals cut, not rounded: 1234 gives
	/// "1.23K", 999999 "999.99K". Below 1000 the rounded integer.
	/// </summary>
	public static string ToMetricPrefixString(this double value)
	{
		int n = 0;
		while (value >= 1000 && n < PREFIX.Length - 1)
		{
			value /= 1000;
			++n;
		}
		if (n == 0)
			return Math.Round(value).ToString(CultureInfo.InvariantCulture);
		return (Math.Floor(value * 100 + 1e-9) / 100).ToString("0.00", CultureInfo.InvariantCulture) + PREFIX[n];
	}

	public static int GetRandom(int[] values)
	{
		return values[UnityEngine.Random.Range(0, values.Length)];
	}
}
