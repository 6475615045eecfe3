/*
 * Defines booster loot tables by building LootBucket objects in local variables and then
 * registering groups of them through CreateLootSettings. Each bucket pairs one content description
 * with a BaseWeight, a WeightGrowth and a CanReceiveLockedContent flag. The content is a card, a
 * shard range, a fixed resource amount or a rune at a rarity. The buckets exist only inside
 * CreateEventBoosterLoot and leave it only through the LootRange objects passed to
 * CreateLootSettings. Every bucket a registration names must be constructed before that call, so
 * all declarations come before the seven registrations at the end. One instance, qs, is passed to
 * two ranges.
 */
using System;
using BELVANEX;

namespace PWD {
	public static partial class SettingsStorage {
	
		/// <summary>
		/// Returns nothing, so its whole effect is the seven CreateLootSettings calls at its end.
		/// Being private and static, it runs only when another SettingsStorage member calls it.
		/// Calling it a second time would pass each settings name to CreateLootSettings again.
		/// </summary>
		private static void CreateEventBoosterLoot() {		
			
			// Card buckets set only Type and CardId, so the shard, resource and rarity properties
			// keep whatever defaults BucketContentSettings gives them. Bucket a goes to
			// LootBoosterZone51Booster1Slot0 with BaseWeight 10, the lowest weight in that range,
			// shared with k and l.
			LootBucket a = new LootBucket("bucket_alien_mechanic_crew") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Card,
					CardId = "alien_mechanic_crew"
				},
				
