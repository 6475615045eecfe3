using System;
using UnityEngine;
#if UNITY_SAMSUNG_IAP
using GalaxyManager;
#endif
using BELVANEX;

namespace PWD
{
    public static partial class SettingsStorage
    {
		private static void CreateLeagueLoot()
        {
            var leagueMineBackupReward =
                new LootBucket("league_loot_backup_bucket")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Prime,
                    MinResource = 100,
                    MaxResource = 500
                },
                BaseWeight = 100,
                Version = 3
            };

            CreateLootSettings("leagueMineBackupReward", false, new LootRange(new[]
            {
                leagueMineBackupReward
            }));
            
            var bucketLeagueTraining = new LootBucket("league_bucket_shards_l_frost_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "l_frost_tower_foil",
                    MinShards = 2,
                    MaxShards = 2,

                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining2 = new LootBucket("league_bucket_shards_l_shoot_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "l_shoot_tower_foil",
                    MinShards = 2,
                    MaxShards = 2,

                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining3 = new LootBucket("league_bucket_shards_l_air_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "l_air_tower_foil",
                    MinShards = 2,
                    MaxShards = 2,

                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining4 = new LootBucket("league_bucket_shards_assault_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "assault_tower_foil",
                    MinShards = 5,
                    MaxShards = 5,

                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining5 = new LootBucket("league_bucket_shards_air_poison_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "air_poison_tower_foil",
                    MinShards = 5,
                    MaxShards = 5,

                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining6 = new LootBucket("league_bucket_shards_flare_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "flare_tower_foil",
                    MinShards = 5,
                    MaxShards = 5,

                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining7 = new LootBucket("league_bucket_shards_poison_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "poison_tower_foil",
                    MinShards = 5,
                    MaxShards = 5,

                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining8 = new LootBucket("league_bucket_shards_shoot_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "shoot_tower_foil",
                    MinShards = 5,
                    MaxShards = 5,

                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining9 = new LootBucket("league_bucket_shards_stun_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "stun_tower_foil",
                    MinShards = 5,
                    MaxShards = 5,

                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining10 = new LootBucket("league_bucket_shards_zone_shoot_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "zone_shoot_tower_foil",
                    MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                    MaxShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining10_5 = new LootBucket("league_bucket_shards_zone_shoot_tower_foil5")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "zone_shoot_tower_foil",
                    MinShards = 5,
                    MaxShards = 5,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining11 = new LootBucket("league_bucket_shards_t_shoot_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "t_shoot_tower_foil",
                    MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                    MaxShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining11_5 = new LootBucket("league_bucket_shards_t_shoot_tower_foil5")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "t_shoot_tower_foil",
                    MinShards = 5,
                    MaxShards = 5,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining12 = new LootBucket("league_bucket_shards_dragon_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "dragon_tower_foil",
                    MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                    MaxShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining12_5 = new LootBucket("league_bucket_shards_dragon_tower_foil5")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "dragon_tower_foil",
                    MinShards = 5,
                    MaxShards = 5,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining13 = new LootBucket("league_bucket_shards_sniper_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "sniper_tower_foil",
                    MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                    MaxShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining13_5 = new LootBucket("league_bucket_shards_sniper_tower_foil5")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "sniper_tower_foil",
                    MinShards = 5,
                    MaxShards = 5,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining14 = new LootBucket("league_bucket_shards_mortar_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "mortar_tower_foil",
                    MinShards = 25,
                    MaxShards = 25,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining15 = new LootBucket("league_bucket_shards_mortar_tower_foil15")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "mortar_tower_foil",
                    MinShards = 15,
                    MaxShards = 15,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };


            var bucketLeagueTraining16 = new LootBucket("league_bucket_shards_mortar_tower_foil5")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "mortar_tower_foil",
                    MinShards = 5,
                    MaxShards = 5,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining17 = new LootBucket("league_bucket_shards_cone_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "cone_tower_foil",
                    MinShards = 25,
                    MaxShards = 25,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining18 = new LootBucket("league_bucket_shards_cone_tower_foil15")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "cone_tower_foil",
                    MinShards = 15,
                    MaxShards = 15,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };


            var bucketLeagueTraining19 = new LootBucket("league_bucket_shards_cone_tower_foil5")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "cone_tower_foil",
                    MinShards = 5,
                    MaxShards = 5,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining20 = new LootBucket("league_bucket_shards_trample_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "trample_tower_foil",
                    MinShards = 25,
                    MaxShards = 25,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining21 = new LootBucket("league_bucket_shards_trample_tower_foil15")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "trample_tower_foil",
                    MinShards = 15,
                    MaxShards = 15,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining22 = new LootBucket("league_bucket_shards_trample_tower_foil5")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "trample_tower_foil",
                    MinShards = 5,
                    MaxShards = 5,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining23 = new LootBucket("league_bucket_shards_xray_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "xray_tower_foil",
                    MinShards = 25,
                    MaxShards = 25,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining24 = new LootBucket("league_bucket_shards_xray_tower_foil15")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "xray_tower_foil",
                    MinShards = 15,
                    MaxShards = 15,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };


            var bucketLeagueTraining25 = new LootBucket("league_bucket_shards_xray_tower_foil5")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "xray_tower_foil",
                    MinShards = 5,
                    MaxShards = 5,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining26 = new LootBucket("league_bucket_shards_burst_fire_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "burst_fire_tower_foil",
                    MinShards = 25,
                    MaxShards = 25,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining27 = new LootBucket("league_bucket_shards_burst_fire_tower_foil15")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "burst_fire_tower_foil",
                    MinShards = 15,
                    MaxShards = 15,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };


            var bucketLeagueTraining28 = new LootBucket("league_bucket_shards_burst_fire_tower_foil5")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "burst_fire_tower_foil",
                    MinShards = 5,
                    MaxShards = 5,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining29 = new LootBucket("league_bucket_shards_shiny_crest_tower")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "shiny_crest_tower",
                    MinShards = 90,
                    MaxShards = 90,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining30 = new LootBucket("league_bucket_shards_shiny_crest_tower40")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "shiny_crest_tower",
                    MinShards = 40,
                    MaxShards = 40,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining31 = new LootBucket("league_bucket_shards_shiny_crest_tower15")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "shiny_crest_tower",
                    MinShards = 15,
                    MaxShards = 15,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining32 = new LootBucket("league_bucket_shards_thistle_tower")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "thistle_tower",
                    MinShards = 90,
                    MaxShards = 90,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining33 = new LootBucket("league_bucket_shards_thistle_tower40")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "thistle_tower",
                    MinShards = 40,
                    MaxShards = 40,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining34 = new LootBucket("league_bucket_shards_thistle_tower15")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "thistle_tower",
                    MinShards = 15,
                    MaxShards = 15,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining35 = new LootBucket("league_bucket_shards_ray_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "ray_tower_foil",
                    MinShards = 90,
                    MaxShards = 90,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining36 = new LootBucket("league_bucket_shards_ray_tower_foil40")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "ray_tower_foil",
                    MinShards = 40,
                    MaxShards = 40,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining37 = new LootBucket("league_bucket_shards_ray_tower_foil15")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "ray_tower_foil",
                    MinShards = 15,
                    MaxShards = 15,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining38 = new LootBucket("league_bucket_shards_volcano_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "volcano_tower_foil",
                    MinShards = 90,
                    MaxShards = 90,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining39 = new LootBucket("league_bucket_shards_volcano_tower_foil40")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "volcano_tower_foil",
                    MinShards = 40,
                    MaxShards = 40,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining40 = new LootBucket("league_bucket_shards_volcano_tower_foil15")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "volcano_tower_foil",
                    MinShards = 15,
                    MaxShards = 15,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining41 = new LootBucket("league_bucket_shards_zap_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "zap_tower_foil",
                    MinShards = 90,
                    MaxShards = 90,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining42 = new LootBucket("league_bucket_shards_zap_tower_foil40")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "zap_tower_foil",
                    MinShards = 40,
                    MaxShards = 40,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining43 = new LootBucket("league_bucket_shards_zap_tower_foil15")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "zap_tower_foil",
                    MinShards = 15,
                    MaxShards = 15,
                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining101 = new LootBucket("league_bucket_shards_tooth_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "tooth_tower_foil",
                    MinShards = 2,
                    MaxShards = 2,

                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining102 = new LootBucket("league_bucket_shards_collapsible_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "collapsible_tower_foil",
                    MinShards = 2,
                    MaxShards = 2,

                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining103 = new LootBucket("league_bucket_shards_sanken_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "sanken_tower_foil",
                    MinShards = 5,
                    MaxShards = 5,

                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

            var bucketLeagueTraining104 = new LootBucket("league_bucket_shards_clean_tower_foil")
            {
                Content = new BucketContentSettings
                {
                    Type = LootContentType.Shards,
                    CardType = LootCardType.Tower,
                    CardId = "clean_tower_foil",
                    MinShards = 5,
                    MaxShards = 5,

                },
                BaseWeight = 100,
                WeightGrowth = 20,
                CanReceiveLockedContent = true,
            };

			var bucketLeagueTraining105 = new LootBucket("league_bucket_shards_ice_tower_foil")
			{
				Content = new BucketContentSettings
				{
					Type = LootContentType.Shards,
					CardType = LootCardType.Tower,
					CardId = "ice_tower_foil",
					MinShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,
					MaxShards = DEFAULT_TOWER_BASE_MAX_USE_COUNT,

				},
				BaseWeight = 100,
				WeightGrowth = 20,
				CanReceiveLockedContent = true,
			};

			var bucketLeagueTraining105_5 = new LootBucket("league_bucket_shards_ice_tower_foil5")
			{
				Content = new BucketContentSettings
				{
					Type = LootContentType.Shards,
					CardType = LootCardType.Tower,
					CardId = "ice_tower_foil",
					MinShards = 5,
					MaxShards = 5,

				},
				BaseWeight = 100,
				WeightGrowth = 20,
				CanReceiveLockedContent = true,
			};

			var bucketLeagueTraining106 = new LootBucket("league_bucket_shards_air_tower_foil")
			{
				Content = new BucketContentSettings
				{
					Type = LootContentType.Shards,
					CardType = LootCardType.Tower,
					CardId = "air_tower_foil",
					MinShards = 25,
					MaxShards = 25,

				},
				BaseWeight = 100,
				WeightGrowth = 20,
				CanReceiveLockedContent = true,
			};

			var bucketLeagueTraining107 = new LootBucket("league_bucket_shards_air_tower_foil15")
			{
				Content = new BucketContentSettings
				{
					Type = LootContentType.Shards,
					CardType = LootCardType.Tower,
					CardId = "air_tower_foil",
					MinShards = 15,
					MaxShards = 15,

				},
				BaseWeight = 100,
				WeightGrowth = 20,
				CanReceiveLockedContent = true,
			};

			var bucketLeagueTraining108 = new LootBucket("league_bucket_shards_air_tower_foil5")
			{
				Content = new BucketContentSettings
				{
					Type = LootContentType.Shards,
					CardType = LootCardType.Tower,
					CardId = "air_tower_foil",
					MinShards = 5,
					MaxShards = 5,

				},
				BaseWeight = 100,
				WeightGrowth = 20,
				CanReceiveLockedContent = true,
			};

			var bucketLeagueTraining109 = new LootBucket("league_bucket_shards_detonator_tower_foil")
			{
				Content = new BucketContentSettings
				{
					Type = LootContentType.Shards,
					CardType = LootCardType.Tower,
					CardId = "detonator_tower_foil",
					MinShards = 25,
					MaxShards = 25,

				},
				BaseWeight = 100,
				WeightGrowth = 20,
				CanReceiveLockedContent = true,
			};

			var bucketLeagueTraining110 = new LootBucket("league_bucket_shards_detonator_tower_foil15")
			{
				Content = new BucketContentSettings
				{
					Type = LootContentType.Shards,
					CardType = LootCardType.Tower,
					CardId = "detonator_tower_foil",
					MinShards = 15,
					MaxShards = 15,

				},
				BaseWeight = 100,
				WeightGrowth = 20,
				CanReceiveLockedContent = true,
			};

			var bucketLeagueTraining111 = new LootBucket("league_bucket_shards_detonator_tower_foil5")
			{
				Content = new BucketContentSettings
				{
					Type = LootContentType.Shards,
					CardType = LootCardType.Tower,
					CardId = "detonator_tower_foil",
					MinShards = 5,
					MaxShards = 5,

				},
				BaseWeight = 100,
				WeightGrowth = 20,
				CanReceiveLockedContent = true,
			};

			var leagueMineReward = new LootBucket("league_bucket_prime_stone3")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Prime,
                    MinResource = 600,
                    MaxResource = 900
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward2 = new LootBucket("league_bucket_prime_stone2")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Prime,
                    MinResource = 800,
                    MaxResource = 1200
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward3 = new LootBucket("league_bucket_prime_stone1")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Prime,
                    MinResource = 1000,
                    MaxResource = 1500
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward4 = new LootBucket("league_bucket_prime_bronze3")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Prime,
                    MinResource = 1200,
                    MaxResource = 1800
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward5 = new LootBucket("league_bucket_prime_bronze2")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Prime,
                    MinResource = 1400,
                    MaxResource = 2100
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward6 = new LootBucket("league_bucket_prime_bronze1")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Prime,
                    MinResource = 1600,
                    MaxResource = 2400
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward7 = new LootBucket("league_bucket_essence_air_bronze3")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Air,
                    MinResource = 240,
                    MaxResource = 360,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward8 = new LootBucket("league_bucket_essence_air_bronze2")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Air,
                    MinResource = 280,
                    MaxResource = 420,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward9 = new LootBucket("league_bucket_essence_air_bronze1")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Air,
                    MinResource = 320,
                    MaxResource = 480,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward10 = new LootBucket("league_bucket_essence_air_silver3")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Air,
                    MinResource = 360,
                    MaxResource = 540,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward11 = new LootBucket("league_bucket_essence_air_silver2")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Air,
                    MinResource = 400,
                    MaxResource = 600,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward12 = new LootBucket("league_bucket_essence_air_silver1")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Air,
                    MinResource = 440,
                    MaxResource = 660,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward13 = new LootBucket("league_bucket_essence_fire_stone1")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Fire,
                    MinResource = 200,
                    MaxResource = 300,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward14= new LootBucket("league_bucket_essence_fire_bronze3")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Fire,
                    MinResource = 240,
                    MaxResource = 360,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward15 = new LootBucket("league_bucket_essence_fire_bronze2")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Fire,
                    MinResource = 280,
                    MaxResource = 420,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward16 = new LootBucket("league_bucket_essence_fire_bronze1")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Fire,
                    MinResource = 320,
                    MaxResource = 480,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward17 = new LootBucket("league_bucket_essence_fire_silver3")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Fire,
                    MinResource = 360,
                    MaxResource = 540,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward18 = new LootBucket("league_bucket_essence_poison_bronze1")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Poison,
                    MinResource = 320,
                    MaxResource = 480,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward19 = new LootBucket("league_bucket_essence_poison_silver3")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Poison,
                    MinResource = 360,
                    MaxResource = 540,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward20 = new LootBucket("league_bucket_essence_poison_silver2")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Poison,
                    MinResource = 400,
                    MaxResource = 600,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward21 = new LootBucket("league_bucket_essence_poison_silver1")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Poison,
                    MinResource = 440,
                    MaxResource = 660,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward22 = new LootBucket("league_bucket_essence_poison_gold3")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Poison,
                    MinResource = 480,
                    MaxResource = 720,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward23 = new LootBucket("league_bucket_essence_poison_gold2")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Poison,
                    MinResource = 520,
                    MaxResource = 780,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward24 = new LootBucket("league_bucket_essence_poison_gold1")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Poison,
                    MinResource = 560,
                    MaxResource = 840,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward25= new LootBucket("league_bucket_essence_stone_bronze2")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Stone,
                    MinResource = 280,
                    MaxResource = 420,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward26 = new LootBucket("league_bucket_essence_stone_bronze1")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Stone,
                    MinResource = 320,
                    MaxResource = 480,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward27 = new LootBucket("league_bucket_essence_stone_silver3")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Stone,
                    MinResource = 360,
                    MaxResource = 540,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward28 = new LootBucket("league_bucket_essence_stone_silver2")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Stone,
                    MinResource = 400,
                    MaxResource = 600,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward29 = new LootBucket("league_bucket_essence_stone_silver1")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Stone,
                    MinResource = 440,
                    MaxResource = 660,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward30 = new LootBucket("league_bucket_essence_stone_gold3")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Stone,
                    MinResource = 480,
                    MaxResource = 720,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward31 = new LootBucket("league_bucket_essence_water_silver3")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Water,
                    MinResource = 360,
                    MaxResource = 540,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward32 = new LootBucket("league_bucket_essence_water_silver2")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Water,
                    MinResource = 400,
                    MaxResource = 600,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward33 = new LootBucket("league_bucket_essence_water_silver1")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Water,
                    MinResource = 440,
                    MaxResource = 660,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward34 = new LootBucket("league_bucket_essence_water_gold3")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Water,
                    MinResource = 480,
                    MaxResource = 720,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward35 = new LootBucket("league_bucket_essence_water_gold2")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Water,
                    MinResource = 520,
                    MaxResource = 780,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward36 = new LootBucket("league_bucket_essence_water_gold1")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Water,
                    MinResource = 560,
                    MaxResource = 840,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward37 = new LootBucket("league_bucket_essence_water_legend3")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Water,
                    MinResource = 600,
                    MaxResource = 900,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward38 = new LootBucket("league_bucket_essence_wood_silver2")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Wood,
                    MinResource = 400,
                    MaxResource = 600,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward39 = new LootBucket("league_bucket_essence_wood_silver1")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Wood,
                    MinResource = 440,
                    MaxResource = 660,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward40 = new LootBucket("league_bucket_essence_wood_gold3")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Wood,
                    MinResource = 480,
                    MaxResource = 720,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward41 = new LootBucket("league_bucket_essence_wood_gold2")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Wood,
                    MinResource = 520,
                    MaxResource = 780,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward42 = new LootBucket("league_bucket_essence_wood_gold1")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Wood,
                    MinResource = 560,
                    MaxResource = 840,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward43 = new LootBucket("league_bucket_essence_wood_legend3")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Wood,
                    MinResource = 600,
                    MaxResource = 900,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward44 = new LootBucket("league_bucket_essence_wood_legend2")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Wood,
                    MinResource = 640,
                    MaxResource = 960,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward45 = new LootBucket("league_bucket_essence_wood_legend1")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.Wood,
                    MinResource = 680,
                    MaxResource = 1020,
                    MinPlayerLevel = 12,
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward46 = new LootBucket("league_bucket_fuse_common")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Card,
                    CardId = "fuse_enchant_tower",
                    Rarity = 0, // Common
                    MinFuseLevel = 9,
                    MaxFuseLevel = 15
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward47 = new LootBucket("league_bucket_fuse_special")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Card,
                    CardId = "fuse_enchant_tower",
                    Rarity = 1, // Special
                    MinFuseLevel = 16,
                    MaxFuseLevel = 30
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward48 = new LootBucket("league_bucket_fuse_rare")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Card,
                    CardId = "fuse_enchant_tower",
                    Rarity = 2, // Rare
                    MinFuseLevel = 31,
                    MaxFuseLevel = 45
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward49 = new LootBucket("league_bucket_fuse_epic")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Card,
                    CardId = "fuse_enchant_tower",
                    Rarity = 3, // Epic
                    MinFuseLevel = 46,
                    MaxFuseLevel = 60
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward50 = new LootBucket("league_bucket_keys_35")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Keys,
                    MinResource = 3,
                    MaxResource = 5
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward51 = new LootBucket("league_bucket_keys_37")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Keys,
                    MinResource = 3,
                    MaxResource = 7
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward52 = new LootBucket("league_bucket_keys_57")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Keys,
                    MinResource = 5,
                    MaxResource = 7
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward53 = new LootBucket("league_bucket_keys_59")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Keys,
                    MinResource = 5,
                    MaxResource = 9
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward54 = new LootBucket("league_bucket_keys_79")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Keys,
                    MinResource = 7,
                    MaxResource = 9
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward55 = new LootBucket("league_bucket_premium_13")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.HeroGold,
                    MinResource = 1,
                    MaxResource = 3
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward56 = new LootBucket("league_bucket_premium_24")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.HeroGold,
                    MinResource = 2,
                    MaxResource = 4
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward57 = new LootBucket("league_bucket_premium_35")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.HeroGold,
                    MinResource = 3,
                    MaxResource =5
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward58 = new LootBucket("league_bucket_premium_46")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.HeroGold,
                    MinResource = 4,
                    MaxResource = 6
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward59 = new LootBucket("league_bucket_premium_57")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.HeroGold,
                    MinResource = 5,
                    MaxResource = 7
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward60 = new LootBucket("league_bucket_premium_68")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.HeroGold,
                    MinResource = 6,
                    MaxResource = 8
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };
            var leagueMineReward61 = new LootBucket("league_bucket_premium_79")
            {
                Content = new BucketContentSettings()
                {
                    Type = LootContentType.Resource,
                    ResourceType = ResourceTypes.Essence,
                    EssenceType = EssenceTypes.HeroGold,
                    MinResource = 7,
                    MaxResource = 9
                },
                BaseWeight = 100,
                WeightGrowth = 0
            };

            CreateLootSettings("leagueMine_Stone3_ToPrev_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining,
            }));
            CreateLootSettings("leagueMine_Stone3_DontChange_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
            }));
            CreateLootSettings("leagueMine_Stone3_DontChange_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining,
            }));
            CreateLootSettings("leagueMine_Stone3_ToNext_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3
            }));
            CreateLootSettings("leagueMine_Stone3_ToNext_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104
            }));
            CreateLootSettings("leagueMine_Stone3_ToNext_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104,
            }));

            CreateLootSettings("leagueMine_Stone2_ToPrev_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
            }));
            CreateLootSettings("leagueMine_Stone2_DontChange_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
            }));
            CreateLootSettings("leagueMine_Stone2_DontChange_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
            }));
            CreateLootSettings("leagueMine_Stone2_ToNext_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3
            }));
            CreateLootSettings("leagueMine_Stone2_ToNext_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104,
                bucketLeagueTraining10_5,
                bucketLeagueTraining11_5

            }));
            CreateLootSettings("leagueMine_Stone2_ToNext_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104,
                bucketLeagueTraining10_5,
                bucketLeagueTraining11_5

            }));

            CreateLootSettings("leagueMine_Stone1_ToPrev_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3
            }));
            CreateLootSettings("leagueMine_Stone1_DontChange_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3
            }));
            CreateLootSettings("leagueMine_Stone1_DontChange_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3
            }));
            CreateLootSettings("leagueMine_Stone1_ToNext_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101
            }));
            CreateLootSettings("leagueMine_Stone1_ToNext_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104,
                bucketLeagueTraining10_5,
                bucketLeagueTraining11_5,
                bucketLeagueTraining12_5
            }));
            CreateLootSettings("leagueMine_Stone1_ToNext_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104,
                bucketLeagueTraining10_5,
                bucketLeagueTraining11_5,
                bucketLeagueTraining12_5
            }));

            CreateLootSettings("leagueMine_Bronze3_ToPrev_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4
            }));
            CreateLootSettings("leagueMine_Bronze3_DontChange_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4
            }));
            CreateLootSettings("leagueMine_Bronze3_DontChange_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4
            }));
            CreateLootSettings("leagueMine_Bronze3_ToNext_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102
            }));
            CreateLootSettings("leagueMine_Bronze3_ToNext_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining105
            }));
            CreateLootSettings("leagueMine_Bronze3_ToNext_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104,
                bucketLeagueTraining10_5,
                bucketLeagueTraining11_5,
                bucketLeagueTraining12_5,
                bucketLeagueTraining13_5,
                bucketLeagueTraining105_5
            }));

            CreateLootSettings("leagueMine_Bronze2_ToPrev_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5
            }));
            CreateLootSettings("leagueMine_Bronze2_DontChange_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5
            }));
            CreateLootSettings("leagueMine_Bronze2_DontChange_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5
            }));
            CreateLootSettings("leagueMine_Bronze2_ToNext_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7
            }));
            CreateLootSettings("leagueMine_Bronze2_ToNext_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining105
            }));
            CreateLootSettings("leagueMine_Bronze2_ToNext_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104,
                bucketLeagueTraining10_5,
                bucketLeagueTraining11_5,
                bucketLeagueTraining12_5,
                bucketLeagueTraining13_5,
                bucketLeagueTraining105_5
            }));

            CreateLootSettings("leagueMine_Bronze1_ToPrev_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6
            }));
            CreateLootSettings("leagueMine_Bronze1_DontChange_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6
            }));
            CreateLootSettings("leagueMine_Bronze1_DontChange_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6
            }));
            CreateLootSettings("leagueMine_Bronze1_ToNext_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9
            }));
            CreateLootSettings("leagueMine_Bronze1_ToNext_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining105,
                bucketLeagueTraining16
            }));
            CreateLootSettings("leagueMine_Bronze1_ToNext_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining103,
                bucketLeagueTraining104,
                bucketLeagueTraining10_5,
                bucketLeagueTraining11_5,
                bucketLeagueTraining12_5,
                bucketLeagueTraining13_5,
                bucketLeagueTraining105_5,
                bucketLeagueTraining16
            }));

            CreateLootSettings("leagueMine_Silver3_ToPrev_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7
            }));
            CreateLootSettings("leagueMine_Silver3_DontChange_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7
            }));
            CreateLootSettings("leagueMine_Silver3_DontChange_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7
            }));
            CreateLootSettings("leagueMine_Silver3_ToNext_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104
            }));
            CreateLootSettings("leagueMine_Silver3_ToNext_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining15,
                bucketLeagueTraining18,
                bucketLeagueTraining24
            }));
            CreateLootSettings("leagueMine_Silver3_ToNext_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining105,
                bucketLeagueTraining16,
                bucketLeagueTraining19,
                bucketLeagueTraining25
            }));

            CreateLootSettings("leagueMine_Silver2_ToPrev_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8
            }));
            CreateLootSettings("leagueMine_Silver2_DontChange_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8
            }));
            CreateLootSettings("leagueMine_Silver2_DontChange_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8
            }));
            CreateLootSettings("leagueMine_Silver2_ToNext_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104,
                bucketLeagueTraining10,
                bucketLeagueTraining11
            }));
            CreateLootSettings("leagueMine_Silver2_ToNext_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining15,
                bucketLeagueTraining18,
                bucketLeagueTraining24,
                bucketLeagueTraining21,
                bucketLeagueTraining27
            }));
            CreateLootSettings("leagueMine_Silver2_ToNext_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining105,
                bucketLeagueTraining16,
                bucketLeagueTraining19,
                bucketLeagueTraining25,
                bucketLeagueTraining22,
                bucketLeagueTraining28
            }));

            CreateLootSettings("leagueMine_Silver1_ToPrev_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9
            }));
            CreateLootSettings("leagueMine_Silver1_DontChange_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9
            }));
            CreateLootSettings("leagueMine_Silver1_DontChange_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9
            }));
            CreateLootSettings("leagueMine_Silver1_ToNext_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104,
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12
            }));
            CreateLootSettings("leagueMine_Silver1_ToNext_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining15,
                bucketLeagueTraining18,
                bucketLeagueTraining24,
                bucketLeagueTraining21,
                bucketLeagueTraining27,
                bucketLeagueTraining107
            }));
            CreateLootSettings("leagueMine_Silver1_ToNext_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining105,
                bucketLeagueTraining16,
                bucketLeagueTraining19,
                bucketLeagueTraining25,
                bucketLeagueTraining22,
                bucketLeagueTraining28,
                bucketLeagueTraining108
            }));

            CreateLootSettings("leagueMine_Gold3_ToPrev_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining10
            }));
            CreateLootSettings("leagueMine_Gold3_DontChange_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining10
            }));
            CreateLootSettings("leagueMine_Gold3_DontChange_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining10
            }));
            CreateLootSettings("leagueMine_Gold3_ToNext_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104,
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining105
            }));
            CreateLootSettings("leagueMine_Gold3_ToNext_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining30
            }));
            CreateLootSettings("leagueMine_Gold3_ToNext_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining15,
                bucketLeagueTraining18,
                bucketLeagueTraining24,
                bucketLeagueTraining21,
                bucketLeagueTraining27,
                bucketLeagueTraining107,
                bucketLeagueTraining110,
                bucketLeagueTraining31
            }));
 
            CreateLootSettings("leagueMine_Gold2_ToPrev_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining10,
                bucketLeagueTraining11
            }));
            CreateLootSettings("leagueMine_Gold2_DontChange_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining10,
                bucketLeagueTraining11
            }));
            CreateLootSettings("leagueMine_Gold2_DontChange_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining10,
                bucketLeagueTraining11
            }));
            CreateLootSettings("leagueMine_Gold2_ToNext_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104,
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining105,
                bucketLeagueTraining14,
                bucketLeagueTraining17
            }));
            CreateLootSettings("leagueMine_Gold2_ToNext_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining36,
                bucketLeagueTraining30,
                bucketLeagueTraining33
            }));
            CreateLootSettings("leagueMine_Gold2_ToNext_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining15,
                bucketLeagueTraining18,
                bucketLeagueTraining24,
                bucketLeagueTraining21,
                bucketLeagueTraining27,
                bucketLeagueTraining107,
                bucketLeagueTraining110,
                bucketLeagueTraining31,
                bucketLeagueTraining34,
                bucketLeagueTraining37
            }));

            CreateLootSettings("leagueMine_Gold1_ToPrev_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12
            }));
            CreateLootSettings("leagueMine_Gold1_DontChange_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12
            }));
            CreateLootSettings("leagueMine_Gold1_DontChange_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12
            }));
            CreateLootSettings("leagueMine_Gold1_ToNext_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104,
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining105,
                bucketLeagueTraining14,
                bucketLeagueTraining17,
                bucketLeagueTraining23,
                bucketLeagueTraining20
            }));
            CreateLootSettings("leagueMine_Gold1_ToNext_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining36,
                bucketLeagueTraining30,
                bucketLeagueTraining33
            }));
            CreateLootSettings("leagueMine_Gold1_ToNext_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining15,
                bucketLeagueTraining18,
                bucketLeagueTraining24,
                bucketLeagueTraining21,
                bucketLeagueTraining27,
                bucketLeagueTraining107,
                bucketLeagueTraining110,
                bucketLeagueTraining31,
                bucketLeagueTraining34,
                bucketLeagueTraining37
            }));


            CreateLootSettings("leagueMine_Legend3_ToPrev_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13
            }));
            CreateLootSettings("leagueMine_Legend3_DontChange_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13
            }));
            CreateLootSettings("leagueMine_Legend3_DontChange_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13
            }));
            CreateLootSettings("leagueMine_Legend3_ToNext_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104,
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining105,
                bucketLeagueTraining14,
                bucketLeagueTraining17,
                bucketLeagueTraining23,
                bucketLeagueTraining20,
                bucketLeagueTraining26,
                bucketLeagueTraining106
            }));
            CreateLootSettings("leagueMine_Legend3_ToNext_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining35,
                bucketLeagueTraining29,
                bucketLeagueTraining32
            }));
            CreateLootSettings("leagueMine_Legend3_ToNext_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining14,
                bucketLeagueTraining17,
                bucketLeagueTraining23,
                bucketLeagueTraining20,
                bucketLeagueTraining26,
                bucketLeagueTraining106,
                bucketLeagueTraining109,
                bucketLeagueTraining30,
                bucketLeagueTraining33,
                bucketLeagueTraining36
            }));

            CreateLootSettings("leagueMine_Legend2_ToPrev_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining14
            }));
            CreateLootSettings("leagueMine_Legend2_DontChange_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining14
            }));
            CreateLootSettings("leagueMine_Legend2_DontChange_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining14
            }));

            CreateLootSettings("leagueMine_Legend2_ToNext_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104,
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining105,
                bucketLeagueTraining14,
                bucketLeagueTraining17,
                bucketLeagueTraining23,
                bucketLeagueTraining20,
                bucketLeagueTraining26,
                bucketLeagueTraining106,
                bucketLeagueTraining109,
                bucketLeagueTraining29
            }));
            CreateLootSettings("leagueMine_Legend2_ToNext_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining29,
                bucketLeagueTraining32,
                bucketLeagueTraining35,
                bucketLeagueTraining38,
                bucketLeagueTraining41
            }));
            CreateLootSettings("leagueMine_Legend2_ToNext_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining14,
                bucketLeagueTraining17,
                bucketLeagueTraining23,
                bucketLeagueTraining20,
                bucketLeagueTraining26,
                bucketLeagueTraining106,
                bucketLeagueTraining109,
                bucketLeagueTraining30,
                bucketLeagueTraining33,
                bucketLeagueTraining36,
                bucketLeagueTraining39,
                bucketLeagueTraining42
            }));

            CreateLootSettings("leagueMine_Legend1_ToPrev_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining14,
                bucketLeagueTraining17
            }));
            CreateLootSettings("leagueMine_Legend1_DontChange_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining14,
                bucketLeagueTraining17
            }));
            CreateLootSettings("leagueMine_Legend1_DontChange_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining14,
                bucketLeagueTraining17
            }));

            CreateLootSettings("leagueMine_Legend1_ToNext_Loot_1", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104,
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining105,
                bucketLeagueTraining14,
                bucketLeagueTraining17,
                bucketLeagueTraining23,
                bucketLeagueTraining20,
                bucketLeagueTraining26,
                bucketLeagueTraining106,
                bucketLeagueTraining109,
                bucketLeagueTraining29,
                bucketLeagueTraining32,
                bucketLeagueTraining35
            }));
            CreateLootSettings("leagueMine_Legend1_ToNext_Loot_3", false, new LootRange(new[]
            {
                bucketLeagueTraining29,
                bucketLeagueTraining32,
                bucketLeagueTraining35,
                bucketLeagueTraining38,
                bucketLeagueTraining41
            }));
            CreateLootSettings("leagueMine_Legend1_ToNext_Loot_5", false, new LootRange(new[]
            {
                bucketLeagueTraining14,
                bucketLeagueTraining17,
                bucketLeagueTraining23,
                bucketLeagueTraining20,
                bucketLeagueTraining26,
                bucketLeagueTraining106,
                bucketLeagueTraining109,
                bucketLeagueTraining30,
                bucketLeagueTraining33,
                bucketLeagueTraining36,
                bucketLeagueTraining39,
                bucketLeagueTraining42
            }));
          
            CreateLootSettings("leagueMine_Stone3_ToPrev_Loot_1", false, new LootRange(new[]
            {
                leagueMineReward
            }));
            CreateLootSettings("leagueMine_Stone3_ToPrev_Loot_5", false, new LootRange(new[]
            {
                leagueMineReward
            }));
            CreateLootSettings("leagueMine_Stone3_DontChange_Loot_3", false, new LootRange(new[]
            {
                leagueMineReward
            }));
            CreateLootSettings("leagueMine_Stone2_ToPrev_Loot_1", false, new LootRange(new[]
            {
                leagueMineReward2
            }));
            CreateLootSettings("leagueMine_Stone2_ToPrev_Loot_5", false, new LootRange(new[]
            {
                leagueMineReward2
            }));
            CreateLootSettings("leagueMine_Stone2_DontChange_Loot_3", false, new LootRange(new[]
            {
                leagueMineReward2
            }));
            CreateLootSettings("leagueMine_Stone1_ToPrev_Loot_1", false, new LootRange(new[]
            {
                leagueMineReward3,
                leagueMineReward13
            }));
            CreateLootSettings("leagueMine_Stone1_ToPrev_Loot_5", false, new LootRange(new[]
            {
                leagueMineReward3,
                leagueMineReward13
            }));
            CreateLootSettings("leagueMine_Stone1_DontChange_Loot_3", false, new LootRange(new[]
            {
                leagueMineReward3,
                leagueMineReward13
            }));
            CreateLootSettings("leagueMine_Bronze3_ToPrev_Loot_1", false, new LootRange(new[]
            {
                leagueMineReward4,
                leagueMineReward14,
                leagueMineReward7
            }));
            CreateLootSettings("leagueMine_Bronze3_ToPrev_Loot_5", false, new LootRange(new[]
            {
                leagueMineReward4,
                leagueMineReward14,
                leagueMineReward7
            }));
            CreateLootSettings("leagueMine_Bronze3_DontChange_Loot_3", false, new LootRange(new[]
            {
                leagueMineReward4,
                leagueMineReward14,
                leagueMineReward7
            }));
            CreateLootSettings("leagueMine_Bronze2_ToPrev_Loot_1", false, new LootRange(new[]
            {
                leagueMineReward5,
                leagueMineReward15,
                leagueMineReward8,
                leagueMineReward25
            }));
            CreateLootSettings("leagueMine_Bronze2_ToPrev_Loot_5", false, new LootRange(new[]
            {
                leagueMineReward5,
                leagueMineReward15,
                leagueMineReward8,
                leagueMineReward25
            }));
            CreateLootSettings("leagueMine_Bronze2_DontChange_Loot_3", false, new LootRange(new[]
            {
                leagueMineReward5,
                leagueMineReward15,
                leagueMineReward8,
                leagueMineReward25
            }));
            CreateLootSettings("leagueMine_Bronze1_ToPrev_Loot_1", false, new LootRange(new[]
            {
                leagueMineReward6,
                leagueMineReward16,
                leagueMineReward9,
                leagueMineReward26,
                leagueMineReward18
            }));
            CreateLootSettings("leagueMine_Bronze1_ToPrev_Loot_5", false, new LootRange(new[]
            {
                leagueMineReward6,
                leagueMineReward16,
                leagueMineReward9,
                leagueMineReward26,
                leagueMineReward18
            }));
            CreateLootSettings("leagueMine_Bronze1_DontChange_Loot_3", false, new LootRange(new[]
            {
                leagueMineReward6,
                leagueMineReward16,
                leagueMineReward9,
                leagueMineReward26,
                leagueMineReward18
            }));
            CreateLootSettings("leagueMine_Silver3_ToPrev_Loot_1", false, new LootRange(new[]
            {
                leagueMineReward17,
                leagueMineReward10,
                leagueMineReward27,
                leagueMineReward19,
                leagueMineReward31
            }));
            CreateLootSettings("leagueMine_Silver3_ToPrev_Loot_5", false, new LootRange(new[]
            {
                leagueMineReward17,
                leagueMineReward10,
                leagueMineReward27,
                leagueMineReward19,
                leagueMineReward31
            }));
            CreateLootSettings("leagueMine_Silver3_DontChange_Loot_3", false, new LootRange(new[]
            {
                leagueMineReward17,
                leagueMineReward10,
                leagueMineReward27,
                leagueMineReward19,
                leagueMineReward31
            }));
            CreateLootSettings("leagueMine_Silver2_ToPrev_Loot_1", false, new LootRange(new[]
            {
                leagueMineReward11,
                leagueMineReward28,
                leagueMineReward20,
                leagueMineReward32,
                leagueMineReward38
            }));
            CreateLootSettings("leagueMine_Silver2_ToPrev_Loot_5", false, new LootRange(new[]
            {
                leagueMineReward11,
                leagueMineReward28,
                leagueMineReward20,
                leagueMineReward32,
                leagueMineReward38
            }));
            CreateLootSettings("leagueMine_Silver2_DontChange_Loot_3", false, new LootRange(new[]
            {
                leagueMineReward11,
                leagueMineReward28,
                leagueMineReward20,
                leagueMineReward32,
                leagueMineReward38
            }));
            CreateLootSettings("leagueMine_Silver1_ToPrev_Loot_1", false, new LootRange(new[]
            {
                leagueMineReward12,
                leagueMineReward29,
                leagueMineReward21,
                leagueMineReward33,
                leagueMineReward39
            }));
            CreateLootSettings("leagueMine_Silver1_ToPrev_Loot_5", false, new LootRange(new[]
            {
                leagueMineReward12,
                leagueMineReward29,
                leagueMineReward21,
                leagueMineReward33,
                leagueMineReward39
            }));
            CreateLootSettings("leagueMine_Silver1_DontChange_Loot_3", false, new LootRange(new[]
            {
                leagueMineReward12,
                leagueMineReward29,
                leagueMineReward21,
                leagueMineReward33,
                leagueMineReward39
            }));
            CreateLootSettings("leagueMine_Gold3_ToPrev_Loot_1", false, new LootRange(new[]
            {
                leagueMineReward30,
                leagueMineReward22,
                leagueMineReward34,
                leagueMineReward40
            }));
            CreateLootSettings("leagueMine_Gold3_ToPrev_Loot_5", false, new LootRange(new[]
            {
                leagueMineReward30,
                leagueMineReward22,
                leagueMineReward34,
                leagueMineReward40
            }));
            CreateLootSettings("leagueMine_Gold3_DontChange_Loot_3", false, new LootRange(new[]
            {
                leagueMineReward30,
                leagueMineReward22,
                leagueMineReward34,
                leagueMineReward40
            }));
            CreateLootSettings("leagueMine_Gold2_ToPrev_Loot_1", false, new LootRange(new[]
            {
                leagueMineReward23,
                leagueMineReward35,
                leagueMineReward41
            }));
            CreateLootSettings("leagueMine_Gold2_ToPrev_Loot_5", false, new LootRange(new[]
            {
                leagueMineReward23,
                leagueMineReward35,
                leagueMineReward41
            }));
            CreateLootSettings("leagueMine_Gold2_DontChange_Loot_3", false, new LootRange(new[]
            {
                leagueMineReward23,
                leagueMineReward35,
                leagueMineReward41
            }));
            CreateLootSettings("leagueMine_Gold1_ToPrev_Loot_1", false, new LootRange(new[]
            {
                leagueMineReward24,
                leagueMineReward36,
                leagueMineReward42
            }));
            CreateLootSettings("leagueMine_Gold1_ToPrev_Loot_5", false, new LootRange(new[]
            {
                leagueMineReward24,
                leagueMineReward36,
                leagueMineReward42
            }));
            CreateLootSettings("leagueMine_Gold1_DontChange_Loot_3", false, new LootRange(new[]
            {
                leagueMineReward24,
                leagueMineReward36,
                leagueMineReward42
            }));

            CreateLootSettings("leagueMine_Legend3_ToPrev_Loot_1", false, new LootRange(new[]
            {
                leagueMineReward37,
                leagueMineReward43
            }));
            CreateLootSettings("leagueMine_Legend3_ToPrev_Loot_5", false, new LootRange(new[]
            {
                leagueMineReward37,
                leagueMineReward43
            }));
            CreateLootSettings("leagueMine_Legend3_DontChange_Loot_3", false, new LootRange(new[]
            {
                leagueMineReward37,
                leagueMineReward43
            }));
            CreateLootSettings("leagueMine_Legend2_ToPrev_Loot_1", false, new LootRange(new[]
            {
                leagueMineReward44
            }));
            CreateLootSettings("leagueMine_Legend2_ToPrev_Loot_5", false, new LootRange(new[]
            {
                leagueMineReward44
            }));
            CreateLootSettings("leagueMine_Legend2_DontChange_Loot_3", false, new LootRange(new[]
            {
                leagueMineReward44
            }));
            CreateLootSettings("leagueMine_Legend1_ToPrev_Loot_1", false, new LootRange(new[]
            {
                leagueMineReward45
            }));
            CreateLootSettings("leagueMine_Legend1_ToPrev_Loot_5", false, new LootRange(new[]
            {
                leagueMineReward45
            }));
            CreateLootSettings("leagueMine_Legend1_DontChange_Loot_3", false, new LootRange(new[]
            {
                leagueMineReward45
            }));
            CreateLootSettings("leagueMine_Stone3_ToPrev_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward50
            }));
            CreateLootSettings("leagueMine_Stone3_DontChange_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward51
            }));
            CreateLootSettings("leagueMine_Stone3_ToNext_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward50
            }));
            CreateLootSettings("leagueMine_Stone2_ToPrev_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward50
            }));
            CreateLootSettings("leagueMine_Stone2_DontChange_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward51
            }));
            CreateLootSettings("leagueMine_Stone2_ToNext_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward50
            }));
            CreateLootSettings("leagueMine_Stone1_ToPrev_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward50
            }));
            CreateLootSettings("leagueMine_Stone1_DontChange_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward51
            }));
            CreateLootSettings("leagueMine_Stone1_ToNext_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward50
            }));
            CreateLootSettings("leagueMine_Bronze3_ToPrev_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward50
            }));
            CreateLootSettings("leagueMine_Bronze3_DontChange_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward51
            }));
            CreateLootSettings("leagueMine_Bronze3_ToNext_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward51
            }));
            CreateLootSettings("leagueMine_Bronze2_ToPrev_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward50
            }));
            CreateLootSettings("leagueMine_Bronze2_DontChange_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward51
            }));
            CreateLootSettings("leagueMine_Bronze2_ToNext_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward51
            }));
            CreateLootSettings("leagueMine_Bronze1_ToPrev_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward50
            }));
            CreateLootSettings("leagueMine_Bronze1_DontChange_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward51
            }));
            CreateLootSettings("leagueMine_Bronze1_ToNext_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward51
            }));
            CreateLootSettings("leagueMine_Silver3_ToPrev_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward50
            }));
            CreateLootSettings("leagueMine_Silver3_DontChange_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward51
            }));
            CreateLootSettings("leagueMine_Silver3_ToNext_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward52
            }));
            CreateLootSettings("leagueMine_Silver2_ToPrev_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward50
            }));
            CreateLootSettings("leagueMine_Silver2_DontChange_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward51
            }));
            CreateLootSettings("leagueMine_Silver2_ToNext_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward52
            }));
            CreateLootSettings("leagueMine_Silver1_ToPrev_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward50
            }));
            CreateLootSettings("leagueMine_Silver1_DontChange_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward51
            }));
            CreateLootSettings("leagueMine_Silver1_ToNext_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward52
            }));
            CreateLootSettings("leagueMine_Gold3_ToPrev_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward50
            }));
            CreateLootSettings("leagueMine_Gold3_DontChange_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward51
            }));
            CreateLootSettings("leagueMine_Gold3_ToNext_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward53
            }));
            CreateLootSettings("leagueMine_Gold2_ToPrev_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward50
            }));
            CreateLootSettings("leagueMine_Gold2_DontChange_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward51
            }));
            CreateLootSettings("leagueMine_Gold2_ToNext_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward53
            }));
            CreateLootSettings("leagueMine_Gold1_ToPrev_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward50
            }));
            CreateLootSettings("leagueMine_Gold1_DontChange_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward51
            }));
            CreateLootSettings("leagueMine_Gold1_ToNext_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward53
            }));
            CreateLootSettings("leagueMine_Legend3_ToPrev_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward50
            }));
            CreateLootSettings("leagueMine_Legend3_DontChange_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward51
            }));
            CreateLootSettings("leagueMine_Legend3_ToNext_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward54
            }));
            CreateLootSettings("leagueMine_Legend2_ToPrev_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward50
            }));
            CreateLootSettings("leagueMine_Legend2_DontChange_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward51
            }));
            CreateLootSettings("leagueMine_Legend2_ToNext_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward54
            }));
            CreateLootSettings("leagueMine_Legend1_ToPrev_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward50
            }));
            CreateLootSettings("leagueMine_Legend1_DontChange_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward51
            }));
            CreateLootSettings("leagueMine_Legend1_ToNext_Loot_2", false, new LootRange(new[]
            {
                leagueMineReward54
            }));
            CreateLootSettings("leagueMine_Stone3_ToPrev_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward55
            }));
            CreateLootSettings("leagueMine_Stone3_DontChange_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward56
            }));
            CreateLootSettings("leagueMine_Stone3_ToNext_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward57
            }));
            CreateLootSettings("leagueMine_Stone2_ToPrev_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward55
            }));
            CreateLootSettings("leagueMine_Stone2_DontChange_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward56
            }));
            CreateLootSettings("leagueMine_Stone2_ToNext_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward57
            }));
            CreateLootSettings("leagueMine_Stone1_ToPrev_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward55
            }));
            CreateLootSettings("leagueMine_Stone1_DontChange_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward56
            }));
            CreateLootSettings("leagueMine_Stone1_ToNext_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward57
            }));
            CreateLootSettings("leagueMine_Bronze3_ToPrev_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward56
            }));
            CreateLootSettings("leagueMine_Bronze3_DontChange_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward57
            }));
            CreateLootSettings("leagueMine_Bronze3_ToNext_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward58
            }));
            CreateLootSettings("leagueMine_Bronze2_ToPrev_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward56
            }));
            CreateLootSettings("leagueMine_Bronze2_DontChange_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward57
            }));
            CreateLootSettings("leagueMine_Bronze2_ToNext_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward58
            }));
            CreateLootSettings("leagueMine_Bronze1_ToPrev_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward56
            }));
            CreateLootSettings("leagueMine_Bronze1_DontChange_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward57
            }));
            CreateLootSettings("leagueMine_Bronze1_ToNext_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward58
            }));
            CreateLootSettings("leagueMine_Silver3_ToPrev_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward57
            }));
            CreateLootSettings("leagueMine_Silver3_DontChange_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward58
            }));
            CreateLootSettings("leagueMine_Silver3_ToNext_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward59
            }));
            CreateLootSettings("leagueMine_Silver2_ToPrev_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward57
            }));
            CreateLootSettings("leagueMine_Silver2_DontChange_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward58
            }));
            CreateLootSettings("leagueMine_Silver2_ToNext_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward59
            }));
            CreateLootSettings("leagueMine_Silver1_ToPrev_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward57
            }));
            CreateLootSettings("leagueMine_Silver1_DontChange_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward58
            }));
            CreateLootSettings("leagueMine_Silver1_ToNext_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward59
            }));
            CreateLootSettings("leagueMine_Gold3_ToPrev_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward58
            }));
            CreateLootSettings("leagueMine_Gold3_DontChange_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward59
            }));
            CreateLootSettings("leagueMine_Gold3_ToNext_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward60
            }));
            CreateLootSettings("leagueMine_Gold2_ToPrev_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward58
            }));
            CreateLootSettings("leagueMine_Gold2_DontChange_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward59
            }));
            CreateLootSettings("leagueMine_Gold2_ToNext_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward60
            }));
            CreateLootSettings("leagueMine_Gold1_ToPrev_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward58
            }));
            CreateLootSettings("leagueMine_Gold1_DontChange_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward59
            }));
            CreateLootSettings("leagueMine_Gold1_ToNext_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward60
            }));
            CreateLootSettings("leagueMine_Legend3_ToPrev_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward59
            }));
            CreateLootSettings("leagueMine_Legend3_DontChange_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward60
            }));
            CreateLootSettings("leagueMine_Legend3_ToNext_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward61
            }));
            CreateLootSettings("leagueMine_Legend2_ToPrev_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward59
            }));
            CreateLootSettings("leagueMine_Legend2_DontChange_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward60
            }));
            CreateLootSettings("leagueMine_Legend2_ToNext_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward61
            }));
            CreateLootSettings("leagueMine_Legend1_ToPrev_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward59
            }));
            CreateLootSettings("leagueMine_Legend1_DontChange_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward60
            }));
            CreateLootSettings("leagueMine_Legend1_ToNext_Loot_4", false, new LootRange(new[]
            {
                leagueMineReward61
            }));
            CreateLootSettings("leagueMine_Stone3_Battle_Loot_Bad_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining,
            }));
            CreateLootSettings("leagueMine_Stone3_Battle_Loot_Mediocre_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining2,
            }));
            CreateLootSettings("leagueMine_Stone3_Battle_Loot_Good_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining3,
            }));
            CreateLootSettings("leagueMine_Stone2_Battle_Loot_Bad_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining,
            }));
            CreateLootSettings("leagueMine_Stone2_Battle_Loot_Mediocre_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining2,
                bucketLeagueTraining3
            }));
            CreateLootSettings("leagueMine_Stone2_Battle_Loot_Good_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining101
            }));
            CreateLootSettings("leagueMine_Stone1_Battle_Loot_Bad_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining
            }));
            CreateLootSettings("leagueMine_Stone1_Battle_Loot_Mediocre_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining2,
                bucketLeagueTraining3
            }));
            CreateLootSettings("leagueMine_Stone1_Battle_Loot_Good_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining101,
                bucketLeagueTraining102
            }));
            CreateLootSettings("leagueMine_Bronze3_Battle_Loot_Bad_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102
            }));
            CreateLootSettings("leagueMine_Bronze3_Battle_Loot_Mediocre_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining4,
                bucketLeagueTraining5
            }));
            CreateLootSettings("leagueMine_Bronze3_Battle_Loot_Good_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining6,
                bucketLeagueTraining7
            }));
            CreateLootSettings("leagueMine_Bronze2_Battle_Loot_Bad_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102
            }));
            CreateLootSettings("leagueMine_Bronze2_Battle_Loot_Mediocre_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6
            }));
            CreateLootSettings("leagueMine_Bronze2_Battle_Loot_Good_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9
            }));
            CreateLootSettings("leagueMine_Bronze1_Battle_Loot_Bad_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102
            }));
            CreateLootSettings("leagueMine_Bronze1_Battle_Loot_Mediocre_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7
            }));
            CreateLootSettings("leagueMine_Bronze1_Battle_Loot_Good_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104
            }));
            CreateLootSettings("leagueMine_Silver3_Battle_Loot_Bad_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102
            }));
            CreateLootSettings("leagueMine_Silver3_Battle_Loot_Mediocre_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104
            }));
            CreateLootSettings("leagueMine_Silver3_Battle_Loot_Good_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining10,
                bucketLeagueTraining11
            }));
            CreateLootSettings("leagueMine_Silver2_Battle_Loot_Bad_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102
            }));
            CreateLootSettings("leagueMine_Silver2_Battle_Loot_Mediocre_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104
            }));
            CreateLootSettings("leagueMine_Silver2_Battle_Loot_Good_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12
            }));
            CreateLootSettings("leagueMine_Silver1_Battle_Loot_Bad_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102
            }));
            CreateLootSettings("leagueMine_Silver1_Battle_Loot_Mediocre_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104
            }));
            CreateLootSettings("leagueMine_Silver1_Battle_Loot_Good_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining105
            }));
            CreateLootSettings("leagueMine_Gold3_Battle_Loot_Bad_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104
            }));
            CreateLootSettings("leagueMine_Gold3_Battle_Loot_Mediocre_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining105
            }));
            CreateLootSettings("leagueMine_Gold3_Battle_Loot_Good_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining14,
                bucketLeagueTraining17
            }));
            CreateLootSettings("leagueMine_Gold2_Battle_Loot_Bad_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104
            }));
            CreateLootSettings("leagueMine_Gold2_Battle_Loot_Mediocre_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining105
            }));
            CreateLootSettings("leagueMine_Gold2_Battle_Loot_Good_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining14,
                bucketLeagueTraining17,
                bucketLeagueTraining23,
                bucketLeagueTraining20
            }));
            CreateLootSettings("leagueMine_Gold1_Battle_Loot_Bad_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104
            }));
            CreateLootSettings("leagueMine_Gold1_Battle_Loot_Mediocre_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining105
            }));
            CreateLootSettings("leagueMine_Gold1_Battle_Loot_Good_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining14,
                bucketLeagueTraining17,
                bucketLeagueTraining23,
                bucketLeagueTraining20,
                bucketLeagueTraining26,
                bucketLeagueTraining106
            }));
            CreateLootSettings("leagueMine_Legend3_Battle_Loot_Bad_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104
            }));
            CreateLootSettings("leagueMine_Legend3_Battle_Loot_Mediocre_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining105
            }));
            CreateLootSettings("leagueMine_Legend3_Battle_Loot_Good_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining14,
                bucketLeagueTraining17,
                bucketLeagueTraining23,
                bucketLeagueTraining20,
                bucketLeagueTraining26,
                bucketLeagueTraining106,
                bucketLeagueTraining109,
                bucketLeagueTraining29
            }));
            CreateLootSettings("leagueMine_Legend2_Battle_Loot_Bad_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104
            }));
            CreateLootSettings("leagueMine_Legend2_Battle_Loot_Mediocre_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining105
            }));
            CreateLootSettings("leagueMine_Legend2_Battle_Loot_Good_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining14,
                bucketLeagueTraining17,
                bucketLeagueTraining23,
                bucketLeagueTraining20,
                bucketLeagueTraining26,
                bucketLeagueTraining106,
                bucketLeagueTraining109,
                bucketLeagueTraining29,
                bucketLeagueTraining32,
                bucketLeagueTraining35
            }));
            CreateLootSettings("leagueMine_Legend1_Battle_Loot_Bad_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining,
                bucketLeagueTraining2,
                bucketLeagueTraining3,
                bucketLeagueTraining101,
                bucketLeagueTraining102,
                bucketLeagueTraining4,
                bucketLeagueTraining5,
                bucketLeagueTraining6,
                bucketLeagueTraining7,
                bucketLeagueTraining8,
                bucketLeagueTraining9,
                bucketLeagueTraining103,
                bucketLeagueTraining104
            }));
            CreateLootSettings("leagueMine_Legend1_Battle_Loot_Mediocre_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining10,
                bucketLeagueTraining11,
                bucketLeagueTraining12,
                bucketLeagueTraining13,
                bucketLeagueTraining105
            }));
            CreateLootSettings("leagueMine_Legend1_Battle_Loot_Good_Shard", false, new LootRange(new[]
            {
                bucketLeagueTraining14,
                bucketLeagueTraining17,
                bucketLeagueTraining23,
                bucketLeagueTraining20,
                bucketLeagueTraining26,
                bucketLeagueTraining106,
                bucketLeagueTraining109,
                bucketLeagueTraining29,
                bucketLeagueTraining32,
                bucketLeagueTraining35,
                bucketLeagueTraining38,
                bucketLeagueTraining41
            }));
            CreateLootSettings("leagueMine_Stone3_Battle_Loot_Fuse", false, new LootRange(new[]
            {
                leagueMineReward46
            }));
            CreateLootSettings("leagueMine_Stone2_Battle_Loot_Fuse", false, new LootRange(new[]
            {
                leagueMineReward46
            }));
            CreateLootSettings("leagueMine_Stone1_Battle_Loot_Fuse", false, new LootRange(new[]
            {
                leagueMineReward46
            }));
            CreateLootSettings("leagueMine_Bronze3_Battle_Loot_Fuse", false, new LootRange(new[]
            {
                leagueMineReward47
            }));
            CreateLootSettings("leagueMine_Bronze2_Battle_Loot_Fuse", false, new LootRange(new[]
            {
                leagueMineReward47
            }));
            CreateLootSettings("leagueMine_Bronze1_Battle_Loot_Fuse", false, new LootRange(new[]
            {
                leagueMineReward47
            }));
            CreateLootSettings("leagueMine_Silver3_Battle_Loot_Fuse", false, new LootRange(new[]
            {
                leagueMineReward47
            }));
            CreateLootSettings("leagueMine_Silver2_Battle_Loot_Fuse", false, new LootRange(new[]
            {
                leagueMineReward47
            }));
            CreateLootSettings("leagueMine_Silver1_Battle_Loot_Fuse", false, new LootRange(new[]
            {
                leagueMineReward47
            }));
            CreateLootSettings("leagueMine_Gold3_Battle_Loot_Fuse", false, new LootRange(new[]
            {
                leagueMineReward48
            }));
            CreateLootSettings("leagueMine_Gold2_Battle_Loot_Fuse", false, new LootRange(new[]
            {
                leagueMineReward48
            }));
            CreateLootSettings("leagueMine_Gold1_Battle_Loot_Fuse", false, new LootRange(new[]
            {
                leagueMineReward48
            }));
            CreateLootSettings("leagueMine_Legend3_Battle_Loot_Fuse", false, new LootRange(new[]
            {
                leagueMineReward48
            }));
            CreateLootSettings("leagueMine_Legend2_Battle_Loot_Fuse", false, new LootRange(new[]
            {
                leagueMineReward49
            }));
            CreateLootSettings("leagueMine_Legend1_Battle_Loot_Fuse", false, new LootRange(new[]
            {
                leagueMineReward49
            }));

            TestLeagueLootSettings();
        }
    }
}
