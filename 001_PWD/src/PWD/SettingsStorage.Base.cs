/*
 * Static registry of game settings. Initialize builds the tables once, in a fixed order, and the
 * lookups then read them. Several builders here derive one table from another. Tower, spell,
 * anomaly and rune entity settings are generated from the card table, story entities copy a fog
 * entity already in the entity table, and common tower loot tables are made for every id named by
 * the random shop and by ConstantData. Lookups return null on a missing or null key. Entity and
 * map level lookups log an error first; card, predefined loot and achievement lookups stay silent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELVANEX;
using UnityEngine;

namespace PWD
{
    public static partial class SettingsStorage
    {
        public const int DEFAULT_TOWER_BASE_MAX_USE_COUNT = 10;
        public const float DEFAULT_REPIAR_MAXHP_COEF = 0.1f;

        private static readonly float raidDefaultDiff = 0f;

        // The generators these levels fall back on are not in the data: each picks one topology that the level table gives the map's levels of its kind.
        private static readonly GeneratorSettings map01_raid_default = PlainGenerator("raid_52_nobuild");
        private static readonly GeneratorSettings map04_raid_default = PlainGenerator("raid_42_nobuild_1");
        private static readonly GeneratorSettings map09_raid_default = PlainGenerator("raid_323_tutor");
        private static readonly GeneratorSettings map14_raid_default = PlainGenerator("raid_32_tutor");
        private static readonly GeneratorSettings map01_rPvE_Default = PlainGenerator("hunt_42_tutor");
        private static readonly GeneratorSettings map04_rPvE_Default = PlainGenerator("hunt_14_nobuild");
        private static readonly GeneratorSettings map05_rPvE_Default = PlainGenerator("hunt_34_tutor");
        private static readonly GeneratorSettings map09_rPvE_Default = PlainGenerator("hunt_34_tutor");
        private static readonly GeneratorSettings map14_rPvE_Default = PlainGenerator("hunt_12_tutor");
        private static readonly GeneratorSettings map04_ePvE_Default = PlainGenerator("endless_451_tutor");
        private static readonly GeneratorSettings map14_ePvE_Default = PlainGenerator("endless_132_tutor");

        /// <summary>
        /// Builds a generator whose pool holds only the given topology, with default spawn
        /// generator settings. Each call makes new objects, so the fields above share no instances.
        /// </summary>
        private static GeneratorSettings PlainGenerator(string topology)
        {
            return new GeneratorSettings { SettingsPool = new[] { new TopologySetting(topology, 100) }, SpawnGeneratorSettings = new SpawnGeneratorSettings() };
        }

        /// <summary>
        /// Guards Initialize so the tables are built at most once per run.
        /// </summary>
        private static bool _isInitialized;

        private static Dictionary<string, CardType> _cardTypes;
        private static Dictionary<string, EntitySettings> _entitySettings;
        private static Dictionary<string, EntityViewFxs> _entityViewResources;
        private static EntityViewFxs _defaultEntityViewFxs;
        private static Dictionary<string, MapLevelSettings> _mapLevelSettings;
        private static Dictionary<string, MapLevelSettings> _eventPointTemplates;
        /// <summary>
        /// Keyed by loot id. CreateCommonTowerLoot adds an entry only for ids not yet present, so
        /// whichever definition arrives first stays.
        /// </summary>
        private static Dictionary<string, LootSettings> _lootSettings;
        private static Dictionary<string, EvolveRecipe[]> _evolveRecipes;
        private static Dictionary<string, PveLootSetting> _predefinedLoot;
        private static Dictionary<string, DefaultAchievement> _achievementsInfo;

        private static HashSet<string> _premiumShopLoot;
        private static HashSet<string> _randomLoot;
        private static HashSet<string> _offerLootSettings;
        /// <summary>
        /// Product ids treated as premium. It starts with "premium_pack" in Initialize and later
        /// gains the ids of real-money context offers.
        /// </summary>
        private static HashSet<string> _premiumItems;

        private static List<ShopItemSetting> _shopSettings;
        private static Dictionary<string, OfferItemSetting> _offerShopSettings;
        private static Dictionary<string, ShopItemSetting> _saleShopSettings;
        private static Dictionary<string, SupersonicItemSettings> _supersonicShopSettings;
        private static Dictionary<string, EventShopItemSetting> _eventShopSettings;
        /// <summary>
        /// For each spender group, an array of tuples pairing an int with slot settings.
        /// InitializeRandomShopLoot reads every slot of every row.
        /// </summary>
        private static Dictionary<SharedTypes.SpenderGroup, Tuple<int, RandomShopSlotSettings[]>[]> _randomShopLoots;

        private static Dictionary<string, TutorialHelperSettings> _tutorialHelpers;
        private static Dictionary<string, TaskSettings> _questDictionary;
        private static Dictionary<string, TaskSettings> _achieveDictionary;
        private static Dictionary<string, TaskSettings> _jobDictionary;
        private static Dictionary<int, PvPRewardSettings> _pvpRewardDictionary;
        private static Dictionary<int, PvPRewardSettings> _pvpRewardWeekendDictionary;
        private static Dictionary<League, PvPRewardSettings> _leaguePvpRewardDictionary;

        /// <summary>
        /// The reference is readonly, but the set's contents can still be changed by any caller.
        /// </summary>
        public static readonly HashSet<QuestCondition> AchieveConditions = new HashSet<QuestCondition>();
        public static readonly Dictionary<string, string[]> TestDict = new Dictionary<string, string[]>();

        public static void Initialize()
        {
            // The flag is set before any table is built, so a repeat call returns at once and does
            // not rebuild, even after an exception partway through.
            if (_isInitialized)
                return;
            _isInitialized = true;

            // These tables are created fresh before any builder adds to them.
            _mapLevelSettings = new Dictionary<string, MapLevelSettings>();
            _lootSettings = new Dictionary<string, LootSettings>();
            _predefinedLoot = new Dictionary<string, PveLootSetting>();
            _achievementsInfo = new Dictionary<string, DefaultAchievement>();
            _premiumShopLoot = new HashSet<string>();
            _randomLoot = new HashSet<string>();
            _offerLootSettings = new HashSet<string>();
            _premiumItems = new HashSet<string> { "premium_pack" };
            _shopSettings = new List<ShopItemSetting>();
            _questDictionary = new Dictionary<string, TaskSettings>();
            _jobDictionary = new Dictionary<string, TaskSettings>();

            // Card types come first, because the entity builders in this file enumerate _cardTypes
            // to generate their entity settings.
            InitializeCardTypes();
            InitializeEntitySettings();
            InitializeEntityViewResources();
            InitializeEvolveRecipes();

            InitializeLootOffersSettings();
            CreateLeagueLoot();
            CreateEventBoosterLoot();

            InitializeRaidPVESettings();
            InitializeTutorialPVESettings();
            InitializeEndlessPVESettings();
            InitializeStoryPVESettings();
            InitializeEvents();

            InitializeShopItems();
            // InitializeRandomShopLoot enumerates _randomShopLoots, so that table must be filled
            // before it runs.
            InitializeRandomShopItems();
            InitializeRandomShopLoot();
            // Ids already defined, such as those shared with the random shop, are skipped by
            // CreateCommonTowerLoot.
            InitializeProgressionLoot();
            InitializeOfferShopSettings();
            InitializeSupersonicShopSettings();
            InitializeSaleShopSettings();
            InitializeEventShopSettings();
            InitializeContextOfferSettings();
            // Runs after the context offers exist. It adds the product id of each offer whose
            // product is ForReal, and UnionWith ignores ids already present.
            _premiumItems.UnionWith(ContextOfferSettings.Values.Where(o => o.Product.ForReal).Select(o => o.Product.ProductId));

            InitializePvpRewards();
            InitializeAchieves();
            InitializeQuestsAndJobs();
            InitializeAchievementsInfo();
            InitializeTutorialSettings();

            // The validations run last, once every table is built.
            ValidationCardUniqueNumber();
            ValidationCardHasEntity();
            ValidationEntityHasCard();
        }

        public static Dictionary<string, CardType> CardTypes { get { return _cardTypes; } }

        public static Dictionary<string, LootSettings> LootSettings { get { return _lootSettings; } }

        /// <summary>
        /// Returns null for a null or unknown id without logging, unlike the entity and level
        /// lookups.
        /// </summary>
        public static CardType GetCardType(string id)
        {
            CardType cardType;
            if (id == null || !_cardTypes.TryGetValue(id, out cardType))
                return null;
            return cardType;
        }

        /// <summary>
        /// Filtering is lazy and walks the live dictionary, so changing _cardTypes during
        /// enumeration throws InvalidOperationException.
        /// </summary>
        public static IEnumerable<CardType> GetCardTypes(Func<CardType, bool> filter)
        {
            return _cardTypes.Values.Where(filter);
        }

        public static EntitySettings GetEntitySettings(string key)
        {
            EntitySettings settings;
            if (key == null || !_entitySettings.TryGetValue(key, out settings))
            {
                Log.Error(LogChannels.ENTITY, "Failed to get entity settings for key: " + key);
                return null;
            }
            return settings;
        }

        /// <summary>
        /// A null card type gives null without logging. A card with a null or unknown EntityId is
        /// logged by GetEntitySettings.
        /// </summary>
        public static EntitySettings GetEntitySettingsByCardType(CardType cardType)
        {
            return cardType == null ? null : GetEntitySettings(cardType.EntityId);
        }

        /// <summary>
        /// An unknown card id logs here. A card whose entity is missing logs a second error in
        /// GetEntitySettings.
        /// </summary>
        public static EntitySettings GetEntitySettingsByCardTypeId(string cardTypeId)
        {
            var cardType = GetCardType(cardTypeId);
            if (cardType == null)
            {
                Log.Error(LogChannels.ENTITY, "Failed to get card type for id: " + cardTypeId);
                return null;
            }
            return GetEntitySettingsByCardType(cardType);
        }

        /// <summary>
        /// Null when the card, its entity settings or their component list is missing. Otherwise it
        /// returns the first upgrade component found, or null if there is none.
        /// </summary>
        public static UpgradeComponentSettings GetUpgradeComponentSettingsByCardTypeId(string cardTypeId)
        {
            var entitySettings = GetEntitySettingsByCardTypeId(cardTypeId);
            if (entitySettings == null || entitySettings.Components == null)
                return null;
            return entitySettings.Components.OfType<UpgradeComponentSettings>().FirstOrDefault();
        }

        public static MapLevelSettings GetMapLevelSettings(string levelName)
        {
            MapLevelSettings settings;
            if (levelName == null || !_mapLevelSettings.TryGetValue(levelName, out settings))
            {
                Log.Error(LogChannels.Systems, "Failed to get map level settings for level: " + levelName);
                return null;
            }
            return settings;
        }

        public static PveLootSetting GetPredefinedLootForMapPoint(string pointName)
        {
            PveLootSetting setting;
            if (pointName == null || !_predefinedLoot.TryGetValue(pointName, out setting))
                return null;
            return setting;
        }

        /// <summary>
        /// Challenge 0 uses the base index, and challenge n uses ChallengePredefinedLootIndexs[n -
        /// 1]. With three entries, challenge 3 reads entry 2 and challenge 4 gives -1, as does an
        /// unknown point.
        /// </summary>
        public static int GetPredefinedLootIndexForMapPoint(string pointName, int challengeNumber)
        {
            var setting = GetPredefinedLootForMapPoint(pointName);
            if (setting == null)
                return -1;
            if (challengeNumber == 0)
                return setting.PredefinedLootIndex;
            if (setting.ChallengePredefinedLootIndexs == null || challengeNumber > setting.ChallengePredefinedLootIndexs.Length)
                return -1;
            return setting.ChallengePredefinedLootIndexs[challengeNumber - 1];
        }

        /// <summary>
        /// Used runes qualify for a slot when that slot's minimum level is from 1 up to
        /// playerLevel. At level 5, a minimum of 3 qualifies, 6 does not, and 0 never does. The
        /// result is null if either slot has no candidate. One rune can qualify for both slots and
        /// be drawn twice. random must not be null.
        /// </summary>
        public static RuneCardType[] GenerateEpveRunes(string pointName, int playerLevel, System.Random random)
        {
            var runes = _cardTypes.Values.OfType<RuneCardType>().Where(r => !r.NotUsed).ToArray();
            var slot1 = runes.Where(r => r.MinLevelForEpveSlot1 > 0 && r.MinLevelForEpveSlot1 <= playerLevel).ToArray();
            var slot2 = runes.Where(r => r.MinLevelForEpveSlot2 > 0 && r.MinLevelForEpveSlot2 <= playerLevel).ToArray();
            if (slot1.Length == 0 || slot2.Length == 0)
                return null;
            return new[] { slot1[random.Next(slot1.Length)], slot2[random.Next(slot2.Length)] };
        }

        private static void AddAchievementInfo(string gameAchieveId, string gameCenterId, string steamId, string googlePlayId, string fbPictureName)
        {
            string platformId;
            // iPhone builds store the Game Center id and Android builds the Google Play id. Any
            // other platform, the editor included, stores the Steam id.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                platformId = gameCenterId;
            else if (Application.platform == RuntimePlatform.Android)
                platformId = googlePlayId;
            else
                platformId = steamId;

            // A second call with the same game id replaces the first entry.
            _achievementsInfo[gameAchieveId] = new DefaultAchievement { id = platformId, fbPictureName = fbPictureName };
        }

        public static string GetPlatformAchievementId(string gameAchieveId)
        {
            DefaultAchievement achievement;
            // Unknown ids give null; a null id makes TryGetValue throw ArgumentNullException.
            return _achievementsInfo.TryGetValue(gameAchieveId, out achievement) ? achievement.id : null;
        }

        public static string GetFbPictureName(string gameAchieveId)
        {
            DefaultAchievement achievement;
            return _achievementsInfo.TryGetValue(gameAchieveId, out achievement) ? achievement.fbPictureName : null;
        }

        // The tower and spell data are not in the tree: each card gets one plain tower that shoots creeps, or one plain spell that hits the creeps around it.
        // The tower buys what the level generator balances the creeps against (66 damage a second for 30 prime, MapLevelGenerator.GenerateSpawnWaves),
        // each of four upgrades adds half of it for half the price (so the prime the kills bring buys damage too), and its range keeps a passing creep
        // in reach for a few shots from a node beside the path.
        private static void InitializeTowerEntitySettings()
        {
            // Dictionary.Add throws ArgumentException if two tower cards share an EntityId, or if
            // the id is already in the table.
            foreach (var cardType in _cardTypes.Values.OfType<TowerCardType>())
            {
                _entitySettings.Add(cardType.EntityId, new EntitySettings
                {
                    PrefabName = cardType.EntityId,
                    Flags = EntityFlags.Tower | EntityFlags.GroundOccupier | EntityFlags.HasCard,
                    Modifiers = new[] {
                        new ModifierSettings { ModType = ModifierTypes.UsePrice, Value = 30f },
                        new ModifierSettings { ModType = ModifierTypes.MaxUpgradeLevel, Value = 4f },
                        new ModifierSettings { ModType = ModifierTypes.Range, Value = 300f },
                        new ModifierSettings { ModType = ModifierTypes.FireRate, Value = 1f },
                        new ModifierSettings { ModType = ModifierTypes.Damage, Value = 66f }
                    },
                    Components = new EntityComponentSettings[] {
                        new StateSwitcherSettings {
                            SpawnDuration = 0f,
                            AliveDuration = -1,
                            DeadDuration = 0f,
                            DespawnDuration = 0,
                        },
                        new OccupierComponentSettings(),
                        new UpgradeComponentSettings {
                            Modifiers = new[] { new ModifierSettings { ModType = ModifierTypes.DamagePercentBonus, Value = 50f, Group = ModifierGroups.UpgradeSum } }
                        },
                        new ShooterSettings {
                            ShooterName = cardType.EntityId,
                            TargetsCount = 1,
                            FilterSettings = new EntityFilterSettings { ContainsFlags = EntityFlags.Creep, States = new[] { EntityStates.Alive } }
                        },
                        new OnTargetHitDamagerSettings { Damage = new Damage { ModType = ModifierTypes.Damage, Value = 1f } }
                    }
                });
            }
        }

        private static void InitializeMagicEntitySettings()
        {
            // Unlike towers, spells get a use cooldown instead of a price, and have no upgrade or
            // occupier component.
            foreach (var cardType in _cardTypes.Values.OfType<MagicCardType>())
            {
                _entitySettings.Add(cardType.EntityId, new EntitySettings
                {
                    PrefabName = cardType.EntityId,
                    Flags = EntityFlags.Magic | EntityFlags.HasCard,
                    Modifiers = new[] {
                        new ModifierSettings { ModType = ModifierTypes.UseCooldown, Value = 20f },
                        new ModifierSettings { ModType = ModifierTypes.Range, Value = 150f },
                        new ModifierSettings { ModType = ModifierTypes.FireRate, Value = 1f },
                        new ModifierSettings { ModType = ModifierTypes.Damage, Value = 200f }
                    },
                    Components = new EntityComponentSettings[] {
                        new StateSwitcherSettings {
                            SpawnDuration = 0f,
                            AliveDuration = 0.5f,
                            DeadDuration = 0f,
                            DespawnDuration = 0,
                        },
                        new ShooterSettings {
                            ShooterName = cardType.EntityId,
                            TargetsCount = -1,
                            FilterSettings = new EntityFilterSettings { ContainsFlags = EntityFlags.Creep, States = new[] { EntityStates.Alive } }
                        },
                        new OnTargetHitDamagerSettings { Damage = new Damage { ModType = ModifierTypes.Damage, Value = 1f } }
                    }
                });
            }
        }

        // The anomaly data is not in the tree: each anomaly gives the tower built on its tile a small bonus of the kind its infocard shows
        // (speed_anomaly fire rate, stone_anomaly HP, refund_anomaly a sell coefficient over the default 0.25, heal_anomaly a tenth of the HP a second).
        private static readonly Dictionary<string, ModifierTypes> AnomalyBonuses = new Dictionary<string, ModifierTypes> {
            { "speed", ModifierTypes.FireRatePercentBonus }, { "damage", ModifierTypes.DamagePercentBonus }, { "range", ModifierTypes.RangePercentBonus },
            { "time", ModifierTypes.DurationPercentBonus }, { "effectiveness", ModifierTypes.Effectiveness }, { "stone", ModifierTypes.MaxHPPercentBonus },
            { "refund", ModifierTypes.SellCoef }, { "heal", ModifierTypes.None }
        };

        private static void InitializeAnomalyEntitySettings()
        {
            // Distinct lets several anomaly cards share one entity without a duplicate Add.
            foreach (var entityId in _cardTypes.Values.OfType<AnomalyCardType>().Select(a => a.EntityId).Distinct())
            {
                // The text before the first underscore selects the bonus: "speed_anomaly" gives
                // "speed" and FireRatePercentBonus. An id with no underscore is used whole, and a
                // prefix missing from the table throws KeyNotFoundException.
                var modType = AnomalyBonuses[entityId.Split('_')[0]];
                var ability = new AbilitySettings { AbilityType = AbilityTypes.Buff, Duration = new ModifierGetter() };
                // None marks the heal anomaly, which becomes a heal over time drawn from the
                // target's MaxHP instead of a modifier.
                if (modType == ModifierTypes.None)
                {
                    ability.AbilityType |= AbilityTypes.Dot;
                    ability.Heal = new Heal { FromTarget = true, ModType = ModifierTypes.MaxHP, Value = 0.1f };
                }
                else
                {
                    // SellCoef gets 0.35 and every other bonus gets 10, all in the AbilitySum
                    // group.
                    ability.Modifiers = new[] { new ModifierSettings { ModType = modType, Value = modType == ModifierTypes.SellCoef ? 0.35f : 10f, Group = ModifierGroups.AbilitySum } };
                }
                _entitySettings.Add(entityId, new EntitySettings
                {
                    PrefabName = entityId,
                    Flags = EntityFlags.Anomaly | EntityFlags.HasCard,
                    Components = new EntityComponentSettings[] {
                        new StateSwitcherSettings {
                            SpawnDuration = 0f,
                            AliveDuration = -1,
                            DeadDuration = 0f,
                            DespawnDuration = 0,
                        },
                        new AnomalyComponentSettings {
                            FilterSettings = new EntityFilterSettings { ContainsFlags = EntityFlags.Tower, States = new[] { EntityStates.Alive } },
                            AbilitySettings = ability
                        }
                    }
                });
            }
        }

        // Two entities the story levels place are in no builder: sPVE_9's fog_magic, a cloud of the fog its global_fog_some_clouds_magic
        // manages, and sPVE_10's boss swamp_boss_creep, a plain ground boss.
        private static void InitializeStoryEntitySettings()
        {
            // Requires global_fog_some_clouds_magic to be in _entitySettings already with a
            // GlobalFogComponentSettings. Otherwise the indexer throws KeyNotFoundException or
            // First throws InvalidOperationException.
            var cloud = _entitySettings["global_fog_some_clouds_magic"].Components.OfType<GlobalFogComponentSettings>().First().FogEntitySettings;
            // fog_magic reuses the cloud's Flags value and its Modifiers and Components arrays by
            // reference, so changing an element of one changes the other. Only FuseSettings is
            // new.
            _entitySettings.Add("fog_magic", new EntitySettings { PrefabName = "fog_magic", Flags = cloud.Flags, FuseSettings = new FuseSettings(), Modifiers = cloud.Modifiers, Components = cloud.Components });
            _entitySettings.Add("swamp_boss_creep", new EntitySettings
            {
                PrefabName = "swamp_boss_creep",
                Flags = EntityFlags.Creep | EntityFlags.Ground | EntityFlags.Boss | EntityFlags.LevelAuraTarget,
                Groups = EntityGroups.Ground | EntityGroups.Boss,
                FuseSettings = new FuseSettings { FuseMaxHpKind = FuseMaxHpKind.Standard },
                Modifiers = new[] {
                    new ModifierSettings { ModType = ModifierTypes.MaxHP, Value = 2290 },
                    new ModifierSettings { ModType = ModifierTypes.MoveSpeed, Value = 105 },
                    new ModifierSettings { ModType = ModifierTypes.MaxPlayerDamage, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.PrimeReward, Value = 10 },
                    new ModifierSettings { ModType = ModifierTypes.NotResurrected, Value = 1 }
                },
                Components = new EntityComponentSettings[] {
                    new StateSwitcherSettings { CinematicDuration = 5, SpawnDuration = 0, AliveDuration = -1, DeadDuration = 10, DespawnDuration = 0 },
                    new HealthComponentSettings { StartHPCoef = 1 },
                    new OnDeadComponentSettings { Reward = true },
                    new MoveComponentSettings { MoveType = MoveTypes.Go }
                },
                GenerationSettings = new EntityGenerationSettings { Group = EntityGenerationGroups.BossMajor, DpsPrime = 180, MinCountInWave = 1, MaxCountInWave = 1 }
            });
        }

        // The rune data is not in the tree: each rune entity gives a small bonus of the kind its name says (damage_hp_tower_rune: damage and HP, airoccupier_tower_rune: the air occupier flag).
        private static readonly Dictionary<string, ModifierTypes> RuneBonuses = new Dictionary<string, ModifierTypes> {
            { "damage", ModifierTypes.DamagePercentBonus }, { "hp", ModifierTypes.MaxHPPercentBonus }, { "range", ModifierTypes.RangePercentBonus },
            { "firerate", ModifierTypes.FireRatePercentBonus }, { "duration", ModifierTypes.DurationPercentBonus }, { "livetime", ModifierTypes.LiveTimeBonusPercent },
            { "accuracy", ModifierTypes.ToHitChanceBonus }, { "chance", ModifierTypes.ToHitChanceBonus }, { "effectiveness", ModifierTypes.Effectiveness },
            { "usecooldown", ModifierTypes.UseCooldownDecreasePercent }, { "taunt", ModifierTypes.AttackPriority }, { "universal", ModifierTypes.None },
            { "upgrade", ModifierTypes.MaxUpgradeLevel }
        };

        private static void InitializeRuneSettings()
        {
            // Distinct keeps rune cards that share an entity from adding it twice.
            foreach (var entityId in _cardTypes.Values.OfType<RuneCardType>().Select(r => r.EntityId).Distinct())
            {
                var flags = EntityFlags.None;
                var modifiers = new List<ModifierSettings>();
                // Each underscore-separated word is checked on its own. In "damage_hp_tower_rune",
                // damage adds DamagePercentBonus 10 and hp adds MaxHPPercentBonus 10, while tower
                // and rune match nothing and are ignored.
                foreach (var word in entityId.Split('_'))
                {
                    ModifierTypes modType;
                    // Occupier words set flags and add no modifier, so "airoccupier_tower_rune"
                    // ends up with the AirOccupier flag and no modifiers.
                    if (word == "airoccupier")
                        flags |= EntityFlags.AirOccupier;
                    else if (word == "undergroundoccupier")
                        flags |= EntityFlags.UndergroundOccupier;
                    else if (RuneBonuses.TryGetValue(word, out modType))
                        modifiers.Add(new ModifierSettings { ModType = modType, Value = modType == ModifierTypes.MaxUpgradeLevel ? 1f : 10f, Group = ModifierGroups.RuneSum });
                }
                // Rune entities carry only prefab, flags and modifiers; they have no components.
                _entitySettings.Add(entityId, new EntitySettings { PrefabName = entityId, Flags = flags, Modifiers = modifiers.ToArray() });
            }
        }

        private static void InitializeCreepsResources()
        {
        }

        // The random shop's loot tables are not in the data: each table the slot table names gives one common tower card.
        private static void InitializeRandomShopLoot()
        {
            // Flattens every spender group's rows, then each row's slot array, and takes each
            // slot's loot id. Ids repeated across slots are made once.
            foreach (var slot in _randomShopLoots.Values.SelectMany(rows => rows).SelectMany(row => row.Item2))
            {
                CreateCommonTowerLoot(slot.Loot);
            }
        }

        // Nor are the map chest, level-up and rPvE loot tables that ConstantData names: each gives one common tower card too.
        private static void InitializeProgressionLoot()
        {
            // Each difficulty's rPvE loot ids, flattened twice into one sequence of ids.
            var rpveLoot = new[] { DifficultyMode.Easy, DifficultyMode.Normal, DifficultyMode.Hard }.SelectMany(ConstantData.RpveLootByQuality).SelectMany(ids => ids);
            // Only level-up bonuses of the RandomLoot kind contribute their RandomLootName.
            var levelUpLoot = ConstantData.LevelUpBonuses.Where(b => b.Bonus == GameBonus.RandomLoot).Select(b => b.RandomLootName);
            // Map chest ids are taken from the second tuple item. The order of the three sources
            // matters only for which one defines a shared id first, and every definition here is
            // the same.
            foreach (var id in ConstantData.BonusLootByLevel.Select(b => b.Item2).Concat(levelUpLoot).Concat(rpveLoot))
            {
                CreateCommonTowerLoot(id);
            }
        }

        // The quest and job rows are not in the data: a new player's quests (open a chest, win a battle) and the jobs of the start deck's tower and spell.
        private static void InitializeQuestsAndJobs()
        {
            AddQuest(new TaskSettings("quest_open_chest", 0, 1, 50, QuestCondition.OpenChest));
            AddQuest(new TaskSettings("quest_win_level", 0, 1, 50, QuestCondition.WinLevel));
            AddJob("shoot_tower", 0, 0, JobCondition.KillCreepsByTower, 10);
            AddJob("fireball_magic", 0, 0, JobCondition.KillCreepsByMagic, 10);
        }

        /// <summary>
        /// Makes a loot table with one bucket named after the id with "_tower" appended, so
        /// "loot_a" gets "loot_a_tower". The bucket draws a random tower card of rarity 1, has
        /// weight 1, and may include locked content. Ids already present are left as they are.
        /// </summary>
        private static void CreateCommonTowerLoot(string id)
        {
            if (!_lootSettings.ContainsKey(id))
            {
                CreateLootSettings(id, true, new LootRange(new LootBucket(id + "_tower")
                {
                    Content = new BucketContentSettings { Type = LootContentType.RandomCard, CardType = LootCardType.Tower, Rarity = 1 },
                    BaseWeight = 1,
                    CanReceiveLockedContent = true,
                }));
            }
        }
    }
}
