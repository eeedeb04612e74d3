// Replacement of the CSVReader script: splits CSV text into a grid indexed [column, row]. Each line
// (LF or CRLF) is a row, so text ending in a newline has a last, empty row; fields are split on
// commas, a quoted field may hold commas and doubled quotes. Missing cells are null.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class CSVReader
{
	public static string[,] SplitCsvGrid(string csvText)
	{
		string[] lines = csvText.Split('\n');
		List<List<string>> rows = new List<List<string>>();
		int width = 0;
		foreach (string line in lines)
		{
			List<string> fields = SplitCsvLine(line.TrimEnd('\r'));
			rows.Add(fields);
			if (fields.Count > width) width = fields.Count;
		}
		string[,] grid = new string[width, rows.Count];
		for (int y = 0; y < rows.Count; y++)
			for (int x = 0; x < rows[y].Count; x++) grid[x, y] = rows[y][x];
		return grid;
	}

	static List<string> SplitCsvLine(string line)
	{
		List<string> fields = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted)
			{
				if (c != '"') field.Append(c);
				else if (i + 1 < line.Length && line[i + 1] == '"') field.Append(line[++i]);
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',')
			{
				fields.Add(field.ToString());
				field.Length = 0;
			}
			else field.Append(c);
		}
		fields.Add(field.ToString());
		return fields;
	}

	/// <summary>Logs the grid, one row a line, cells separated by "|".</summary>
	public static void DebugOutputGrid(string[,] grid)
	{
		StringBuilder text = new StringBuilder();
		for (int y = 0; y < grid.GetLength(1); y++)
		{
			for (int x = 0; x < grid.GetLength(0); x++) text.Append(grid[x, y]).Append('|');
			text.Append('\n');
		}
		Debug.Log(text.ToString());
	}
}
