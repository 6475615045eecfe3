/*
 * Looks up display texts by key and language and builds formatted strings from them. Shipped texts
 * load lazily from the comma-separated resource the first time a lookup reaches them. Texts added
 * at runtime and server texts from AddExternalText sit in separate tables. TryGetText checks added
 * texts, then shipped ones, then external ones for one language, and the public getters differ
 * only in their fallback language and final fallback. Format fills named {placeholders} through a
 * resolver and numbered ones through string.Format, and the Localize helpers build keys from
 * lowercased enum names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace PWD
{
	/// <summary>
	/// Texts shipped with the game come from the "Localization" table in Resources (first row: KEY
	/// and the language names); texts the server sends (ExternalLocales) are kept per key and
	/// language. A key with no text gives the key itself.
	/// </summary>
	public static class TextManager
	{
		public const string DefaultLanguage = "English";
		private const string TextsResource = "Localization";
		private const string LanguagePrefsKey = "Language";

		/// <summary>
		/// Matches identifier placeholders like {damage}; numbered ones like {0} don't match, so
		/// string.Format handles those.
		/// </summary>
		private static readonly Regex PlaceholderRegex = new Regex(@"\{([A-Za-z_][A-Za-z0-9_]*)\}");

		/// <summary>
		/// Shipped texts: key, then the language name from the header row, then the text.
		/// </summary>
		private static readonly Dictionary<string, Dictionary<string, string>> _texts = new Dictionary<string, Dictionary<string, string>>();
		private static readonly Dictionary<string, Dictionary<string, string>> _externalTexts = new Dictionary<string, Dictionary<string, string>>();
		/// <summary>
		/// One text per key, used for every language and checked before all tables.
		/// </summary>
		private static readonly Dictionary<string, string> _addedTexts = new Dictionary<string, string>();
		/// <summary>
		/// Set on the first load attempt, so a missing resource is not read or warned about again.
		/// </summary>
		private static bool _loaded;
		private static string _language;

		/// <summary>
		/// Lookups use these names exactly as written, so the shipped header row and external texts
		/// need the same spelling.
		/// </summary>
		public static readonly string[] AvailableLanguages =
		{
			"English", "Russian", "Turkish", "French", "German", "Italian", "Spanish", "Arabic", "Polish", "Portuguese", "ChineeseSimplified"
		};

		public static readonly Dictionary<string, string> LanguageLocalName = new Dictionary<string, string>
		{
			{ "English", "English" },
			{ "Russian", "Русский" },
			{ "Turkish", "Türkçe" },
			{ "French", "Français" },
			{ "German", "Deutsch" },
			{ "Italian", "Italiano" },
			{ "Spanish", "Español" },
			{ "Arabic", "العربية" },
			{ "Polish", "Polski" },
			{ "Portuguese", "Português" },
			{ "ChineeseSimplified", "简体中文" }
		};

		private static readonly Dictionary<string, string> _abbreviations = new Dictionary<string, string>
		{
			{ "English", "en" },
			{ "Russian", "ru" },
			{ "Turkish", "tr" },
			{ "French", "fr" },
			{ "German", "de" },
			{ "Italian", "it" },
			{ "Spanish", "es" },
			{ "Arabic", "ar" },
			{ "Polish", "pl" },
			{ "Portuguese", "pt" },
			{ "ChineeseSimplified", "zh" }
		};

		/// <summary>
		/// Country codes are upper case; CH is listed under both French and German.
		/// </summary>
		private static readonly Dictionary<string, string[]> _locations = new Dictionary<string, string[]>
		{
			{ "English", new[] { "US", "GB", "CA", "AU", "NZ", "IE" } },
			{ "Russian", new[] { "RU", "BY", "KZ" } },
			{ "Turkish", new[] { "TR" } },
			{ "French", new[] { "FR", "BE", "CH" } },
			{ "German", new[] { "DE", "AT", "CH" } },
			{ "Italian", new[] { "IT" } },
			{ "Spanish", new[] { "ES", "MX", "AR", "CO" } },
			{ "Arabic", new[] { "SA", "AE", "EG" } },
			{ "Polish", new[] { "PL" } },
			{ "Portuguese", new[] { "PT", "BR" } },
			{ "ChineeseSimplified", new[] { "CN" } }
		};

		public static string Language
		{
			get
			{
				// Cached after the first read from PlayerPrefs, with English when nothing is
				// stored.
				if (string.IsNullOrEmpty(_language))
				{
					_language = PlayerPrefs.GetString(LanguagePrefsKey, DefaultLanguage);
				}
				return _language;
			}
			set
			{
				// Null or empty selects English; the choice is stored in PlayerPrefs and also
				// assigned to Localization.language.
				_language = string.IsNullOrEmpty(value) ? DefaultLanguage : value;
				PlayerPrefs.SetString(LanguagePrefsKey, _language);
				Localization.language = _language;
			}
		}

		public static string GetLanguageAbbreviation()
		{
			string abbreviation;
			// Unknown languages give en.
			return _abbreviations.TryGetValue(Language, out abbreviation) ? abbreviation : "en";
		}

		public static string GetLanguageLocation(string language, string currentLocation)
		{
			string[] locations;
			if (!_locations.TryGetValue(language, out locations))
			{
				return null;
			}
			// The match ignores case but returns currentLocation as passed; e.g. German with at
			// returns at, German with US returns DE, and an unknown language returns null.
			if (!string.IsNullOrEmpty(currentLocation) && Array.IndexOf(locations, currentLocation.ToUpper()) >= 0)
			{
				return currentLocation;
			}
			return locations[0];
		}

		public static void AddText(string key, string text, string language)
		{
			if (!string.IsNullOrEmpty(key))
			{
				// A later call for the same key replaces the text; a null text is stored too, and
				// TryGetText then reports it as found.
				_addedTexts[key] = text;
			}
		}

		public static void AddExternalText(string key, Dictionary<string, string> localizations)
		{
			if (!string.IsNullOrEmpty(key) && localizations != null)
			{
				// Copied, so later changes to the caller's dictionary don't reach the table; a new
				// call for the same key replaces the whole entry.
				_externalTexts[key] = new Dictionary<string, string>(localizations);
			}
		}

		public static bool IsText(string key)
		{
			string text;
			// True when the current language has an added, shipped or external text; there is no
			// English fallback here.
			return TryGetText(Language, key, out text);
		}

		public static string GetText(string key)
		{
			string text;
			// A missing text yields the key itself, so an unknown key appears on screen as
			// written.
			return TryGetText(Language, key, out text) ? text : key;
		}

		public static string GetStaticText(string language, string key)
		{
			string text;
			// Tries the given language, then English, each through added, shipped and external
			// texts, and finally returns the key.
			if (TryGetText(language, key, out text) || TryGetText(DefaultLanguage, key, out text))
			{
				return text;
			}
			return key;
		}

		public static string GetExternalText(string key)
		{
			string text;
			// External texts for the current language and then English come first; GetText then
			// covers added and shipped texts and returns the key when everything misses.
			if (TryGetExternalText(Language, key, out text) || TryGetExternalText(DefaultLanguage, key, out text))
			{
				return text;
			}
			return GetText(key);
		}

		public static string GetTextWithArgs(string key)
		{
			// No arguments are passed, so numbered placeholders are left as written.
			return ParseAndFormat(key);
		}

		public static string ParseAndFormat(string key, params object[] args)
		{
			return Format(GetText(key), null, args);
		}

		public static string ParseAndFormat(string key, Contexts.ContextKeyResolver resolver)
		{
			return Format(GetText(key), resolver, null);
		}

		public static string GetChance(float chance)
		{
			// Invariant culture with one optional decimal: 0.125 gives 12.5% and 0.5 gives 50%.
			return string.Format(CultureInfo.InvariantCulture, "{0:0.#}%", chance * 100f);
		}

		public static string LocalizeDateTime(int seconds)
		{
			return LocalizeDateTime(TimeSpan.FromSeconds(seconds));
		}

		public static string LocalizeDateTime(TimeSpan time)
		{
			// Negative spans show as 0:00.
			if (time < TimeSpan.Zero)
			{
				time = TimeSpan.Zero;
			}
			// From one day up, only days and hours are shown, through days_and_hours; e.g. 90061 s
			// gives (1, 1). Below a day, 3725 s gives 1:02:05 and 125 s gives 2:05.
			if (time.Days > 0)
			{
				return ParseAndFormat("days_and_hours", time.Days, time.Hours);
			}
			if (time.Hours > 0)
			{
				return string.Format("{0}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
			}
			return string.Format("{0}:{1:00}", time.Minutes, time.Seconds);
		}

		public static string LocalizeTimeSpan(TimeSpan time)
		{
			return LocalizeDateTime(time);
		}

		public static string LocalizeResourceTitle(ResourceTypes type)
		{
			// The key is built from the lowercased enum name; e.g. Premium gives
			// resource_premium_title.
			return GetText("resource_" + type.ToString().ToLower() + "_title");
		}

		public static string LocalizeResourcesCount(ResourceTypes type, int count)
		{
			return ParseAndFormat("resource_" + type.ToString().ToLower() + "_count", count);
		}

		public static string LocalizeResourceDescription(ICardInstance card, bool withAmount)
		{
			var resource = card.Resource;
			var key = "resource_" + resource.Type.Type.ToString().ToLower() + "_description";
			// The amount is cast to int and fills {0}.
			return withAmount ? ParseAndFormat(key, (int)resource.Amount) : GetText(key);
		}

		public static string LocalizeEssenceName(EssenceTypes type, int quality)
		{
			return ParseAndFormat("essence_" + type.ToString().ToLower() + "_title", quality);
		}

		public static string LocalizeEssenceShortDescription(EssenceTypes type, int quality)
		{
			return ParseAndFormat("essence_" + type.ToString().ToLower() + "_short_description", quality);
		}

		public static string LocalizeEssenceCount(EssenceTypes type, int count)
		{
			// {1} gets the essence title at quality 0.
			return ParseAndFormat("essence_count", count, LocalizeEssenceName(type, 0));
		}

		public static string LocalizeEventCurrencyCount(string currencyCode, int count)
		{
			// The currency name is looked up among external texts first.
			return ParseAndFormat("event_currency_count", count, GetExternalText(currencyCode));
		}

		public static string LocalizeBoostHourCount(int count)
		{
			return ParseAndFormat("boost_hour_count", count);
		}

		public static string LocalizeLeagueTitle(League league)
		{
			return GetText("league_" + league.ToString().ToLower() + "_title");
		}

		public static string LocalizeCardRoleTitle(CardRole role)
		{
			return GetText("card_role_" + role.ToString().ToLower() + "_title");
		}

		public static string LocalizeCardRoleDescription(CardRole role, CardInstanceKind kind)
		{
			return GetText("card_role_" + role.ToString().ToLower() + "_" + kind.ToString().ToLower() + "_description");
		}

		public static string LocalizeEntityModifierType(ModifierTypes type)
		{
			return GetText("modifier_" + type.ToString().ToLower());
		}

		public static string LocalizeTalentTitle(ShipTalentType talent)
		{
			return GetText("ship_talent_" + talent.ToString().ToLower() + "_title");
		}

		public static string LocalizeTalentDescription(ShipTalentType talent)
		{
			// Named placeholders in talent texts are filled by the talent's resolver.
			return ParseAndFormat("ship_talent_" + talent.ToString().ToLower() + "_description", Contexts.GetTalentResolver(talent));
		}

		public static string LocalizeTalentShortDescription(ShipTalentType talent)
		{
			return ParseAndFormat("ship_talent_" + talent.ToString().ToLower() + "_short_description", Contexts.GetTalentResolver(talent));
		}

		public static string LocalizeTalentLore(ShipTalentType talent)
		{
			return GetText("ship_talent_" + talent.ToString().ToLower() + "_lore");
		}

		public static string LocalizeTalentUpgradePrediction(ShipTalentType talent)
		{
			return ParseAndFormat("ship_talent_" + talent.ToString().ToLower() + "_upgrade", Contexts.GetTalentResolver(talent));
		}

		public static string LocalizeTalentGroup(ShipTalentGroup group)
		{
			return GetText("ship_talent_group_" + group.ToString().ToLower());
		}

		public static string LocalizeCabinTalentDescription(CabinTalentType talent, int cabinNumber, int comboBonusLevel)
		{
			return ParseAndFormat("cabin_talent_" + talent.ToString().ToLower() + "_description", cabinNumber, comboBonusLevel);
		}

		public static string LocalizeCrewShortDescription(ICardInstance card, int heroEfficiencyLevel)
		{
			return ParseAndFormat(card.CardType.DescriptionKey + "_short", Contexts.GetCrewDescriptionResolver(card, heroEfficiencyLevel));
		}

		public static string LocalizeCrewShortDescription(string descriptionKey, string typeId, int heroEfficiencyLevel)
		{
			// typeId fills {0}; Format replaces any string argument that is a known key with its
			// text, so a typeId with its own text appears translated.
			return ParseAndFormat(descriptionKey + "_short", typeId, heroEfficiencyLevel);
		}

		public static string LocalizeCrewDescription(string descriptionKey, string typeId, int heroEfficiencyLevel)
		{
			return ParseAndFormat(descriptionKey, typeId, heroEfficiencyLevel);
		}

		private static string Format(string text, Contexts.ContextKeyResolver resolver, object[] args)
		{
			if (string.IsNullOrEmpty(text))
			{
				// Null or empty text is returned unchanged.
				return text;
			}

			if (resolver != null)
			{
				text = PlaceholderRegex.Replace(text, match =>
				{
					string value = null;
					bool result = false;
					resolver(match.Groups[1].Value, ref value, ref result);
					// Placeholders the resolver does not set are kept literally.
					return result ? value : match.Value;
				});
			}

			if (args == null || args.Length == 0)
			{
				return text;
			}

			var values = new object[args.Length];
			for (var i = 0; i < args.Length; i++)
			{
				var key = args[i] as string;
				// String arguments that are text keys are replaced by their text; all other
				// arguments pass through unchanged.
				values[i] = key != null && IsText(key) ? GetText(key) : args[i];
			}

			try
			{
				return string.Format(text, values);
			}
			catch (FormatException)
			{
				// On a bad template, e.g. {1} with only one argument, the text is logged and
				// returned with its numbered placeholders unfilled.
				Log.Error(LogChannels.Localization, "Text '{0}' does not take {1} arguments", text, args.Length);
				return text;
			}
		}

		private static bool TryGetText(string language, string key, out string text)
		{
			text = null;
			if (string.IsNullOrEmpty(key))
			{
				return false;
			}
			// Added texts win over every table, for every language.
			if (_addedTexts.TryGetValue(key, out text))
			{
				return true;
			}

			// Shipped texts load on first need.
			EnsureLoaded();
			Dictionary<string, string> table;
			// Empty cells count as missing, so the lookup falls through to external texts.
			if (_texts.TryGetValue(key, out table) && table.TryGetValue(language, out text) && !string.IsNullOrEmpty(text))
			{
				return true;
			}
			return TryGetExternalText(language, key, out text);
		}

		private static bool TryGetExternalText(string language, string key, out string text)
		{
			text = null;
			Dictionary<string, string> table;
			return key != null && _externalTexts.TryGetValue(key, out table) && table.TryGetValue(language, out text) && !string.IsNullOrEmpty(text);
		}

		private static void EnsureLoaded()
		{
			if (_loaded)
			{
				return;
			}
			_loaded = true;

			var asset = Resources.Load<TextAsset>(TextsResource);
			if (asset == null || string.IsNullOrEmpty(asset.text))
			{
				Log.Warning(LogChannels.Localization, "No texts shipped in {0}", TextsResource);
				return;
			}

			var rows = ReadCsv(asset.text);
			if (rows.Count == 0)
			{
				return;
			}

			var header = rows[0];
			for (var r = 1; r < rows.Count; r++)
			{
				var row = rows[r];
				// Rows without a key or without any language cell are skipped; a repeated key
				// replaces the earlier row.
				if (row.Count < 2 || string.IsNullOrEmpty(row[0]))
				{
					continue;
				}

				var table = new Dictionary<string, string>();
				// Cells beyond the header are dropped, and the two characters backslash and n in a
				// cell become a line break. E.g. header KEY,English,German with row hi,Hello,Hallo
				// maps hi to English Hello and German Hallo.
				for (var c = 1; c < row.Count && c < header.Count; c++)
				{
					table[header[c]] = row[c].Replace("\\n", "\n");
				}
				_texts[row[0]] = table;
			}
		}

		/// <summary>
		/// Minimal CSV reader: quotes may wrap cells that contain commas, line breaks or doubled
		/// quotes, and carriage returns outside quotes are dropped. E.g. a,"b,""c""" gives a and
		/// b,"c". A trailing newline adds no empty row, and a last line without one is still kept.
		/// </summary>
		private static List<List<string>> ReadCsv(string text)
		{
			var rows = new List<List<string>>();
			var row = new List<string>();
			var cell = new StringBuilder();
			var quoted = false;

			for (var i = 0; i < text.Length; i++)
			{
				var ch = text[i];
				if (quoted)
				{
					if (ch == '"' && i + 1 < text.Length && text[i + 1] == '"')
					{
						cell.Append('"');
						i++;
					}
					else if (ch == '"')
					{
						quoted = false;
					}
					else
					{
						cell.Append(ch);
					}
				}
				else if (ch == '"')
				{
					// A quote anywhere in an unquoted cell opens quoting; the quote itself is not
					// kept.
					quoted = true;
				}
				else if (ch == ',')
				{
					row.Add(cell.ToString());
					cell.Length = 0;
				}
				else if (ch == '\n')
				{
					row.Add(cell.ToString());
					cell.Length = 0;
					rows.Add(row);
					row = new List<string>();
				}
				else if (ch != '\r')
				{
					cell.Append(ch);
				}
			}

			if (cell.Length > 0 || row.Count > 0)
			{
				row.Add(cell.ToString());
				rows.Add(row);
			}
			return rows;
		}
	}
}