				BaseWeight = 10,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};			
			// MinShards and MaxShards are both 5, so this bucket describes a fixed quantity, not a
			// span. It joins LootBoosterZone51Booster2Slot0 at weight 11, alongside j, the only
			// other 11-weight bucket there.
			LootBucket d = new LootBucket("lootBucket_shards_alien_operator_crew_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "alien_operator_crew",
					MinShards = 5,
					MaxShards = 5,
				},
				BaseWeight = 11,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
            // The bounds are 1 and 5. Bucket e is registered in LootBoosterZone51Booster3Slot0 at
            // weight 11, the same weight as i in that range.
            LootBucket e = new LootBucket("lootBucket_shards_alien_dispatcher_crew_1_5") {
                Content = new BucketContentSettings() {
                    Type = LootContentType.Shards,
					CardId = "alien_dispatcher_crew",
                    MinShards = 1,
                    MaxShards = 5,
                },
                BaseWeight = 11,
                WeightGrowth = 0,
                CanReceiveLockedContent = true,
            };
			// The lower bound reuses the SettingsStorage member DEFAULT_TOWER_BASE_MAX_USE_COUNT
			// while the upper bound stays a literal 15. Changing that member therefore moves the
			// minimum of every bucket here that uses it, without touching the maximum. The f
			// suffix makes 19.5 a float literal.
			LootBucket f = new LootBucket("lootBucket_shards_alien_pilot_crew_10_15") {
	            Content = new BucketContentSettings() {
		            Type = LootContentType.Shards,
					CardId = "alien_pilot_crew",
		            MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
		            MaxShards = 15,
	            },
				BaseWeight = 19.5f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			
			// WeightGrowth is 1000*1000, which is 1,000,000 as a compile-time integer constant.
			// Only g, h, i and j set a nonzero growth; every other bucket in this method sets 0.
			// Bucket g shares its card id with h but goes to LootBoosterZone51Booster5Slot0, while
			// h goes to Booster4.
			LootBucket g = new LootBucket("lootBucket_shards_ufo_zone51_tower_10_15") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "ufo_zone51_tower", 
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = 15,
				},
				BaseWeight = 19.5f,
				WeightGrowth = 1000*1000,
				CanReceiveLockedContent = true,
			};
			// BaseWeight 30 is the largest base weight in the method. In
			// LootBoosterZone51Booster4Slot0 it is 30 of the range's 365 total base weight. The
			// other seventeen entries there weigh 15 or 20.
			LootBucket h = new LootBucket("lootBucket_shards_ufo_zone51_tower_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "ufo_zone51_tower", 
					MinShards = 1,
					MaxShards = 5,
				},
				BaseWeight = 30f,
				WeightGrowth = 1000*1000,
				CanReceiveLockedContent = true,
			};

			// The shard bounds are 1 and 5, the base weight is 11 and the growth is 1,000,000.
			// This bucket is registered in LootBoosterZone51Booster3Slot0.
			LootBucket i = new LootBucket("lootBucket_shards_engineer_zone51_tower_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "engineer_zone51_tower",
					MinShards = 1,
					MaxShards = 5,
				},
				BaseWeight = 11f,
				WeightGrowth = 1000*1000,
				CanReceiveLockedContent = true,
			};

			// Both shard bounds are 5, so the quantity is fixed. The growth is 1,000,000 like g, h
			// and i, and the bucket is registered in LootBoosterZone51Booster2Slot0.
			LootBucket j = new LootBucket("lootBucket_shards_sniper_zone51_tower_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "sniper_zone51_tower",
					MinShards = 5,
					MaxShards = 5,
				},
				BaseWeight = 11f,
				WeightGrowth = 1000*1000,
				CanReceiveLockedContent = true,
			};

            // This is a card bucket at weight 10 with zero growth. Together with a and l it forms
            // the three lightest entries in LootBoosterZone51Booster1Slot0.
            LootBucket k = new LootBucket("lootBucket_flare_zone51_tower") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Card,
					CardId = "flare_zone51_tower"
				},
				
				BaseWeight = 10,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
            // This bucket has the same settings as k apart from its card id. It is registered next
            // to k in LootBoosterZone51Booster1Slot0.
            LootBucket l = new LootBucket("lootBucket_shoot_zone51_tower") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Card,
					CardId = "shoot_zone51_tower"
				},
				
				BaseWeight = 10,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
            // At weight 20, m carries twice the base weight of a, k or l in
            // LootBoosterZone51Booster1Slot0. That range also holds n, o, gs, hp and id at the
            // same 20.
            LootBucket m = new LootBucket("lootBucket_assault_tower") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Card,
					CardId = "assault_tower"
				},
				
				BaseWeight = 20,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			// Buckets n and o repeat m's settings with different card ids. All three are passed to
			// LootBoosterZone51Booster1Slot0.
			LootBucket n = new LootBucket("lootBucket_flare_tower") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Card,
					CardId = "flare_tower"
				},
				
				BaseWeight = 20,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			LootBucket o = new LootBucket("lootBucket_clean_tower") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Card,
					CardId = "clean_tower"
				},
				
				BaseWeight = 20,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			// Buckets p through u are six card buckets at weight 20. All six go to
			// LootBoosterZone51Booster2Slot0 and make up 120 of that range's 237 total base
			// weight.
			LootBucket p = new LootBucket("lootBucket_zone_shoot_tower") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Card,
					CardId = "zone_shoot_tower"
				},
				
				BaseWeight = 20,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			LootBucket q = new LootBucket("lootBucket_frost_tower") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Card,
					CardId = "frost_tower"
				},
				
				BaseWeight = 20,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			LootBucket r = new LootBucket("lootBucket_machinegun_tower") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Card,
					CardId = "machinegun_tower"
				},
				
				BaseWeight = 20,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			LootBucket s = new LootBucket("lootBucket_sniper_tower") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Card,
					CardId = "sniper_tower"
				},
				
				BaseWeight = 20,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			LootBucket t = new LootBucket("lootBucket_ice_tower") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Card,
					CardId = "ice_tower"
				},
				
				BaseWeight = 20,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			// Bucket u is the last of the six weight-20 card buckets passed to
			// LootBoosterZone51Booster2Slot0.
			LootBucket u = new LootBucket("lootBucket_dragon_tower") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Card,
					CardId = "dragon_tower"
				},
				
				BaseWeight = 20,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			
			// Buckets v, w, x, y, z, ac and ap share one template: shard bounds 1 and 5, weight 20
			// and zero growth. All seven feed LootBoosterZone51Booster3Slot0 and contribute 140 to
			// its 257 total.
			LootBucket v = new LootBucket("lootBucket_shards_engineer_tower_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "engineer_tower",
					MinShards = 1,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			LootBucket w = new LootBucket("lootBucket_shards_air_tower_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "air_tower",
					MinShards = 1,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
            LootBucket x = new LootBucket("lootBucket_shards_super_machinegun_tower_1_5") {
                Content = new BucketContentSettings() {
                    Type = LootContentType.Shards,
					CardId = "super_machinegun_tower",
                    MinShards = 1,
                    MaxShards = 5,
                },
                BaseWeight = 20f,
                WeightGrowth = 0,
                CanReceiveLockedContent = true,
            };
            
			LootBucket y = new LootBucket("lootBucket_shards_trample_tower_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "trample_tower",
					MinShards = 1,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			LootBucket z = new LootBucket("lootBucket_shards_burst_fire_tower_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "burst_fire_tower",
					MinShards = 1,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			// Bucket ac follows the v template and is listed in LootBoosterZone51Booster3Slot0
			// between z and ap.
			LootBucket ac = new LootBucket("lootBucket_shards_xray_tower_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "xray_tower",
					MinShards = 1,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			LootBucket ap = new LootBucket("lootBucket_shards_mortar_tower_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "mortar_tower",
					MinShards = 1,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			// The @ prefix lets the keyword as serve as a variable name. Both shard bounds are 5
			// here, so by the code the quantity is fixed at 5. This bucket goes to
			// LootBoosterZone51Booster4Slot0.
			LootBucket @as = new LootBucket("lootBucket_shards_zap_tower_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "zap_tower",
					MinShards = 5,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			// Bucket at has fixed 5 shards at weight 20 and goes to
			// LootBoosterZone51Booster4Slot0. Bucket bd below uses the same card id with the
			// constant lower bound for Booster5.
			LootBucket at = new LootBucket("lootBucket_shards_horrifying_tower_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "horrifying_tower",
					MinShards = 5,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			// This bucket pairs with at. It has the same card and weight but takes its minimum
			// from DEFAULT_TOWER_BASE_MAX_USE_COUNT with a maximum of 15. It is registered in
			// LootBoosterZone51Booster5Slot0, not Booster4.
			LootBucket bd = new LootBucket("lootBucket_shards_horrifying_tower_10_15") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "horrifying_tower",
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = 15,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			// Bucket bw has fixed 5 shards at weight 20 and is listed in
			// LootBoosterZone51Booster4Slot0. No bucket here gives its card a constant-bound
			// partner.
			LootBucket bw = new LootBucket("lootBucket_shards_ray_tower_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "ray_tower",
					MinShards = 5,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			// Bucket by has fixed 5 shards for LootBoosterZone51Booster4Slot0. Its card appears
			// again in cb with the constant lower bound for Booster5.
			LootBucket by = new LootBucket("lootBucket_shards_radiation_tower_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "radiation_tower",
					MinShards = 5,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			// This is the Booster5 counterpart of by. It has the same card id and weight, with a
			// minimum of DEFAULT_TOWER_BASE_MAX_USE_COUNT and a maximum of 15.
			LootBucket cb = new LootBucket("lootBucket_shards_radiation_tower_10_15") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "radiation_tower",
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = 15,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			// Buckets ch and ci follow the same pairing as by and cb. Bucket ch holds fixed 5
			// shards for Booster4, and ci holds the constant-to-15 bounds for Booster5.
			LootBucket ch = new LootBucket("lootBucket_shards_buff_tower_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "buff_tower",
					MinShards = 5,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			LootBucket ci = new LootBucket("lootBucket_shards_buff_tower_10_15") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "buff_tower",
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = 15,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			// Buckets cr and ct repeat the pairing for another card. Bucket cr goes to Booster4
			// with fixed 5 shards, and ct goes to Booster5.
			LootBucket cr = new LootBucket("lootBucket_shards_witcher_tower_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "witcher_tower",
					MinShards = 5,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			LootBucket ct = new LootBucket("lootBucket_shards_witcher_tower_10_15") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "witcher_tower",
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = 15,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			// Buckets cv and dc form the same two-bucket pair. Bucket cv, with fixed 5 shards,
			// goes to Booster4, and dc goes to Booster5.
			LootBucket cv = new LootBucket("lootBucket_shards_snow_tower_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "snow_tower",
					MinShards = 5,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			LootBucket dc = new LootBucket("lootBucket_shards_snow_tower_10_15") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "snow_tower",
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = 15,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			// Bucket de is the fixed-5 half of a pair. Its constant-bound partner is @do, which
			// goes to Booster5.
			LootBucket de = new LootBucket("lootBucket_shards_chain_tower_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "chain_tower",
					MinShards = 5,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			// The @ prefix is required because do is a reserved keyword. Otherwise this bucket is
			// the Booster5 partner of de.
			LootBucket @do = new LootBucket("lootBucket_shards_chain_tower_10_15") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "chain_tower",
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = 15,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			// Bucket dt has fixed 5 shards at weight 20 and is listed only in
			// LootBoosterZone51Booster4Slot0. No constant-bound bucket for its card is built here.
			LootBucket dt = new LootBucket("lootBucket_shards_volcano_tower_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "volcano_tower",
					MinShards = 5,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			// Buckets dx and dy form another pair. Bucket dx, with fixed 5 shards, goes to
			// Booster4, and dy, with the constant-to-15 bounds, goes to Booster5.
			LootBucket dx = new LootBucket("lootBucket_shards_aoe_stun_tower_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "aoe_stun_tower",
					MinShards = 5,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			LootBucket dy = new LootBucket("lootBucket_shards_aoe_stun_tower_10_15") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "aoe_stun_tower",
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = 15,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			// Buckets el and en follow the same pattern. Bucket el goes to Booster4 and en goes to
			// Booster5.
			LootBucket el = new LootBucket("lootBucket_shards_electric_tower_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "electric_tower",
					MinShards = 5,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			LootBucket en = new LootBucket("lootBucket_shards_electric_tower_10_15") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "electric_tower",
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = 15,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			// This pair is declared in the reverse order. The constant-bound ep comes before the
			// fixed-5 et, but ep still goes to Booster5 and et to Booster4, because registration
			// goes by variable, not by declaration order.
			LootBucket ep = new LootBucket("lootBucket_shards_super_curse_tower_10_15") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "super_curse_tower",
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = 15,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			LootBucket et = new LootBucket("lootBucket_shards_super_curse_tower_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "super_curse_tower",
					MinShards = 5,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			// Bucket ev is a constant-bound shard bucket at weight 20. No fixed-5 partner is built
			// for its card, and it is registered only in LootBoosterZone51Booster5Slot0.
			LootBucket ev = new LootBucket("lootBucket_shards_super_frost_tower_10_15") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "super_frost_tower",
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = 15,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			// Buckets ex, fb and fi use card ids that differ from zap_tower, ray_tower and
			// volcano_tower by a _foil suffix. As CardId strings they are distinct from those
			// cards. All three go to LootBoosterZone51Booster5Slot0.
			LootBucket ex = new LootBucket("lootBucket_shards_zap_tower_foil_10_15") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "zap_tower_foil",
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = 15,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			LootBucket fb = new LootBucket("lootBucket_shards_ray_tower_foil_10_15") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "ray_tower_foil",
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = 15,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			LootBucket fi = new LootBucket("lootBucket_shards_volcano_tower_foil_10_15") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "volcano_tower_foil",
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = 15,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			// Buckets fx and go use the constant lower bound and the maximum of 15 at weight 20.
			// Both are among the nineteen weight-20 entries of LootBoosterZone51Booster5Slot0.
			LootBucket fx = new LootBucket("lootBucket_shards_thistle_tower_10_15") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "thistle_tower",
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = 15,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			LootBucket go = new LootBucket("lootBucket_shards_shiny_crest_tower_10_15") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "shiny_crest_tower",
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = 15,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			// Buckets gs, hp and id are card buckets at weight 20. They close out
			// LootBoosterZone51Booster1Slot0 after a, k, l, pv, m, n and o.
			LootBucket gs = new LootBucket("lootBucket_deadliness_magic") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Card,
					CardId = "deadliness_magic"
				},
				
				BaseWeight = 20,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			LootBucket hp = new LootBucket("lootBucket_fireball_magic") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Card,
					CardId = "fireball_magic"
				},
				
				BaseWeight = 20,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			LootBucket id = new LootBucket("lootBucket_frost_magic") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Card,
					CardId = "frost_magic"
				},
				
				BaseWeight = 20,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			// The @ prefix is required because if is a reserved keyword. The same applies to @in
			// and @is below. These three card buckets, plus iw, go to
			// LootBoosterZone51Booster2Slot0 at weight 20 each.
			LootBucket @if = new LootBucket("lootBucket_prime_explosion_magic") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Card,
					CardId = "prime_explosion_magic"
				},
				
				BaseWeight = 20,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			LootBucket @in = new LootBucket("lootBucket_target_magic") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Card,
					CardId = "target_magic"
				},
				
				BaseWeight = 20,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			LootBucket @is = new LootBucket("lootBucket_shield_magic") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Card,
					CardId = "shield_magic"
				},
				
				BaseWeight = 20,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			// Bucket iw is the last entry in LootBoosterZone51Booster2Slot0. It brings that range
			// to thirteen buckets.
			LootBucket iw = new LootBucket("lootBucket_magma_magic") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Card,
					CardId = "magma_magic"
				},
				
				BaseWeight = 20,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			LootBucket kv = new LootBucket("lootBucket_vision_magic") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Card,
					CardId = "vision_magic"
				},
				
				BaseWeight = 20,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			// Buckets lb, lg, lp and mb have shard bounds 1 and 5 at weight 20. They contribute 80
			// to LootBoosterZone51Booster3Slot0 and are its last four entries.
			LootBucket lb = new LootBucket("lootBucket_shards_storm_magic_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "storm_magic",
					MinShards = 1,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			LootBucket lg = new LootBucket("lootBucket_shards_thunderball_magic_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "thunderball_magic",
					MinShards = 1,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			LootBucket lp = new LootBucket("lootBucket_shards_tornado_magic_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "tornado_magic",
					MinShards = 1,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			LootBucket mb = new LootBucket("lootBucket_shards_flare_magic_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "flare_magic",
					MinShards = 1,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			// Bucket ok has fixed 5 shards for Booster4, and its partner on uses the
			// constant-to-15 bounds for Booster5. The op and @or pair below follows the same
			// split.
			LootBucket ok = new LootBucket("lootBucket_shards_witch_magic_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "witch_magic",
					MinShards = 5,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			LootBucket on = new LootBucket("lootBucket_shards_witch_magic_10_15") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "witch_magic",
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = 15,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			LootBucket op = new LootBucket("lootBucket_shards_meteor_magic_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "meteor_magic",
					MinShards = 5,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			// The @ prefix is allowed but not required here, because or is only a contextual
			// keyword. This bucket is the Booster5 partner of op.
			LootBucket @or = new LootBucket("lootBucket_shards_meteor_magic_10_15") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "meteor_magic",
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = 15,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			// The constant-bound os is declared before its fixed-5 partner pp. Bucket os still
			// goes to Booster5 and pp to Booster4.
			LootBucket os = new LootBucket("lootBucket_shards_firerain_magic_10_15") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "firerain_magic",
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = 15,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			LootBucket pp = new LootBucket("lootBucket_shards_firerain_magic_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "firerain_magic",
					MinShards = 5,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			// Bucket pr, with fixed 5 shards, goes to Booster4, and ps, with the constant-to-15
			// bounds, goes to Booster5. Bucket pr is the last entry in
			// LootBoosterZone51Booster4Slot0.
			LootBucket pr = new LootBucket("lootBucket_shards_curse_magic_1_5") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "curse_magic",
					MinShards = 5,
					MaxShards = 5,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			LootBucket ps= new LootBucket("lootBucket_shards_curse_magic_10_15") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "curse_magic",
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = 15,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			LootBucket pt= new LootBucket("lootBucket_shards_clean_magic_10_15") {
				Content = new BucketContentSettings() {
					Type = LootContentType.Shards,
					CardId = "clean_magic",
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = 15,
				},
				BaseWeight = 20f,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			// Resource buckets select what they give through ResourceType, plus EssenceType when
			// the resource is Essence. Equal MinResource and MaxResource fix the amount at 100.
			// Bucket pv weighs 15 and sits in LootBoosterZone51Booster1Slot0.
			LootBucket pv = new LootBucket("lootBucket_hero_bronze_100") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Resource,
					ResourceType = ResourceTypes.Essence,
					EssenceType = EssenceTypes.HeroBronze,
					MinResource = 100,
					MaxResource = 100,
				},				
				BaseWeight = 15,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			// The same qs instance is passed to both LootBoosterZone51Booster2Slot0 and
			// LootBoosterZone51Booster3Slot0. Any later change to its properties is therefore seen
			// through both ranges. In each range it contributes 15 to the base-weight total.
			LootBucket qs = new LootBucket("lootBucket_hero_silver_100") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Resource,
					ResourceType = ResourceTypes.Essence,
					EssenceType = EssenceTypes.HeroSilver,
					MinResource = 100,
					MaxResource = 100,
				},				
				BaseWeight = 15,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			// Bucket rc gives a fixed 100 of its essence type at weight 15 and is registered in
			// LootBoosterZone51Booster4Slot0.
			LootBucket rc = new LootBucket("lootBucket_hero_gold_100") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Resource,
					ResourceType = ResourceTypes.Essence,
					EssenceType = EssenceTypes.HeroGold,
					MinResource = 100,
					MaxResource = 100,
				},				
				BaseWeight = 15,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			// Bucket sb has the same essence type and weight as rc, but a fixed amount of 200,
			// twice rc's. It goes to LootBoosterZone51Booster5Slot0 instead.
			LootBucket sb = new LootBucket("lootBucket_hero_gold_200") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Resource,
					ResourceType = ResourceTypes.Essence,
					EssenceType = EssenceTypes.HeroGold,
					MinResource = 200,
					MaxResource = 200,
				},				
				BaseWeight = 15,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			// No EssenceType is set because the resource type is BoostHour, and the amount is
			// fixed at 24. BaseWeight 5 is the smallest weight in the method. In
			// LootBoosterZone51Booster5Slot0 that is 5 of 439, a third of sb's 15.
			LootBucket sc = new LootBucket("lootBucket_boost_hour_1d") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Resource,
					ResourceType = ResourceTypes.BoostHour,
					MinResource = 24,
					MaxResource = 24,
				},				
				BaseWeight = 5,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			
			LootBucket sd = new LootBucket("lootBucket_damage_tower_rune2_r4") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Rune,
					CardId = "damage_tower_rune2",
					Rarity = 4,
				},				
				BaseWeight = 15,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			LootBucket se = new LootBucket("lootBucket_upgrade_tower_rune1_r4") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Rune,
					CardId = "upgrade_tower_rune1",
					Rarity = 4,
				},				
				BaseWeight = 15,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			LootBucket sp = new LootBucket("lootBucket_upgrade_tower_rune1_r5") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Rune,
					CardId = "upgrade_tower_rune1",
					Rarity = 5,
				},				
				BaseWeight = 15,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			LootBucket st = new LootBucket("lootBucket_upgrade_tower_rune1_r6") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Rune,
					CardId = "upgrade_tower_rune1",
					Rarity = 6,
				},				
				BaseWeight = 15,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			LootBucket sw = new LootBucket("lootBucket_universal_tower_rune6_r4") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Rune,
					CardId = "universal_tower_rune6",
					Rarity = 4,
				},				
				BaseWeight = 15,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			LootBucket td = new LootBucket("lootBucket_universal_tower_rune6_r5") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Rune,
					CardId = "universal_tower_rune6",
					Rarity = 5,
				},				
				BaseWeight = 15,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			LootBucket tg = new LootBucket("lootBucket_universal_tower_rune6_r6") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Rune,
					CardId = "universal_tower_rune6",
					Rarity = 6,
				},				
				BaseWeight = 15,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			
			LootBucket th = new LootBucket("lootBucket_upgrade_magic_rune1_r4") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Rune,
					CardId = "upgrade_magic_rune1",
					Rarity = 4,
				},				
				BaseWeight = 15,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			LootBucket to = new LootBucket("lootBucket_upgrade_magic_rune4_r4") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Rune,
					CardId = "upgrade_magic_rune4",
					Rarity = 4,
				},				
				BaseWeight = 15,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			LootBucket tr = new LootBucket("lootBucket_upgrade_magic_rune4_r5") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Rune,
					CardId = "upgrade_magic_rune4",
					Rarity = 5,
				},				
				BaseWeight = 15,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			LootBucket ts = new LootBucket("lootBucket_upgrade_magic_rune1_r5") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Rune,
					CardId = "upgrade_magic_rune1",
					Rarity = 5,
				},				
				BaseWeight = 15,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			LootBucket up = new LootBucket("lootBucket_upgrade_magic_rune4_r6") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Rune,
					CardId = "upgrade_magic_rune4",
					Rarity = 6,
				},				
				BaseWeight = 15,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			LootBucket uv = new LootBucket("lootBucket_upgrade_magic_rune1_r6") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Rune,
					CardId = "upgrade_magic_rune1",
					Rarity = 6,
				},				
				BaseWeight = 15,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			LootBucket vp = new LootBucket("lootBucket_damage_tower_rune2_r5") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Rune,
					CardId = "damage_tower_rune2",
					Rarity = 5,
				},				
				BaseWeight = 15,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			LootBucket wr = new LootBucket("lootBucket_damage_tower_rune2_r6") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Rune,
					CardId = "damage_tower_rune2",
					Rarity = 6,
				},				
				BaseWeight = 15,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			LootBucket xp = new LootBucket("lootBucket_range_tower_rune5_r5") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Rune,
					CardId = "range_tower_rune5",
					Rarity = 5,
				},				
				BaseWeight = 15,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};
			
			LootBucket xy = new LootBucket("lootBucket_range_tower_rune5_r6") {	
				Content = new BucketContentSettings() {
					Type = LootContentType.Rune,
					CardId = "range_tower_rune5",
					Rarity = 6,
				},				
				BaseWeight = 15,
				WeightGrowth = 0,
				CanReceiveLockedContent = true,
			};

			// The crew buckets from here through art differ from everything above in three ways.
			// CanReceiveLockedContent is false, the shard bounds are 1 and 8, and the ids begin
			// with lootbucket_ in lower case. All six are registered together in
			// RedBoosterCrewSlot.
			LootBucket ach = new LootBucket("lootbucket_wendigo_crew")
			{
				Content = new BucketContentSettings()
				{
					Type = LootContentType.Shards,
					CardId = "wendigo_crew",
					MinShards = 1,
					MaxShards = 8,
				},
				BaseWeight = 10,
				WeightGrowth = 0,
				CanReceiveLockedContent = false,
			};
			LootBucket add = new LootBucket("lootbucket_plaguedoctor_s2_crew")
			{
				Content = new BucketContentSettings()
				{
					Type = LootContentType.Shards,
					CardId = "plaguedoctor_s2_crew",
					MinShards = 1,
					MaxShards = 8,
				},
				BaseWeight = 10,
				WeightGrowth = 0,
				CanReceiveLockedContent = false,
			};
			LootBucket age = new LootBucket("lootbucket_vampire_s1_b_crew")
			{
				Content = new BucketContentSettings()
				{
					Type = LootContentType.Shards,
					CardId = "vampire_s1_b_crew",
					MinShards = 1,
					MaxShards = 8,
				},
				BaseWeight = 10,
				WeightGrowth = 0,
				CanReceiveLockedContent = false,
			};
			// The name and is a contextual keyword used in patterns, so it is valid as a local
			// without an @ prefix.
			LootBucket and = new LootBucket("lootbucket_witch_s1_a_crew")
			{
				Content = new BucketContentSettings()
				{
					Type = LootContentType.Shards,
					CardId = "witch_s1_a_crew",
					MinShards = 1,
					MaxShards = 8,
				},
				BaseWeight = 10,
				WeightGrowth = 0,
				CanReceiveLockedContent = false,
			};
			LootBucket arg = new LootBucket("lootbucket_chronicle_crew")
			{
				Content = new BucketContentSettings()
				{
					Type = LootContentType.Shards,
					CardId = "chronicle_crew",
					MinShards = 1,
					MaxShards = 8,
				},
				BaseWeight = 10,
				WeightGrowth = 0,
				CanReceiveLockedContent = false,
			};
			LootBucket art = new LootBucket("lootbucket_snowdeer_crew")
			{
				Content = new BucketContentSettings()
				{
					Type = LootContentType.Shards,
					CardId = "snowdeer_crew",
					MinShards = 1,
					MaxShards = 8,
				},
				BaseWeight = 10,
				WeightGrowth = 0,
				CanReceiveLockedContent = false,
			};
			// Buckets box through err form a second block with the same template: shard bounds 1
			// and 8, weight 10, zero growth and CanReceiveLockedContent false. All eleven are
			// registered in RedBoosterTowerSlot.
			LootBucket box = new LootBucket("lootbucket_spider_nest_tower")
			{
				Content = new BucketContentSettings()
				{
					Type = LootContentType.Shards,
					CardId = "spider_nest_tower",
					MinShards = 1,
					MaxShards = 8,
				},
				BaseWeight = 10,
				WeightGrowth = 0,
				CanReceiveLockedContent =false,
			};
			LootBucket btn = new LootBucket("lootbucket_ghost_tower")
			{
				Content = new BucketContentSettings()
				{
					Type = LootContentType.Shards,
					CardId = "ghost_tower",
					MinShards = 1,
					MaxShards = 8,
				},
				BaseWeight = 10,
				WeightGrowth = 0,
				CanReceiveLockedContent = false,
			};
			LootBucket buf = new LootBucket("lootbucket_pumpkin_tower")
			{
				Content = new BucketContentSettings()
				{
					Type = LootContentType.Shards,
					CardId = "pumpkin_tower",
					MinShards = 1,
					MaxShards = 8,
				},
				BaseWeight = 10,
				WeightGrowth = 0,
				CanReceiveLockedContent = false,
			};
			// Bucket cam is declared before col, but the RedBoosterTowerSlot argument list passes
			// col first. The order LootRange receives is the argument order, not the declaration
			// order.
			LootBucket cam = new LootBucket("lootbucket_banshee_tower")
			{
				Content = new BucketContentSettings()
				{
					Type = LootContentType.Shards,
					CardId = "banshee_tower",
					MinShards = 1,
					MaxShards = 8,
				},
				BaseWeight = 10,
				WeightGrowth = 0,
				CanReceiveLockedContent = false,
			};
			LootBucket col = new LootBucket("lootbucket_fly_bat_tower")
			{
				Content = new BucketContentSettings()
				{
					Type = LootContentType.Shards,
					CardId = "fly_bat_tower",
					MinShards = 1,
					MaxShards = 8,
				},
				BaseWeight = 10,
				WeightGrowth = 0,
				CanReceiveLockedContent = false,
			};
			LootBucket cos = new LootBucket("lootbucket_order_tower")
			{
				Content = new BucketContentSettings()
				{
					Type = LootContentType.Shards,
					CardId = "order_tower",
					MinShards = 1,
					MaxShards = 8,
				},
				BaseWeight = 10,
				WeightGrowth = 0,
				CanReceiveLockedContent = false,
			};
			LootBucket cur = new LootBucket("lootbucket_chaos_tower")
			{
				Content = new BucketContentSettings()
				{
					Type = LootContentType.Shards,
					CardId = "chaos_tower",
					MinShards = 1,
					MaxShards = 8,
				},
				BaseWeight = 10,
				WeightGrowth = 0,
				CanReceiveLockedContent = false,
			};
			LootBucket del = new LootBucket("lootbucket_aim_tower")
			{
				Content = new BucketContentSettings()
				{
					Type = LootContentType.Shards,
					CardId = "aim_tower",
					MinShards = 1,
					MaxShards = 8,
				},
				BaseWeight = 10,
				WeightGrowth = 0,
				CanReceiveLockedContent = false,
			};
			LootBucket dst = new LootBucket("lootbucket_snowball_tower")
			{
				Content = new BucketContentSettings()
				{
					Type = LootContentType.Shards,
					CardId = "snowball_tower",
					MinShards = 1,
					MaxShards = 8,
				},
				BaseWeight = 10,
				WeightGrowth = 0,
				CanReceiveLockedContent = false,
			};
			LootBucket end = new LootBucket("lootbucket_pine_tree_tower")
			{
				Content = new BucketContentSettings()
				{
					Type = LootContentType.Shards,
					CardId = "pine_tree_tower",
					MinShards = 1,
					MaxShards = 8,
				},
				BaseWeight = 10,
				WeightGrowth = 0,
				CanReceiveLockedContent = false,
			};
			// Although its card id ends in _magic, err uses the same tower-block settings. It is
			// passed to RedBoosterTowerSlot as that range's last argument.
			LootBucket err = new LootBucket("lootbucket_timestop_magic")
			{
				Content = new BucketContentSettings()
				{
					Type = LootContentType.Shards,
					CardId = "timestop_magic",
					MinShards = 1,
					MaxShards = 8,
				},
				BaseWeight = 10,
				WeightGrowth = 0,
				CanReceiveLockedContent = false,
			};


			// Every registration passes a settings name, the value false and one LootRange built
			// from a params list of buckets. The six crew buckets here each weigh 10, for an even
			// total of 60.
			CreateLootSettings("RedBoosterCrewSlot", false, 
				new LootRange(ach, add, age, and, arg, art)
			);
			
			// This range holds eleven buckets at 10 each, for 110 in all. Adding a bucket to the
			// block above has no effect until its variable is also added to this argument list.
			CreateLootSettings("RedBoosterTowerSlot", false, 
				new LootRange(box, btn, buf, col, cam, cos, cur, del, dst, end, err
				));
			
			// This range holds ten buckets whose base weights sum to 165: three at 10, pv at 15
			// and six at 20.
			CreateLootSettings("LootBoosterZone51Booster1Slot0", false, 
				new LootRange(a, k, l, pv, m, n, o, gs, hp, id)
			);
			
			// This range holds thirteen buckets totaling 237: d and j at 11, qs at 15 and ten at
			// 20. Bucket j's growth of 1,000,000 is not part of that base figure.
			CreateLootSettings("LootBoosterZone51Booster2Slot0", false, 
				new LootRange(d, j, qs, p, q, r, s, t, u, @if, @in, @is, iw)
			);
			
			// This range holds fourteen buckets totaling 257: e and i at 11, qs at 15 and eleven
			// at 20. Bucket qs appears both here and in Booster2.
			CreateLootSettings("LootBoosterZone51Booster3Slot0", false, 
				new LootRange(e, i, qs, v, w, x, y, z, ac, ap, lb, lg, lp, mb)
			);
			
			// This range holds eighteen buckets totaling 365: h at 30, rc at 15 and sixteen
			// fixed-5 shard buckets at 20.
			CreateLootSettings("LootBoosterZone51Booster4Slot0", false, 
				new LootRange(h, rc, @as, at, bw, by, ch, cr, cv, de, dt, dx, el, et, ok, op, pp, pr)
			);
			
			// This is the largest range, with twenty-three buckets totaling 439. It comprises f
			// and g at 19.5, sb at 15, sc at 5 and nineteen buckets at 20. Bucket g's nonzero
			// growth is not included in that total.
			CreateLootSettings("LootBoosterZone51Booster5Slot0", false, 
				new LootRange(f, g, sb, sc, ex, bd, fb, cb, ci, ct, dc, @do, fi, dy, en, ep, fx, go, ev, on, @or, os, ps)
			);
		}



		
	}
}
