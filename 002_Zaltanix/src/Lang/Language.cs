using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Localised texts. Each sheet is a file Localization/&lt;sheet&gt;.csv beside the game: a header
/// "key,ES,EN,..." and one row per key. SwitchLanguage loads the column of a language and tells
/// every object in the loaded scenes (SwitchLanguage message), so their labels read again.
/// </summary>
public static class Language
{
	public static string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Localization");

	public static LanguageCode currentLanguage { get; private set; }

	private static Dictionary<string, Dictionary<string, string>> _sheets = new Dictionary<string, Dictionary<string, string>>();

	public static bool SwitchLanguage(LanguageCode code)
	{
		var sheets = new Dictionary<string, Dictionary<string, string>>();
		if (Directory.Exists(folder))
		{
			foreach (string file in Directory.GetFiles(folder, "*.csv"))
			{
				string[] lines = File.ReadAllLines(file);
				if (lines.Length == 0)
				{
					continue;
				}
				int column = Array.IndexOf(SplitRow(lines[0]), code.ToString());
				if (column < 1)
				{
					continue;
				}
				var texts = new Dictionary<string, string>();
				for (int i = 1; i < lines.Length; i++)
				{
					string[] row = SplitRow(lines[i]);
					if (row.Length > column && row[0].Length > 0)
					{
						texts[row[0]] = row[column];
					}
				}
				sheets[Path.GetFileNameWithoutExtension(file)] = texts;
			}
		}

		if (sheets.Count == 0)
		{
			return false;
		}

		_sheets = sheets;
		currentLanguage = code;

		for (int i = 0; i < SceneManager.sceneCount; i++)
		{
			foreach (GameObject root in SceneManager.GetSceneAt(i).GetRootGameObjects())
			{
				root.BroadcastMessage("SwitchLanguage", code, SendMessageOptions.DontRequireReceiver);
			}
		}
		return true;
	}

	/// <summary>
	/// The text of a key in any sheet; the key itself when no sheet has it.
	/// </summary>
	public static string Get(string key)
	{
		foreach (Dictionary<string, string> sheet in _sheets.Values)
		{
			string text;
			if (sheet.TryGetValue(key, out text))
			{
				return text;
			}
		}
		return key;
	}

	public static string Get(string key, string sheet)
	{
		Dictionary<string, string> texts;
		string text;
		if (_sheets.TryGetValue(sheet, out texts) && texts.TryGetValue(key, out text))
		{
			return text;
		}
		return key;
	}

	/// <summary>
	/// Splits a CSV row; a field in double quotes may hold commas, and "" stands for a quote.
	/// </summary>
	private static string[] SplitRow(string line)
	{
		var fields = new List<string>();
		var field = new System.Text.StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"') { field.Append('"'); i++; }
			else if (c == '"') { quoted = !quoted; }
			else if (c == ',' && !quoted) { fields.Add(field.ToString()); field.Length = 0; }
			else { field.Append(c); }
		}
		fields.Add(field.ToString());
		return fields.ToArray();
	}
}
