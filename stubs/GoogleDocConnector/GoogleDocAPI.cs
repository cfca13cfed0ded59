// Stand-in for the GoogleDocConnector plug-in: reads the sheets from CSV files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

public enum GDRanageDirection { Collumn }

public class GDCellRange
{
	public int row, col;

	// An A1-style cell: letters for the column, the 1-based row after them.
	public GDCellRange(string cell, GDRanageDirection direction)
	{
		int i = 0;
		for (; char.IsLetter(cell[i]); i++) col = col * 26 + char.ToUpperInvariant(cell[i]) - 'A' + 1;
		col--;
		row = int.Parse(cell.Substring(i)) - 1;
	}
}

public class GDCellDictionaryRange
{
	public GDCellRange keys;
	public int shift, rowShift;

	public GDCellDictionaryRange(GDCellRange keys, int shift, int rowShift)
	{
		this.keys = keys; this.shift = shift; this.rowShift = rowShift;
	}
}

public class GoogleDocConnectorSettings
{
	static GoogleDocConnectorSettings instance;
	public static GoogleDocConnectorSettings Instance { get { return instance ?? (instance = new GoogleDocConnectorSettings()); } }

	public List<string> docs = File.ReadAllLines(GoogleDocReader.Path("settings.txt")).Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
}

public static class GoogleDocReader
{
	static readonly Dictionary<string, List<List<string>>> sheets = new Dictionary<string, List<List<string>>>();

	public static string Path(string file)
	{
		return System.IO.Path.Combine(AppContext.BaseDirectory, "Docs", file);
	}

	public static void RetivePublicSheetData(string doc, bool silent)
	{
		// Reads the sheet from Docs/<doc>.csv beside the program instead of fetching it online,
		// and the silent flag is ignored.
		sheets[doc] = Parse(File.ReadAllText(Path(doc + ".csv")));
	}

	public static string Cell(string doc, int row, int col)
	{
		if (!sheets.ContainsKey(doc)) RetivePublicSheetData(doc, false);
		var rows = sheets[doc];
		return row < rows.Count && col < rows[row].Count ? rows[row][col] : "";
	}

	// RFC 4180: quoted cells may hold commas, line breaks and doubled quotes.
	static List<List<string>> Parse(string text)
	{
		var rows = new List<List<string>>();
		var row = new List<string>();
		var cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"') cell.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') cell.Append(text[++i]);
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',' || c == '\n')
			{
				row.Add(cell.ToString());
				cell.Clear();
				if (c == '\n') { rows.Add(row); row = new List<string>(); }
			}
			else if (c != '\r') cell.Append(c);
		}
		if (cell.Length > 0 || row.Count > 0) { row.Add(cell.ToString()); rows.Add(row); }
		return rows;
	}
}

public static class GoogleDocAPI
{
	public static T GetValue<T>(string doc, int row, int col, int sheet = 0)
	{
		return To<T>(GoogleDocReader.Cell(doc, row, col));
	}

	// Keys down the column from the range's start to the first empty cell; each value sits shift
	// columns after the column next to its key.
	public static Dictionary<K, V> GetDictionary<K, V>(string doc, GDCellDictionaryRange range, int sheet = 0)
	{
		var dic = new Dictionary<K, V>();
		for (int row = range.keys.row; ; row++)
		{
			string key = GoogleDocReader.Cell(doc, row, range.keys.col);
			if (key.Length == 0) return dic;
			dic[To<K>(key)] = To<V>(GoogleDocReader.Cell(doc, row + range.rowShift, range.keys.col + 1 + range.shift));
		}
	}

	static T To<T>(string s)
	{
		return s.Length == 0 && typeof(T) != typeof(string) ? default(T) : (T)Convert.ChangeType(s, typeof(T), CultureInfo.InvariantCulture);
	}
}
