// Stand-in for the I2 Localization plug-in (namespace I2.Loc): the current language, the language
// list and term look-up, read from the game's translation table Localization.csv (shipped with
// src/ and copied next to the assemblies). The chosen language is kept in PlayerPrefs as the
// plug-in does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		const string LanguagePref = "I2 Language";

		static List<string> languages;
		static Dictionary<string, string[]> terms;
		static string currentLanguage;

		public static string CurrentLanguage
		{
			get
			{
				Load();
				if (currentLanguage == null)
				{
					string saved = PlayerPrefs.GetString(LanguagePref, string.Empty);
					currentLanguage = languages.Contains(saved) ? saved : (languages.Count > 0 ? languages[0] : "English");
				}
				return currentLanguage;
			}
			set
			{
				Load();
				if (languages.Contains(value) && value != currentLanguage)
				{
					currentLanguage = value;
					PlayerPrefs.SetString(LanguagePref, value);
				}
			}
		}

		public static List<string> GetAllLanguages(bool SkipDisabled = true)
		{
			Load();
			return new List<string>(languages);
		}

		public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true, bool SkipDisabled = true)
		{
			Load();
			if (languages.Contains(Language))
			{
				return true;
			}
			if (AllowDiscartingRegion && Language != null)
			{
				// "English (Canada)" matches "English".
				string bare = RemoveRegion(Language);
				foreach (string l in languages)
				{
					if (RemoveRegion(l) == bare)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The term's text in the current language, or null when the table has no such term or no
		/// text for it in that language.
		/// </summary>
		internal static string GetTranslation(string term)
		{
			Load();
			string[] row;
			if (term == null || !terms.TryGetValue(term, out row))
			{
				return null;
			}
			int column = languages.IndexOf(CurrentLanguage);
			if (column < 0 || column >= row.Length || row[column].Length == 0)
			{
				return null;
			}
			return row[column];
		}

		static string RemoveRegion(string language)
		{
			int i = language.IndexOf(" (", StringComparison.Ordinal);
			return i < 0 ? language : language.Substring(0, i);
		}

		static void Load()
		{
			if (terms != null)
			{
				return;
			}
			languages = new List<string>();
			terms = new Dictionary<string, string[]>();
			string path = Path.Combine(AppContext.BaseDirectory, "Localization.csv");
			if (!File.Exists(path))
			{
				Debug.LogWarning("I2 Localization: no translation table at " + path);
				return;
			}
			string[] lines = File.ReadAllLines(path, Encoding.UTF8);
			for (int n = 0; n < lines.Length; n++)
			{
				if (lines[n].Length == 0)
				{
					continue;
				}
				List<string> fields = ParseCsvLine(lines[n]);
				if (n == 0)
				{
					// Header: Key,Language1,Language2,...
					languages.AddRange(fields.GetRange(1, fields.Count - 1));
				}
				else
				{
					terms[fields[0]] = fields.GetRange(1, fields.Count - 1).ToArray();
				}
			}
		}

		/// <summary>
		/// Splits one CSV line on commas; a field in double quotes may hold commas, and "" inside
		/// it is one quote.
		/// </summary>
		static List<string> ParseCsvLine(string line)
		{
			List<string> fields = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				if (quoted)
				{
					if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
					{
						field.Append('"');
						i++;
					}
					else if (c == '"')
					{
						quoted = false;
					}
					else
					{
						field.Append(c);
					}
				}
				else if (c == '"')
				{
					quoted = true;
				}
				else if (c == ',')
				{
					fields.Add(field.ToString());
					field.Clear();
				}
				else
				{
					field.Append(c);
				}
			}
			fields.Add(field.ToString());
			return fields;
		}
	}

	public static class ScriptLocalization
	{
		/// <summary>
		/// The term's text in the current language; null for a term the table does not have.
		/// </summary>
		public static string Get(string Term)
		{
			return LocalizationManager.GetTranslation(Term);
		}
	}
}
