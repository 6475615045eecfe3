/*
 * Registers a fixed table of achievement entries for the static SettingsStorage class and exposes
 * a premium-item collection. InitializeAchievementsInfo makes a run of AddAchievementInfo calls,
 * one per GameAchievements member. Each call passes that member converted through
 * ConstantData.str, followed by four string literals. AddAchievementInfo and the storage it fills
 * belong to other parts of the partial class. PremiumItems only reads a field of the same partial
 * class and does not depend on the achievement table, so nothing here ties the two to a call
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PWD
{
	public static partial class SettingsStorage
	{
		/// <summary>
		/// Makes 44 AddAchievementInfo calls in a fixed sequence that does not follow the numeric
		/// suffixes of the ID strings. For example, 1_29 is registered before 1_28, and 2_0 before
		/// 1_31. Anything that depends on registration order therefore sees this sequence, not the
		/// numeric one.
		/// </summary>
		public static void InitializeAchievementsInfo()
		{
			// Every call in this method pairs an ACHIEVEMENT_ID_a_b string with a
			// NEW_ACHIEVEMENT_a_b string that carries the same a_b suffix, so an added entry
			// should keep the two suffixes equal. These five level-up entries are the only ones
			// that pass string.Empty as the third argument, and all five pass "achiev_default_new"
			// as the last.
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_levelup_10), "ACHIEVEMENT_ID_1_0", string.Empty,         "NEW_ACHIEVEMENT_1_0",	"achiev_default_new");
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_levelup_20), "ACHIEVEMENT_ID_1_1", string.Empty,         "NEW_ACHIEVEMENT_1_1",	"achiev_default_new");
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_levelup_30), "ACHIEVEMENT_ID_1_2", string.Empty,         "NEW_ACHIEVEMENT_1_2",	"achiev_default_new");
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_levelup_40), "ACHIEVEMENT_ID_1_3", string.Empty,         "NEW_ACHIEVEMENT_1_3",	"achiev_default_new");
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_levelup_50), "ACHIEVEMENT_ID_1_4", string.Empty,         "NEW_ACHIEVEMENT_1_4",	"achiev_default_new");
			// From here on the third argument is a literal that, in most entries, spells the same
			// name as the GameAchievements member in the first argument. For example, this entry
			// passes "achive_usemagic_3" alongside GameAchievements.achive_usemagic_3.
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_usemagic_3), "ACHIEVEMENT_ID_1_29", 
				"achive_usemagic_3", "NEW_ACHIEVEMENT_1_29",	
				string.Empty);
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_buildtower_3), "ACHIEVEMENT_ID_1_28", 
				"achive_buildtower_3","NEW_ACHIEVEMENT_1_28", 
				string.Empty);
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_gainprime_3), "ACHIEVEMENT_ID_2_0", 
				"achive_gainprime_3", "NEW_ACHIEVEMENT_2_0", 
				string.Empty);
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_gainsilver_3), "ACHIEVEMENT_ID_1_31", 
				"achive_gainsilver_3", "NEW_ACHIEVEMENT_1_31", 
				string.Empty);
			
			// The last argument is always either "achiev_default_new" or string.Empty. The
			// tower-rarity entry takes the former, while the magic-rarity and rune-rarity entries
			// that follow take the latter.
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_gaintowerrarity_3), "ACHIEVEMENT_ID_2_8", 
				"achive_gaintowerrarity_3","NEW_ACHIEVEMENT_2_8", 
				"achiev_default_new");
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_gainmagicrarity_3), "ACHIEVEMENT_ID_2_10", 
				"achive_gainmagicrarity_3", "NEW_ACHIEVEMENT_2_10", 
				string.Empty);
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_gainrunerarity_3), "ACHIEVEMENT_ID_2_9", 
				"achive_gainrunerarity_3", "NEW_ACHIEVEMENT_2_9", 
				string.Empty);
			
			// All three base-rarity card entries pass "achiev_default_new" as the final argument.
			// Across the whole method, 16 entries pass that string and the other 28 pass
			// string.Empty.
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_gaincardsbaserarity3_3), "ACHIEVEMENT_ID_2_11", 
				"achive_gaincardsbaserarity3_3","NEW_ACHIEVEMENT_2_11", 
				"achiev_default_new");
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_gaincardsbaserarity4_3), "ACHIEVEMENT_ID_2_12", 
				"achive_gaincardsbaserarity4_3", "NEW_ACHIEVEMENT_2_12", 
				"achiev_default_new");
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_gaincardsbaserarity5_3), "ACHIEVEMENT_ID_2_13", 
				"achive_gaincardsbaserarity5_3", "NEW_ACHIEVEMENT_2_13", 
				"achiev_default_new");
			
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_completequests_3), "ACHIEVEMENT_ID_2_3", 
				"achive_completequests_3", "NEW_ACHIEVEMENT_2_3", 
				string.Empty);
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_completejobs_3), "ACHIEVEMENT_ID_2_4", 
				"achive_completejobs_3", "NEW_ACHIEVEMENT_2_4", 
				string.Empty);
			// The four win entries in this block carry IDs from 1_6 to 1_10 but are registered in
			// the order 1_10, 1_7, 1_6, 1_8. Only the pvp entry uses "achiev_default_new".
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_winpvp_3), "ACHIEVEMENT_ID_1_10",  
				"achive_winpvp_3", "NEW_ACHIEVEMENT_1_10", 
				"achiev_default_new");
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_winrpve_3), "ACHIEVEMENT_ID_1_7", 
				"achive_winrpve_3", "NEW_ACHIEVEMENT_1_7", 
				string.Empty);
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_winraidpve_3), "ACHIEVEMENT_ID_1_6", 
				"achive_winraidpve_3", "NEW_ACHIEVEMENT_1_6", 
				string.Empty);
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_winepve_3), "ACHIEVEMENT_ID_1_8", 
				"achive_winepve_3","NEW_ACHIEVEMENT_1_8", 
				string.Empty);
			
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_towerdamage_3), "ACHIEVEMENT_ID_1_23", 
				"achive_towerdamage_3","NEW_ACHIEVEMENT_1_23", 
				string.Empty);
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_magicdamage_3), "ACHIEVEMENT_ID_1_25", 
				"achive_magicdamage_3", "NEW_ACHIEVEMENT_1_25", 
				string.Empty);
			
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_killboss_3), "ACHIEVEMENT_ID_1_27", 
				"achive_killboss_3","NEW_ACHIEVEMENT_1_27", 
				"achiev_default_new");
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_killfly_3), "ACHIEVEMENT_ID_1_26", 
				"achive_killfly_3", "NEW_ACHIEVEMENT_1_26", 
				string.Empty);
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_killswarm_3), "ACHIEVEMENT_ID_1_22", 
				"achive_killswarm_3", "NEW_ACHIEVEMENT_1_22", 
				string.Empty);
			
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_killdamager_3), "ACHIEVEMENT_ID_1_17", 
				"achive_killdamager_3", "NEW_ACHIEVEMENT_1_17", 
				string.Empty);
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_killunderground_3), "ACHIEVEMENT_ID_1_18", 
				"achive_killunderground_3", "NEW_ACHIEVEMENT_1_18", 
				string.Empty);
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_killarmored_3), "ACHIEVEMENT_ID_1_19", 
				"achive_killarmored_3", "NEW_ACHIEVEMENT_1_19", 
				string.Empty);
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_killspawner_3), "ACHIEVEMENT_ID_1_21", 
				"achive_killspawner_3", "NEW_ACHIEVEMENT_1_21", 
				string.Empty);
			
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_fuse_3), "ACHIEVEMENT_ID_2_7", 
				"achive_fuse_3", "NEW_ACHIEVEMENT_2_7", 
				string.Empty);
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_windifficulty_3), "ACHIEVEMENT_ID_2_6", 
				"achive_windifficulty_3","NEW_ACHIEVEMENT_2_6", 
				string.Empty);
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_killtotem_3), "ACHIEVEMENT_ID_1_20", 
				"achive_killtotem_3", "NEW_ACHIEVEMENT_1_20", 
				string.Empty);
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_upgradetower_3), "ACHIEVEMENT_ID_1_30", 
				"achive_upgradetower_3", "NEW_ACHIEVEMENT_1_30", 
				string.Empty);
			
			// The entries in this final block take their ID numbers from both the 1_x and 2_x
			// ranges, interleaved rather than grouped by prefix.
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_winhardmodes_3), "ACHIEVEMENT_ID_1_9", 
				"achive_winhardmodes_3", "NEW_ACHIEVEMENT_1_9", 
				"achiev_default_new");
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_openzone_3), "ACHIEVEMENT_ID_2_2", 
				"achive_openzone_3", "NEW_ACHIEVEMENT_2_2", 
				string.Empty);
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_openchest_3), "ACHIEVEMENT_ID_2_5", 
				"achive_openchest_3", "NEW_ACHIEVEMENT_2_5", 
				string.Empty);
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_winwithfullhp_3), "ACHIEVEMENT_ID_1_15", 
				"achive_winwithfullhp_3","NEW_ACHIEVEMENT_1_15", 
				string.Empty);
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_winhardmodelevel_3), "ACHIEVEMENT_ID_1_5", 
				"achive_winhardmodelevel_3","NEW_ACHIEVEMENT_1_5", 
				string.Empty);
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_controlmines_3), "ACHIEVEMENT_ID_1_24", 
				"achive_controlmines_1", "NEW_ACHIEVEMENT_1_24", 
				"achiev_default_new");
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_winhighdifficulty_3), "ACHIEVEMENT_ID_1_11", 
				"achive_winhighdifficulty_3", "NEW_ACHIEVEMENT_1_11", 
				string.Empty);
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_winwithoutmagic_3), "ACHIEVEMENT_ID_1_12", 
				"achive_winwithoutmagic_1","NEW_ACHIEVEMENT_1_12", 
				"achiev_default_new");
			// The last two entries use GameAchievements members ending in _1 rather than _3, and
			// their third argument repeats those _1 names exactly.
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_winwithonehp_1), "ACHIEVEMENT_ID_1_13", 
				"achive_winwithonehp_1", "NEW_ACHIEVEMENT_1_13", 
				"achiev_default_new");
			AddAchievementInfo(ConstantData.str(ConstantData.GameAchievements.achive_openallmap_1), "ACHIEVEMENT_ID_2_1", 
				"achive_openallmap_1", "NEW_ACHIEVEMENT_2_1", 
				"achiev_default_new");
		}

		/// <summary>
		/// Read-only access to the _premiumItems field of this partial class. The getter returns
		/// the field itself, typed as IEnumerable&lt;string&gt;, and makes no copy, so callers can
		/// only enumerate it through this property.
		/// </summary>
		public static IEnumerable<string> PremiumItems
		{
			get {
				return _premiumItems;
			}
		}

	}
}
