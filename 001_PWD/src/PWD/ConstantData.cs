using System;
using System.Collections.Generic;
using System.Linq;

namespace PWD {
    public static partial class ConstantData {
        public const int StartupSessionEntryCurrency = 60;

        public static BattleConfig BattleConfig = new BattleConfig();
        public static SharedTypes.OfferConfig OfferConfig;
        public static RandomShopConfig RandomShopConfig;
        public static VideoRewardConfig VideoRewardConfig;
        public static PvpConfig PvpConfig;

        public const int OfferGroupStartWeight = 100;
        public const int OfferGroupFollowersAddWeight = 200;

        public const int SyncSpendingAmountCooldownMinutes = 24 * 60;

        public const int UnlockHardModeLevel = 0;
        public const int UnlockEvolveLevel = 13;
        public const int UnlockNewEssenceForJobLevel = 19;
        public const int UnlockMailLevel = 5;
        public const int UnlockLeaguesLevel = 9;
        public const int UnlockQuestsLevel = 4;
        public const int UnlockShopLevel = 5;
        public const int UnlockShipLevel = 15;
        public const int UnlockRunesLevel = 8;
        public const int UnlockRedLevel = 70;

        public const int SessionLootSlots = 4;
        public const int MIN_HOUR_FOR_PUSH = 7;

        public const int CARD_COUNT_IN_BOOSTER = 5;
        public const int RANDOM_SHOP_SLOTS = 6;

        public const int MinBaseRarityForShardsForVideo = 2;

        public const string OBMENO_OPERATOR_CODE = "25001";
        public static string[] OBMENO_OPERATOR_NAMES = new string[0];

        public const string RESET_PROFILE_PASS = "DELETE";
        public const int PURCHASE_BONUS_MULTIPLIER = 2;


        public const int DAYS_TO_MINUTES = 24 * 60;
        public const int ResetProfileCooldownMinutes = DAYS_TO_MINUTES;

    #region Mines
        public const int MaxAvailableMines = 2;
        public const int MineAutoDisplayCooldownMinutes = 60;
        public const int MineDisplayedHistoryIntervalMinutes = 3 * DAYS_TO_MINUTES; //3d
        public const int MineWorkedHistoryIntervalMinutes = 7 * DAYS_TO_MINUTES; //7d
        public const int MineHideMinTimeMinutes = 2 * DAYS_TO_MINUTES; //2d
        public const int MineHideMaxTimeMinutes = 4 * DAYS_TO_MINUTES; //4d
        public const int MineHideAfterTouchMinutes = 2 * 60; //2h
        /// <summary>
        /// the less the number the more priority will be given to the mine
        /// </summary>
        public const int MineDisplayPriorityDisplay = 1;
        public const int MineDisplayPriorityWork = 2;
        public const int PrimePerHeart = 10;
        public const int ZoneUnlockPVPPercentage = 40;
        public const int ZoneUnlockMinePercentage = 25;
        public const int ZoneUnlockBonusPercentage = 10;

    #endregion

        public static int BaseSessionEntryHp = 20;
        public static int MinSessionWavesCount;

    #region RPVE
        public const int EPVEMinSpawnIntervalHours = 4;
        public const int EPVEMaxSpawnIntervalHours = 4;
        public const int EVPELengthHours = 12;
    #endregion

        /// <summary>
        /// Seconds
        /// </summary>
        public const float DelayAllDead = 6f;
        public const float GameSpeedCoef = 2f;
        public static float SessionSpeedUpX4TimeScale = 4f;
        public static float SessionSpeedUpTimeScale = 2f;

        public static float SessionNormalTimeScale = 1f;

        public const int EarlyCallWaveMaxReward = 4;
        public const float SpawningNextWaveDelay = 2f;
        public const float MinTowerRange = 100;

        public const int MinTowerSellPrice = 1;
        public const float TowerSellCoef = 0.25f;
        public const float TowerRecoverCoef = 0.4f;
        public const float TowerUpgradeCoef = 0.5f;

        public const float DragPressAndHoldDelay = 0.15f;
        public const float DuringLongPress = 0.5f;
        public const float CriticalDamagePercentBonus = 100;

        public const float ToHitModifFor1Level = 0.05f;

        public const int MaxPlayerTalents = 3;
        public const int NumCardTalents = 4;
        public const int MaxRunesInCard = 7;

        public const float GlobalMagicCooldown = 3.0f;

        public const int MinCardRarityForShare = 5;

        public const int EndlessPVEBossFuseLevelInc = 5;
        public const int BossPlayerDamageConsideringPrimeMine = 20;

        public const int TimeToOpenCard = 5;
        public const int FriendCardCooldownMinutes = 24 * 60;

        public const string StartupZone = "Zone01_Start";

        public const int MaxTowersInDeck = 8;
        public const int MaxMagicInDeck = 4;

        public const int StartupTowerDeckSize = 3;
        public const int StartupMagicDeckSize = 1;

        public const int StartupRuneCardCount = 15;
        public const int StartupOtherCardCount = 30;

        public const int RuneInventoryIncreaseStartPrice = 50;
        public const int RuneInventoryIncreasePriceStep = 5;
        public const int RuneInventoryIncreaseUnitSize = 5;

        public const int OtherCardInventoryIncreaseStartPrice = 50;
        public const int OtherCardInventoryIncreasePriceStep = 5;
        public const int OtherCardInventoryIncreaseUnitSize = 5;
        
        public const int EssenceInventoryIncreaseStartPrice = 50;
        public const int EssenceInventoryIncreasePriceStep = 5;
        public const int EssenceInventoryIncreaseUnitSize = 25;

        public const string DefaultPlayerName = "Player";

        public const int StartupPrime = 750;
        public const int StartupPremium = 20;
        public const int StartupKeys = 9;

        public const int DefaultStartPrime = 60;

        public const float DefaultTowerPrice = 30;
        public const float DefaultTowerDPS = 66;
        public const float GeneratedCreepsDistance = 18;
        public const float DPStoHPSRefWavesNum = 13;

        public const int PrimeForMinCountInWave = 60;
        public const int PrimeForMaxCountInWave = 300;

        public const long PRIME_MULT = 65536;

    // PVP
        public const int PvpOpponentChangeCooldownMinutes = 48 * 60;
        public const double PvpMatchingRatingRange = 4;

        public const double PvpTimesExposedToOthersWeight = 1.0;
        public const double PvpTimesMineGivelToThisPlayerWeight = 1.0;
        public const int PvpMaxDisplayedOpponents = 20;
        public const int PvpOpponentAutoDisplayCooldownMinutes = 20;
        public const int FakePvpOpponentLifeTimeHours = 12;

        public const int PvpPrimeRewardFactorX = 20;
        public const int PvpPrimeRewardFactorY = 40;

        public const int MaxPvpCaptureChain = 5;
        public const int MinPvpPrimeReward = 15;

        public const double PvpBossExpPerHour = 6;

        public const int MaxMiningGroupMembers = 5;

        public const double PvpRatingBaseOffset = -1;
        public const double PvpRatingUnlockLevelOffset = -1;
        public const double PvpRatingOwnerBonus = 3;

        public const double PvpMineLevelMinDiff = 3;
        public const double PvpMineLevelMaxDiff = 9;
        public const double PvpOwnerLevelMinDiff = 3;
        public const double PvpOwnerLevelMaxDiff = 6;

        public const int RPVECooldownTimeMinutes = 60;

        public static TimeSpan PvpActivityThreshold = TimeSpan.FromDays(1);

    #region Gameplay Constants

        public const int StartupMaxQuestCount = 0;

        public static System.TimeSpan TimeBetweenQuests = TimeSpan.FromHours(1);
        public static System.TimeSpan TimeBetweenJobs;
        public static System.TimeSpan MaxQuestTime = TimeSpan.FromDays(1);

        public const int MaxBonusesOnMap = 5;
        public const int MinBonusSpawnTime = 3;
        public const int MaxBonusSpawnTime = 10;

        public const int NumCardsInChest = 5;
        public const int MinFreeSlotsForEPVE = 3;
        public const int MinFreeSlotsForRPVE = 1;
        public const int MinFreeSlotsForChest = 2;

        public const int JobRefreshBasePrice = 15;
        public const int JobRefreshAdditionalPrice = 30;
        public const int JobRefreshMaxPrice = JobRefreshBasePrice + 6 * JobRefreshAdditionalPrice;

        public const int QuetsResetPrice = 15;

        public const int TalentPrice = 5;
        public const int TalentBoostPrice = 1;
        public const int NumTalentCrystals = 5;

        public static TimeSpan TalentBoostTime;

        public const int MaxRarity = 6;
        public const int MaxFoilLevel = 1;

        public const int BaseMaximumWorkingMines = 3;
        public const int ShowBonusPointCooldown = 30;
        public static int ChallengeWavesCount = 5;

        public const string CountFeederTower = "use_enchant_tower";
        public const string CountFeederMagic = "use_enchant_magic";
        public const string CountFeederCrew = "use_enchant_crew";

        public const string LevelFeederTower = "fuse_enchant_tower";
        public const string LevelFeederMagic = "fuse_enchant_magic";
        public const string LevelFeederCrew = "fuse_enchant_crew";

        // Default
        public static string[] DamageTowersForOffers;
        public static string[] EffectivenessTowersForOffers;
        public static string[] DurationTowersForOffers;
        public static Tuple<string, bool>[] StartupTowers = { Tuple.Create("shoot_tower", true) };
        public static Tuple<string, bool>[] StartupMagic = { Tuple.Create("fireball_magic", true) };
        public static string[] StartupRunes = new string[0];
        public static string[] StartupBosses = new string[0];


        private static int[] MinEvolveFuseLevelForRarity = { 15, 30, 45, 60, 75, 90, 105 };
        private static int[] MaxFuseLevelForRarity = { 15, 30, 45, 60, 75, 90, 105 };

        public const int MaxEntityLevelForInterpolation = 80;

        private static int[] PriceForFuse = { 1, 1, 1, 1, 1, 1, 1 };
        private static int[] PriceForEvolve = { 0, 0, 0, 0, 0, 0, 0 };
        private static int[] RunesCountForMerge = { 2, 2, 2, 2, 2, 2, 2 };
        private static int[] PriceForAssemble = { 0, 0, 0, 0, 0, 0, 0 };

        private static int[] CardCost = { 65, 65, 65, 65, 65, 65, 65 };

        private static float[] ProbablityToIncreaseRarityInRPVE;

        private static int[] RuneRemoveCost = { 0, 0, 0, 0, 0, 0, 0 };
        private static int[] RuneSellCost = { MinTowerSellPrice, MinTowerSellPrice, MinTowerSellPrice, MinTowerSellPrice, MinTowerSellPrice, MinTowerSellPrice, MinTowerSellPrice };
        private static readonly PlayerResource[] CommonCardSellCost = Enumerable.Repeat(new PlayerResource(ResourceTypes.Prime, MinTowerSellPrice), 7).ToArray();
        private static readonly PlayerResource[] TowerCardSellCost = Enumerable.Repeat(new PlayerResource(ResourceTypes.Prime, MinTowerSellPrice), 7).ToArray();
        private static readonly PlayerResource[] MagicCardSellCost = Enumerable.Repeat(new PlayerResource(ResourceTypes.Prime, MinTowerSellPrice), 7).ToArray();
        private static readonly PlayerResource[] CrewCardSellCost = Enumerable.Repeat(new PlayerResource(ResourceTypes.Prime, MinTowerSellPrice), 7).ToArray();
        private static int[] EssenceSellCost;
        private static int[] CardOpenConst;

        private static int[] EssencesByJobQuality = { 10 };

    #region Essence crafting
        private static TimeSpan[] CraftingTime = { TimeSpan.Zero, TimeSpan.Zero, TimeSpan.Zero, TimeSpan.Zero };

        public const int MaxEssenceQuality = 2;
        public const int EssencesToTransform = 10;
        public const int EssenceTransformCost1 = 1000;
        public const int EssenceTransformCost2 = 10000;
        public const int InstantTransformCost = 10;
        public static TimeSpan EssenceTransformTime1;
        public static TimeSpan EssenceTransformTime2;

        static List<Tuple<EssenceTypes, int, int>> StartupEssences = 
            new List<Tuple<EssenceTypes, int, int>> {
                new Tuple<EssenceTypes, int, int>(EssenceTypes.Fire, 0, 6),
                new Tuple<EssenceTypes, int, int>(EssenceTypes.Water, 0, 6),
                new Tuple<EssenceTypes, int, int>(EssenceTypes.Air, 0, 6),
                new Tuple<EssenceTypes, int, int>(EssenceTypes.Stone, 0, 6),
                new Tuple<EssenceTypes, int, int>(EssenceTypes.Wood, 0, 6),
                new Tuple<EssenceTypes, int, int>(EssenceTypes.Poison, 0, 6),
            };

        public const int EssenceTypesCount = 10;
    #endregion

    #region Player's Card System

        private const float FuseLevelConstExpFactor = 0.06f;
        private const float FuseLevelConstBase = 0.65f;
        private const float FuseLevelConstLevel1Mult = 1.0f;
        private const float FuseLevelConstLevel80Mult = 20.0f;
        private static float[] _totalExpForFuse;
        public static float[] TotalExpForFuse { get { return _totalExpForFuse; } }
        private static float[] _oldTotalExpForFuse;
        public static float[] OldTotalExpForFuse { get { return _oldTotalExpForFuse; } }

        //  Linear interpolation for card level
        public static double LevelUpLinearMultiplier = 100;
        public static double LevelUpExpMultiplier = 0.05;

        public const int MaxLevel = 90;
    #endregion

    #endregion


        public const int PostponedMiningGroupMergeCooldownMinutes = 15;

        private static Tuple<double, int>[] PvpRatingToRandomShopSlotCount =
            new[] {
                new Tuple<double, int>(2000, 8),
                new Tuple<double, int>(1750, 7),
                new Tuple<double, int>(500, 6),
                new Tuple<double, int>(250, 5),
                new Tuple<double, int>(0, 4),
            };

        public const int OpponentGaveUpPrimeReward = 100;

    #region Defaults
        public static readonly string[] DefaultUnlocks =
            new[] {
                "fast_creep", "small_creep", "large_creep", "swarm_creep", "rats_creep",
            };
    #endregion

    #region Talents

        public const int TalentDestroyBonusCrystals = 1;
        public const int TalentDestroyBonusCrystalsWithUpgrade = 2;
        public const int MaxTalentTier = 3;

        private static Dictionary<PlayerTalentBonus, int[]> PlayerTalentBonusTier1 = TalentBonusTier(1, 5);
        private static Dictionary<PlayerTalentBonus, int[]> PlayerTalentBonusTier2 = TalentBonusTier(5, 10);
        private static Dictionary<PlayerTalentBonus, int[]> PlayerTalentBonusTier3 = TalentBonusTier(10, 15);
        private static Dictionary<PlayerTalentBonus, int[]> PlayerTalentBonusTier4 = TalentBonusTier(15, 20);

        static Dictionary<PlayerTalentBonus, int[]> TalentBonusTier(int min, int max) {
            return new Dictionary<PlayerTalentBonus, int[]> {
                { PlayerTalentBonus.MagicCooldown, new[] { min, max } },
                { PlayerTalentBonus.PlayerHealthRegeneration, new[] { min, max } },
                { PlayerTalentBonus.SessionEntryHp, new[] { min, max } },
                { PlayerTalentBonus.PrimeReturnMoveSpeed, new[] { min, max } },
            };
        }

    #endregion

        public static Tuple<int, string>[] BonusLootByLevel = { Tuple.Create(1, "BonusPointLoot") };

        public static string[] TestPointsNames = { "x1", "x2", "x4", "x8" };

    #region MapLevels

        private const int LevelCutoff1 = 2; // definitional nonequality
        private const int LevelCutoff2 = 40; // definitional nonequality
        private enum LevelDependency { Flat, Group1, Group2, Group3, Custom };
        private static Dictionary<LevelDependentParameter, Tuple<int, int>> LevelDependentParameters;

        private static MineTraits PrimeMineTraits = new MineTraits { BaseResourcePerHour = 10, BaseResourcePerHourTopLevel = 10, BaseCapacity = 100, BaseCapacityTopLevel = 400 };

        private static Dictionary<EssenceTypes, MineTraits> EssenceMineTraits =
            new Dictionary<EssenceTypes, MineTraits> {
                { EssenceTypes.Fire, new MineTraits { BaseResourcePerHour = 10, BaseResourcePerHourTopLevel = 10, BaseCapacity = 100, BaseCapacityTopLevel = 400 }},
                { EssenceTypes.Water, new MineTraits { BaseResourcePerHour = 10, BaseResourcePerHourTopLevel = 10, BaseCapacity = 100, BaseCapacityTopLevel = 400 }},
                { EssenceTypes.Air, new MineTraits { BaseResourcePerHour = 10, BaseResourcePerHourTopLevel = 10, BaseCapacity = 100, BaseCapacityTopLevel = 400 }},
                { EssenceTypes.Stone, new MineTraits { BaseResourcePerHour = 10, BaseResourcePerHourTopLevel = 10, BaseCapacity = 100, BaseCapacityTopLevel = 400 }},
                { EssenceTypes.Wood, new MineTraits { BaseResourcePerHour = 10, BaseResourcePerHourTopLevel = 10, BaseCapacity = 100, BaseCapacityTopLevel = 400 }},
                { EssenceTypes.Poison, new MineTraits { BaseResourcePerHour = 10, BaseResourcePerHourTopLevel = 10, BaseCapacity = 100, BaseCapacityTopLevel = 400 }}
            };

        public static int TaletBonusRerollCount;
        public static int TaletBonusEssenceMult;
	#endregion

    #region Ship Talents

        static readonly List<ShipTalentType> PermanentlyLockedTalents = new List<ShipTalentType> {
            ShipTalentType.ShipMotor_Lv1, ShipTalentType.ShipMotor_Lv2, ShipTalentType.ShipMotor_Lv3,  // FTL
            ShipTalentType.ShipTimeLoop_Lv1, ShipTalentType.ShipTimeLoop_Lv2, ShipTalentType.ShipTimeLoop_Lv3 // Snowdrop
        };

        public static readonly int[] ShipLimitedTalentCraftTime = { 0, 2 * 60 * 60, 4 * 60 * 60 };

        private const int MAX_CABIN_UPGRADE_TIME = 28800; // 8 hours in seconds

        static Dictionary<ShipTalentType, int> shipTalentUpgradeCaps =
            new Dictionary<ShipTalentType, int> {
                { ShipTalentType.CabinChamber_Lv1, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinChamber_Lv2, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinChamber_Lv3, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinDorm_Lv1, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinDorm_Lv2, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinDorm_Lv3, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinFactory_Lv1, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinFactory_Lv2, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinFactory_Lv3, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinFlankGun_Lv1, 14400},
                { ShipTalentType.CabinFlankGun_Lv2, 21600},
                { ShipTalentType.CabinFlankGun_Lv3, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinMiniBarn_Lv1, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinMiniBarn_Lv2, 21600},
                { ShipTalentType.CabinMiniBarn_Lv3, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinReactor_Lv1, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinReactor_Lv2, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinReactor_Lv3, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinShieldCore_Lv1, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinShieldCore_Lv2, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinShieldCore_Lv3, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinShield_Lv1, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinShield_Lv2, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinShield_Lv3, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinSuperTurret_Lv1, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinSuperTurret_Lv2, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinSuperTurret_Lv3, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinTeleport_Lv1, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinTeleport_Lv2, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinTeleport_Lv3, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinTurret_Lv1, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinTurret_Lv2, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.CabinTurret_Lv3, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.MakkaDamageBonus, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.ShipCockpit_Lv1, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.ShipCockpit_Lv2, MAX_CABIN_UPGRADE_TIME},
                { ShipTalentType.ShipCockpit_Lv3, MAX_CABIN_UPGRADE_TIME},
            };

        static readonly Dictionary<ShipTalentGroup, ShipTalentType[]> ShipTalentGroups = new Dictionary<ShipTalentGroup, ShipTalentType[]> {
            {ShipTalentGroup.Team, new []{ ShipTalentType.ComboBonus, ShipTalentType.CabinLevel, ShipTalentType.HeroEfficiency, ShipTalentType.UnlockCabin }},
            {ShipTalentGroup.Battle, new []{ ShipTalentType.BaseHPRegen, ShipTalentType.MagicCDReduction, ShipTalentType.StartPrime, ShipTalentType.ReturnPrimeSpeed }},
            {ShipTalentGroup.GlobalMap, new []{ ShipTalentType.OrdersQuantity, ShipTalentType.MineReward, ShipTalentType.LeagueMineCostCut, ShipTalentType.NodeSpawnCDReduction, ShipTalentType.NodesQuantity }},
            {ShipTalentGroup.CabinChamber, new []{ ShipTalentType.CabinChamber_Lv1, ShipTalentType.CabinChamber_Lv2, ShipTalentType.CabinChamber_Lv3 }},
            {ShipTalentGroup.CabinDorm, new []{ ShipTalentType.CabinDorm_Lv1, ShipTalentType.CabinDorm_Lv2, ShipTalentType.CabinDorm_Lv3 }},
            {ShipTalentGroup.CabinFactory, new []{ ShipTalentType.CabinFactory_Lv1, ShipTalentType.CabinFactory_Lv2, ShipTalentType.CabinFactory_Lv3 }},
            {ShipTalentGroup.CabinFlankGun, new []{ ShipTalentType.CabinFlankGun_Lv1, ShipTalentType.CabinFlankGun_Lv2, ShipTalentType.CabinFlankGun_Lv3 }},
            {ShipTalentGroup.CabinMiniBarn, new []{ ShipTalentType.CabinMiniBarn_Lv1, ShipTalentType.CabinMiniBarn_Lv2, ShipTalentType.CabinMiniBarn_Lv3 }},
            {ShipTalentGroup.CabinReactor, new []{ ShipTalentType.CabinReactor_Lv1, ShipTalentType.CabinReactor_Lv2, ShipTalentType.CabinReactor_Lv3 }},
            {ShipTalentGroup.CabinShieldCore, new []{ ShipTalentType.CabinShieldCore_Lv1, ShipTalentType.CabinShieldCore_Lv2, ShipTalentType.CabinShieldCore_Lv3 }},
            {ShipTalentGroup.CabinShield, new []{ ShipTalentType.CabinShield_Lv1, ShipTalentType.CabinShield_Lv2, ShipTalentType.CabinShield_Lv3 }},
            {ShipTalentGroup.CabinSuperTurret, new []{ ShipTalentType.CabinSuperTurret_Lv1, ShipTalentType.CabinSuperTurret_Lv2, ShipTalentType.CabinSuperTurret_Lv3 }},
            {ShipTalentGroup.CabinTeleport, new []{ ShipTalentType.CabinTeleport_Lv1, ShipTalentType.CabinTeleport_Lv2, ShipTalentType.CabinTeleport_Lv3 }},
            {ShipTalentGroup.CabinTurret, new []{ ShipTalentType.CabinTurret_Lv1, ShipTalentType.CabinTurret_Lv2, ShipTalentType.CabinTurret_Lv3 }},
            {ShipTalentGroup.ShipCockpit, new []{ ShipTalentType.ShipCockpit_Lv1, ShipTalentType.ShipCockpit_Lv2, ShipTalentType.ShipCockpit_Lv3 }},
        };

    #endregion

        public const int PurchasedTalentEventWeight = 100;
        public static readonly string[] PredefinedTalentEvents = { "InitialTalent", "HeroStartEvent" };

        public static readonly string[] BadEvents = { "LPAmazonAmbush", "BanditRoadblock", "LostLPCorps", "Gold" };

        public const int MAX_MAP_TILES_FOR_GOOD_EVENTS = 5;
        public static readonly string[] GoodEvents = { "FriendlyCaptain", "FatherSithey", "PirateTreasure", "SecretBase", "FriendlyHero" };

        public static readonly string DummyEntityName = string.Empty;

        // Ship cabins
        public const int NumShipCabin = 6;

        static readonly Dictionary<CabinTalentType, float> CabinTalentBaseValues = new Dictionary<CabinTalentType, float> {
            { CabinTalentType.CabinChamber, 0 },
            { CabinTalentType.CabinDorm, 100 },
            { CabinTalentType.CabinFactory, 100 },
            { CabinTalentType.CabinFlankGun, 0 },
            { CabinTalentType.CabinMiniBarn, 100 },
            { CabinTalentType.CabinReactor, 100 },
            { CabinTalentType.CabinShield, 0 },
            { CabinTalentType.CabinShieldCore, 0 },
            { CabinTalentType.CabinSuperTurret, 0 },
            { CabinTalentType.CabinTeleport, 0 },
            { CabinTalentType.CabinTurret, 0 },
        };

        static Dictionary<string, TalentRecipe[]> _talentRecipes = new Dictionary<string, TalentRecipe[]>();

        static int[] CrewReplaceCost;

        public const int MinTalentCraftFastenTime = 0;

        public static readonly Dictionary<string, League[]> LeaguesRangeForPoint =
            new Dictionary<string, League[]> {
                {"Zone01_Start", new[] {League.Stone2, League.Stone1, League.Stone3, League.Bronze1, League.Bronze2, League.Bronze3, League.Silver1, League.Silver2, League.Silver3 }}, //Board1
                {"Zone02_BigMountain", new[] {League.Bronze3, League.Bronze2, League.Silver1 }}, //Board2
                {"Zone03_Razvaliny", new[] {League.Bronze2, League.Silver1, League.Silver2 }}, //Board3
                {"Zone04_Elfy", new[] {League.Bronze2, League.Silver1, League.Silver2 }}, //Board4
                {"Zone04_5_Uchilishe", new[] {League.Bronze3, League.Silver2, League.Silver3 }}, //Board4.5
                {"Zone05_Monastery", new[] {League.Bronze3, League.Silver2, League.Silver3, League.Gold1 }}, //Board5
                {"Zone06_Lair", new[] {League.Bronze3, League.Silver2, League.Silver3, League.Gold1 }}, //Board6
            };

        public static readonly Dictionary<int, int> LeagueMineLevelProgression =
            new Dictionary<int, int>
            {
                {(int)League.Legend1, 90},
                {(int)League.Gold1, 90},
                {(int)League.Silver1, 54},
                {(int)League.Bronze1, 22}
            };

        public const string FOIL_ID_ENDING = "_foil";

        static bool _isInitialized;

    #region FriendHelp

        public const int MinAskFriendHelpLevel = 5;
        public static readonly TimeSpan FriendHelpStateCooldown = TimeSpan.FromHours(1);
        public static readonly TimeSpan AskFriendHelpCooldown = TimeSpan.FromHours(4);
        public const int FinishFriendHelpCooldownMinutes = 1 * 24 * 60;
        public const int FriendHelpDailyLimit = 3;

    #endregion

    #region RuneBoosters

        static readonly BoosterSettings ShortPreviewBoostersSettings = new BoosterSettings {
            CardPriceProbabilitiesStartProfileLevel = 2,
            CardPriceProbabilitiesEndProfileLevel = 30,

            Probabilities_StartProfileLevel = new[] {
                /* 10 runes */ 1f,
                /* 25 runes */ 0f,
                /* 60 runes */ 0f,
                /* 150 runes */ 0f,
                /* 300 runes */ 0f,
                /* 500 runes */ 0f,
            },
            Probabilities_EndProfileLevel = new[] {
                /* 10 runes */ 0f,
                /* 25 runes */ 0.5f,
                /* 60 runes */ 0f,
                /* 150 runes */ 0.5f,
                /* 300 runes */ 0f,
                /* 500 runes */ 0.0f,
            },
        };

        static readonly BoosterSettings LargePreviewBoostersSettings = new BoosterSettings {
            CardPriceProbabilitiesStartProfileLevel = 4,
            CardPriceProbabilitiesEndProfileLevel = 15,

            Probabilities_StartProfileLevel = new[] {
                /* 10 runes */ 0.1f,
                /* 25 runes */ 1f,
                /* 60 runes */ 0f,
                /* 150 runes */ 0f,
                /* 300 runes */ 0f,
                /* 500 runes */ 0f,
            },
            Probabilities_EndProfileLevel = new[] {
                /* 10 runes */ 0f,
                /* 25 runes */ 0f,
                /* 60 runes */ 1f,
                /* 150 runes */ 0f,
                /* 300 runes */ 0f,
                /* 500 runes */ 0f,
            },
        };

    #endregion

        public static readonly List<string> MinePointNames = new List<string>() {
            "PrimeForTest",
            "PrimeForShip",
            "Keys",
            "MetalForTest",
            "MetalForShip",
            "WarForTest",
            "WarForShip",
            "ManaForTest",
            "ManaForShip",
            "RecForTest",
            "RecForShip",
            "ActForTest",
            "ActForShip",
            "TransmutationForTest",
            "TransmutationForShip",
            "PremiumForTest",
            "PremiumForShip",
            "RandomResources",
        };

    #region Leagues

        public static readonly Dictionary<League, string[]> LeagueRewardsToDraw = new Dictionary<League, string[]> {
            { League.Stone1, new[] { "Stone1Static", "Stone1Random" }},
            { League.Stone2, new[] { "Stone2Static", "Stone2Random" }},
            { League.Stone3, new[] { "Stone3Static", "Stone3Random" }},
            { League.Bronze1, new[] {
#if TESTER123 || UNITY_EDITOR || TESTER
                "TestBronze1Static", "TestBronze1Random"
#else
                "Bronze1Static", "Bronze1Random"
#endif
            }},
            { League.Bronze2, new[] { "Bronze2Static", "Bronze2Random" }},
            { League.Bronze3, new[] { "Bronze3Static", "Bronze3Random" }},
            { League.Silver1, new[] { "Silver1Static", "Silver1Random" }},
            { League.Silver2, new[] { "Silver2Static", "Silver2Random" }},
            { League.Silver3, new[] { "Silver3Static", "Silver3Random" }},
            { League.Gold1, new[] { "Gold1Static", "Gold1Random" }},
            { League.Gold2, new[] { "Gold2Static", "Gold2Random" }},
            { League.Gold3, new[] { "Gold3Static", "Gold3Random" }},
            { League.Legend1, new[] { "Legend1Static", "Legend1Random" }},
            { League.Legend2, new[] { "Legend2Static", "Legend2Random" }},
            { League.Legend3, new[] { "Legend3Static", "Legend3Random" }},
        };

        public static float[] LeagueBattleLootSlotWeights = new[] { 0f, 100f };
        public const int LeagueBattleLootSlotsCount = 4;
        public const int MinLevelRerollLeague = 7;

        public static readonly Dictionary<League, string[]> BattleLootByLeague = new Dictionary<League, string[]> {
            { League.Stone1, new[] { "leagueMine_Stone1_Battle_Loot_Bad_Shard", "leagueMine_Stone1_Battle_Loot_Mediocre_Shard", "leagueMine_Stone1_Battle_Loot_Good_Shard", "leagueMine_Stone1_Battle_Loot_Fuse" }},
            { League.Stone2, new[] { "leagueMine_Stone2_Battle_Loot_Bad_Shard", "leagueMine_Stone2_Battle_Loot_Mediocre_Shard", "leagueMine_Stone2_Battle_Loot_Good_Shard", "leagueMine_Stone2_Battle_Loot_Fuse" }},
            { League.Stone3, new[] { "leagueMine_Stone3_Battle_Loot_Bad_Shard", "leagueMine_Stone3_Battle_Loot_Mediocre_Shard", "leagueMine_Stone3_Battle_Loot_Good_Shard", "leagueMine_Stone3_Battle_Loot_Fuse" }},
            { League.Bronze1, new[] { "leagueMine_Bronze1_Battle_Loot_Bad_Shard", "leagueMine_Bronze1_Battle_Loot_Mediocre_Shard", "leagueMine_Bronze1_Battle_Loot_Good_Shard", "leagueMine_Bronze1_Battle_Loot_Fuse" }},
            { League.Bronze2, new[] { "leagueMine_Bronze2_Battle_Loot_Bad_Shard", "leagueMine_Bronze2_Battle_Loot_Mediocre_Shard", "leagueMine_Bronze2_Battle_Loot_Good_Shard", "leagueMine_Bronze2_Battle_Loot_Fuse" }},
            { League.Bronze3, new[] { "leagueMine_Bronze3_Battle_Loot_Bad_Shard", "leagueMine_Bronze3_Battle_Loot_Mediocre_Shard", "leagueMine_Bronze3_Battle_Loot_Good_Shard", "leagueMine_Bronze3_Battle_Loot_Fuse" }},
            { League.Silver1, new[] { "leagueMine_Silver1_Battle_Loot_Bad_Shard", "leagueMine_Silver1_Battle_Loot_Mediocre_Shard", "leagueMine_Silver1_Battle_Loot_Good_Shard", "leagueMine_Silver1_Battle_Loot_Fuse" }},
            { League.Silver2, new[] { "leagueMine_Silver2_Battle_Loot_Bad_Shard", "leagueMine_Silver2_Battle_Loot_Mediocre_Shard", "leagueMine_Silver2_Battle_Loot_Good_Shard", "leagueMine_Silver2_Battle_Loot_Fuse" }},
            { League.Silver3, new[] { "leagueMine_Silver3_Battle_Loot_Bad_Shard", "leagueMine_Silver3_Battle_Loot_Mediocre_Shard", "leagueMine_Silver3_Battle_Loot_Good_Shard", "leagueMine_Silver3_Battle_Loot_Fuse" }},
            { League.Gold1, new[] { "leagueMine_Gold1_Battle_Loot_Bad_Shard", "leagueMine_Gold1_Battle_Loot_Mediocre_Shard", "leagueMine_Gold1_Battle_Loot_Good_Shard", "leagueMine_Gold1_Battle_Loot_Fuse" }},
            { League.Gold2, new[] { "leagueMine_Gold2_Battle_Loot_Bad_Shard", "leagueMine_Gold2_Battle_Loot_Mediocre_Shard", "leagueMine_Gold2_Battle_Loot_Good_Shard", "leagueMine_Gold2_Battle_Loot_Fuse" }},
            { League.Gold3, new[] { "leagueMine_Gold3_Battle_Loot_Bad_Shard", "leagueMine_Gold3_Battle_Loot_Mediocre_Shard", "leagueMine_Gold3_Battle_Loot_Good_Shard", "leagueMine_Gold3_Battle_Loot_Fuse" }},
            { League.Legend1, new[] { "leagueMine_Legend1_Battle_Loot_Bad_Shard", "leagueMine_Legend1_Battle_Loot_Mediocre_Shard", "leagueMine_Legend1_Battle_Loot_Good_Shard", "leagueMine_Legend1_Battle_Loot_Fuse" }},
            { League.Legend2, new[] { "leagueMine_Legend2_Battle_Loot_Bad_Shard", "leagueMine_Legend2_Battle_Loot_Mediocre_Shard", "leagueMine_Legend2_Battle_Loot_Good_Shard", "leagueMine_Legend2_Battle_Loot_Fuse" }},
            { League.Legend3, new[] { "leagueMine_Legend3_Battle_Loot_Bad_Shard", "leagueMine_Legend3_Battle_Loot_Mediocre_Shard", "leagueMine_Legend3_Battle_Loot_Good_Shard", "leagueMine_Legend3_Battle_Loot_Fuse" }},
        };
    #endregion

        public static TimeSpan CantResetPveTimeout;

        public const float PercentBonusExpForChallenge = 5f;

        public const float LevelPrefabChancePercentReduceAfterSpawn = 50f;
        public const float LevelPrefabChancePercentReduceAfterWin = 50f;

    #region EPVE
#region Const per Difficulty
        /// Base * Mult
        const float RpveSpawnBaseFinal = 350;
        const float RaidSpawnBaseFinal = 350;
        const float EpveSpawnBaseFinal = 350;
        const float EasySpawnMultiplier = 2.0286f;
        const float NormalSpawnMultiplier = 1;
        const float HardSpawnMultiplier = 2.0286f;
        const int EasyLevelActivatePrice = 5;
        const int NormalLevelActivatePrice = 9;
        const int HardLevelActivatePrice = 15;
#endregion

        public const int EpveDifficultyUp = 0;
        public static readonly TimeSpan EpveDifficultyUpActive = TimeSpan.FromHours(8);

        static string[][] _epveLootsBySlot =
            new[] {
            new[] { "RaidNormalLoot1Q1", "RaidNormalLoot2Q1", "RaidNormalLoot3Q1", "RaidNormalLoot4Q1"},
        };
        static readonly float[] _defaultEpveLootWeightBySlotEasy = new[] { 0f, 100f, 0f, 0f };
        static readonly float[] _defaultEpveLootWeightBySlotNormal = new[] { 0f, 10f, 80f, 10f };
        static readonly float[] _defaultEpveLootWeightBySlotHard = new[] { 0f, 0f, 20f, 80f };
        static readonly float[] _1stTriesEpveLootWeightBySlotHard = new[] { 0f, 0f, 50f, 100f };
        public const int EpveLootSlotsCount = 4;

    #endregion

    #region RPVE


        public const int StartRpveLootSlotsCount = 2;

        public const int RpveDifficultyUp = 0;
        public static readonly TimeSpan RpveDifficultyUpActive = TimeSpan.FromHours(8);


        public static float[] EasyRpveLootSlotWeights = new[] { 0f, 100f, 0f, 0f };
        public static float[] NormalRpveLootSlotWeights = new[] { 0f, 10f, 80f, 10f };
        public static float[] HardRpveLootSlotWeights = new[] { 0f, 0f, 20f, 80f };
        public static float[] FirstTriesHardRpveLootSlotWeights = new[] { 0f, 0f, 50f, 100f };

        public static string[][] EasyRpveLootByQuality =
            new[] {
            new[] { "RaidEasyLoot1Q1", "RaidEasyLoot1Q2"},
            new[] { "RaidEasyLoot2Q1", "RaidEasyLoot2Q2"},
            new[] { "RaidEasyLoot3Q1", "RaidEasyLoot3Q2"},
            new[] { "RaidEasyLoot4Q1", "RaidEasyLoot4Q2"},
        };

        public static string[][] NormalRpveLootByQuality =
            new[] {
            new[] { "RaidNormalLoot1Q1", "RaidNormalLoot1Q2"},
            new[] { "RaidNormalLoot2Q1", "RaidNormalLoot2Q2"},
            new[] { "RaidNormalLoot3Q1", "RaidNormalLoot3Q2"},
            new[] { "RaidNormalLoot4Q1", "RaidNormalLoot4Q2"},
        };

        public static string[][] HardRpveLootByQuality =
            new[] {
            new[] { "RaidHardLoot1Q1", "RaidHardLoot1Q2"},
            new[] { "RaidHardLoot2Q1", "RaidHardLoot2Q2"},
            new[] { "RaidHardLoot3Q1", "RaidHardLoot3Q2"},
            new[] { "RaidHardLoot4Q1", "RaidHardLoot4Q2"},
        };

        /// <summary>
        /// %
        /// </summary>
        public const float PercentBonusResourceForRaidChallenge = 5f;
        public static readonly TimeSpan RaidDifficultyUpActive = TimeSpan.FromHours(8);
        public const int RaidDifficultyUp = 0;

    #endregion

        private static RaidLootSetting[] _raidLootSettings = { new RaidLootSetting(1, 50f, 10, 10, 50f, 10, 10) };

        public static bool ShowDropRateValue;
        public static bool RealDropRate;

        public const int RespawnPveMinPlayerLevel = 5;
        public const int RespawnBonusMinPlayerLevel = 5;

        public const int MinDiscountLevel = 10;
        public const int RandomShopMarkerMinLevel = 6;
        public static TimeSpan RandomShopSlotsLifetime;

        public const int RandomShopRefreshPrice = 1;
        public const int RandomShopFreeRefreshCount = 3;
        public static TimeSpan RandomShopFreeRefreshResetCooldown;

        const int PriceObservationalError = 10;
        static readonly Dictionary<SharedTypes.SpenderGroup, RandomShopDiscountParams> _discounts =
            new Dictionary<SharedTypes.SpenderGroup, RandomShopDiscountParams>
            {
                { SharedTypes.SpenderGroup.NP, new RandomShopDiscountParams() },
                { SharedTypes.SpenderGroup.I, new RandomShopDiscountParams() },
                { SharedTypes.SpenderGroup.II, new RandomShopDiscountParams() },
                { SharedTypes.SpenderGroup.III, new RandomShopDiscountParams() },
                { SharedTypes.SpenderGroup.IV, new RandomShopDiscountParams() },
                { SharedTypes.SpenderGroup.V, new RandomShopDiscountParams() }
            };

        static readonly Dictionary<ResourceTypes, RandomShopPriceChance> _randomShopResourcesPrice =
            new Dictionary<ResourceTypes, RandomShopPriceChance>();
        static readonly RandomShopPriceChance[] _rarityPrimePrice =
        {
            new RandomShopPriceChance(1, 0, 1, 1, 0, 0), new RandomShopPriceChance(1, 0, 1, 1, 0, 0), new RandomShopPriceChance(1, 0, 1, 1, 0, 0),
            new RandomShopPriceChance(1, 0, 1, 1, 0, 0), new RandomShopPriceChance(1, 0, 1, 1, 0, 0), new RandomShopPriceChance(1, 0, 1, 1, 0, 0),
            new RandomShopPriceChance(1, 0, 1, 1, 0, 0)
        };
        static readonly Dictionary<CardInstanceKind, RandomShopPriceChance[]> _cardRarityPrice =
            new Dictionary<CardInstanceKind, RandomShopPriceChance[]>
            {
                { CardInstanceKind.Tower, _rarityPrimePrice },
                { CardInstanceKind.Magic, _rarityPrimePrice },
                { CardInstanceKind.Crew, _rarityPrimePrice },
                { CardInstanceKind.Rune, _rarityPrimePrice }
            };
        static readonly Dictionary<CardInstanceKind, RandomShopPriceChance[]> _shardsRarityPrice =
            new Dictionary<CardInstanceKind, RandomShopPriceChance[]>
            {
                { CardInstanceKind.Tower, _rarityPrimePrice },
                { CardInstanceKind.Magic, _rarityPrimePrice },
                { CardInstanceKind.Crew, _rarityPrimePrice }
            };
        static readonly RandomShopPriceChance[] _useEnchantChances = new RandomShopPriceChance[ConstantData.MaxFoilLevel + 1];
        static readonly RandomShopPriceChance[] _fuseEnchantChances = new RandomShopPriceChance[ConstantData.MaxFoilLevel + 1];

    #region Video
        public static TimeSpan VideoBoosterCooldown;
        public const int ShardsAmountForVideo = 1;
        public const int ShardsForVideoLimit = 10;
        public const int BoosterVideoLimit = 5;
        public const int ActivateNodeVideoLimit = 10;
    #endregion

        // In which order to put the character element on the map.
        // When the order is reached, the spell tower is considered unlocked.
        public static Tuple<int, EssenceTypes>[] EssenceTypesUnlockLevel = {
            Tuple.Create(UnlockEvolveLevel, EssenceTypes.Wood), Tuple.Create(UnlockEvolveLevel, EssenceTypes.Air), Tuple.Create(UnlockEvolveLevel, EssenceTypes.Poison)
        };


    #region Daily Reward
        public static int MinDailyRewardPlayerLevel;
        public static int DailyRewardsInMonthCount = 25;
        public static int AdditionalDailySilver;
    #endregion

    #region LevelUp

        private static readonly Dictionary<int, List<ExpEffect>> ExpEffects = new Dictionary<int, List<ExpEffect>> {
        };

        public const int LevelUpPremiumBonus = 5;

        public static LevelUpBonus[] LevelUpBonuses = new[] {
            new LevelUpBonus {Name="PRIME+2000", Price=new PlayerResource(ResourceTypes.Prime, 2000) },
            new LevelUpBonus {Name="PURCHASE", Price=new PlayerResource(ResourceTypes.Keys, 11) },
            new LevelUpBonus {Name="PREMIUM", Price=new PlayerResource(ResourceTypes.Premium, 5) },
            new LevelUpBonus {Name="CHALLENGE", Price=new PlayerResource(ResourceTypes.Keys, 3) },
            new LevelUpBonus {Name="Rune", Price=new PlayerResource(ResourceTypes.Keys, 4) },
            LevelUpBonus.General(UnlockHardModeLevel, GameBonus.UnlockHardMode, 0),
            LevelUpBonus.General(1, GameBonus.UnlockGMEvents, 0),
            LevelUpBonus.General(1, GameBonus.IncreaseRpveLootSlotsCount, StartRpveLootSlotsCount),
            LevelUpBonus.General(1, GameBonus.IncreaseRpveLootQuality, 0),
            LevelUpBonus.General(2, GameBonus.IncreaseTowerDeck, 1),
            LevelUpBonus.General(3, GameBonus.IncreaseMagicDeck, 1),
            LevelUpBonus.General(UnlockQuestsLevel, GameBonus.UnlockQuests, 0),
            LevelUpBonus.General(UnlockQuestsLevel, GameBonus.IncreaseMaxQuestCount, 2),
            LevelUpBonus.General(UnlockMailLevel, GameBonus.UnlockMail, 0),
            LevelUpBonus.General(UnlockShopLevel, GameBonus.UnlockShop, 0),
            LevelUpBonus.General(6, GameBonus.IncreaseTowerDeck, 1),
            LevelUpBonus.General(7, GameBonus.IncreaseMagicDeck, 1),
            LevelUpBonus.General(UnlockRunesLevel, GameBonus.UnlockRunes, 0),
            LevelUpBonus.General(UnlockLeaguesLevel, GameBonus.UnlockLeagues, 0),
            LevelUpBonus.General(10, GameBonus.IncreaseTowerDeck, 1),
            LevelUpBonus.General(11, GameBonus.IncreaseMagicDeck, 1),
            LevelUpBonus.General(UnlockEvolveLevel, GameBonus.UnlockEvolve, 0),
            LevelUpBonus.General(14, GameBonus.IncreaseTowerDeck, 1),
            LevelUpBonus.General(UnlockShipLevel, GameBonus.UnlockShip, 0),
            LevelUpBonus.General(18, GameBonus.IncreaseTowerDeck, 1),
            LevelUpBonus.General(UnlockNewEssenceForJobLevel, GameBonus.UnlockNewEssenceForJob, 0),
        }.Concat(Enumerable.Range(2, MaxLevel - 1).Select(level => LevelUpBonus.RandomLoot(level, "LevelUpLoot"))).ToArray();

    #endregion

        public static readonly string[] DEFAULT_LEAGUE_REWARD = {""};

        private static readonly Dictionary<LeagueRewardState, string[]> Stone3Rewards = new Dictionary<LeagueRewardState, string[]> {
            { LeagueRewardState.Winner, new[] { "Stone3Winner" }},
            { LeagueRewardState.Opponent, new[] { "Stone3Opponent" }},
            { LeagueRewardState.Inactive, new[] { "Stone3Inactive" }}
        };

        private static readonly Dictionary<LeagueRewardState, string[]> Stone2Rewards = new Dictionary<LeagueRewardState, string[]> {
            { LeagueRewardState.Winner, new[] { "Stone2Winner" }},
            { LeagueRewardState.Opponent, new[] { "Stone2Opponent" }},
            { LeagueRewardState.Inactive, new[] { "Stone2Inactive" }}
        };

        private static readonly Dictionary<LeagueRewardState, string[]> Stone1Rewards = new Dictionary<LeagueRewardState, string[]> {
            { LeagueRewardState.Winner, new[] { "Stone1Winner" }},
            { LeagueRewardState.Opponent, new[] { "Stone1Opponent" }},
            { LeagueRewardState.Inactive, new[] { "Stone1Inactive" }}
        };

        private static readonly Dictionary<LeagueRewardState, string[]> Bronze3Rewards = new Dictionary<LeagueRewardState, string[]> {
            { LeagueRewardState.Winner, new[] { "Bronze3Winner" }},
            { LeagueRewardState.Opponent, new[] { "Bronze3Opponent" }},
            { LeagueRewardState.Inactive, new[] { "Bronze3Inactive" }}
        };

        private static readonly Dictionary<LeagueRewardState, string[]> Bronze2Rewards = new Dictionary<LeagueRewardState, string[]> {
            { LeagueRewardState.Winner, new[] { "Bronze2Winner" }},
            { LeagueRewardState.Opponent, new[] { "Bronze2Opponent" }},
            { LeagueRewardState.Inactive, new[] { "Bronze2Inactive" }}
        };

        private static readonly Dictionary<LeagueRewardState, string[]> Bronze1Rewards = new Dictionary<LeagueRewardState, string[]> {
            { LeagueRewardState.Winner, new[] { "Bronze1Winner" }},
            { LeagueRewardState.Opponent, new[] { "Bronze1Opponent" }},
            { LeagueRewardState.Inactive, new[] { "Bronze1Inactive" }}
        };

        private static readonly Dictionary<LeagueRewardState, string[]> Silver3Rewards = new Dictionary<LeagueRewardState, string[]> {
            { LeagueRewardState.Winner, new[] { "Silver3Winner" }},
            { LeagueRewardState.Opponent, new[] { "Silver3Opponent" }},
            { LeagueRewardState.Inactive, new[] { "Silver3Inactive" }}
        };

        private static readonly Dictionary<LeagueRewardState, string[]> Silver2Rewards = new Dictionary<LeagueRewardState, string[]> {
            { LeagueRewardState.Winner, new[] { "Silver2Winner" }},
            { LeagueRewardState.Opponent, new[] { "Silver2Opponent" }},
            { LeagueRewardState.Inactive, new[] { "Silver2Inactive" }}
        };

        private static readonly Dictionary<LeagueRewardState, string[]> Silver1Rewards = new Dictionary<LeagueRewardState, string[]> {
            { LeagueRewardState.Winner, new[] { "Silver1Winner" }},
            { LeagueRewardState.Opponent, new[] { "Silver1Opponent" }},
            { LeagueRewardState.Inactive, new[] { "Silver1Inactive" }}
        };

        private static readonly Dictionary<LeagueRewardState, string[]> Gold3Rewards = new Dictionary<LeagueRewardState, string[]> {
            { LeagueRewardState.Winner, new[] { "Gold3Winner" }},
            { LeagueRewardState.Opponent, new[] { "Gold3Opponent" }},
            { LeagueRewardState.Inactive, new[] { "Gold3Inactive" }}
        };

        private static readonly Dictionary<LeagueRewardState, string[]> Gold2Rewards = new Dictionary<LeagueRewardState, string[]> {
            { LeagueRewardState.Winner, new[] { "Gold2Winner" }},
            { LeagueRewardState.Opponent, new[] { "Gold2Opponent" }},
            { LeagueRewardState.Inactive, new[] { "Gold2Inactive" }}
        };

        private static readonly Dictionary<LeagueRewardState, string[]> Gold1Rewards = new Dictionary<LeagueRewardState, string[]> {
            { LeagueRewardState.Winner, new[] { "Gold1Winner" }},
            { LeagueRewardState.Opponent, new[] { "Gold1Opponent" }},
            { LeagueRewardState.Inactive, new[] { "Gold1Inactive" }}
        };

        private static readonly Dictionary<LeagueRewardState, string[]> Legend3Rewards = new Dictionary<LeagueRewardState, string[]> {
            { LeagueRewardState.Winner, new[] { "Legend3Winner" }},
            { LeagueRewardState.Opponent, new[] { "Legend3Opponent" }},
            { LeagueRewardState.Inactive, new[] { "Legend3Inactive" }}
        };

        private static readonly Dictionary<LeagueRewardState, string[]> Legend2Rewards = new Dictionary<LeagueRewardState, string[]> {
            { LeagueRewardState.Winner, new[] { "Legend2Winner" }},
            { LeagueRewardState.Opponent, new[] { "Legend2Opponent" }},
            { LeagueRewardState.Inactive, new[] { "Legend2Inactive" }}
        };

        private static readonly Dictionary<LeagueRewardState, string[]> Legend1Rewards = new Dictionary<LeagueRewardState, string[]> {
            { LeagueRewardState.Winner, new[] { "Legend1Winner" }},
            { LeagueRewardState.Opponent, new[] { "Legend1Opponent" }},
            { LeagueRewardState.Inactive, new[] { "Legend1Inactive" }}
        };

        static readonly Dictionary<League, Dictionary<LeagueRewardState, string[]>> PvpLeagueRewards =
            new Dictionary<League, Dictionary<LeagueRewardState, string[]>> {
                { League.Stone3, Stone3Rewards},
                { League.Stone2, Stone2Rewards},
                { League.Stone1, Stone1Rewards},
                { League.Bronze3, Bronze3Rewards},
                { League.Bronze2, Bronze2Rewards},
                { League.Bronze1, Bronze1Rewards},
                { League.Silver3, Silver3Rewards},
                { League.Silver2, Silver2Rewards},
                { League.Silver1, Silver1Rewards},
                { League.Gold3, Gold3Rewards},
                { League.Gold2, Gold2Rewards},
                { League.Gold1, Gold1Rewards},
                { League.Legend3, Legend3Rewards},
                { League.Legend2, Legend2Rewards},
                { League.Legend1, Legend1Rewards},
            };

        public static void InitMapLevelParametersForPVP(MapLevelParameters pars) {
            pars.MinTotemsCount = 1;
            pars.MaxTotemsCount = 3;
            pars.ZeroTotemTypeChance = 100;
            pars.OneTotemTypeChance = 0;
            pars.TwoTotemTypesChance = 0;
            pars.ThreeTotemTypesChance = 0;
            pars.MinAnomaliesCount = 1;
            pars.MaxAnomaliesCount = 3;
            pars.ZeroAnomalyTypeChance = 100;
            pars.OneAnomalyTypeChance = 0;
            pars.TwoAnomalyTypesChance = 0;
            pars.ThreeAnomalyTypesChance = 0;
            pars.MinCreepMinorTypesCount = 4;
            pars.MaxCreepMinorTypesCount = 4;
            pars.MinCreepMajorTypesCount = 1;
            pars.MaxCreepMajorTypesCount = 1;
            pars.OneMoreMajorTypesChance = 0;
            pars.TwoMoreMajorTypesChance = 0;
            pars.CreepBossTypesCount = 0;
            pars.MinWavesCount = 9;
            pars.MaxWavesCount = 9;
            pars.MaxTopologyLevel = 3;
            pars.MinTopologyLevel = 0;
            pars.MajorWaveChance = 35;
            pars.EventChance = 0;
            pars.StartPrime = 60; // DefaultStartPrime;

        }

        public static void InitMapLevelParametersForRaid(MapLevelParameters pars) {
            pars.MinTotemsCount = 1;
            pars.MaxTotemsCount = 1;
            pars.ZeroTotemTypeChance = 100;
            pars.OneTotemTypeChance = 0;
            pars.TwoTotemTypesChance = 0;
            pars.ThreeTotemTypesChance = 0;
            pars.MinAnomaliesCount = 2;
            pars.MaxAnomaliesCount = 4;
            pars.ZeroAnomalyTypeChance = 100;
            pars.OneAnomalyTypeChance = 0;
            pars.TwoAnomalyTypesChance = 0;
            pars.ThreeAnomalyTypesChance = 0;
            pars.MinCreepMinorTypesCount = 3;
            pars.MaxCreepMinorTypesCount = 3;
            pars.MinCreepMajorTypesCount = 0;
            pars.MaxCreepMajorTypesCount = 0;
            pars.OneMoreMajorTypesChance = 0;
            pars.TwoMoreMajorTypesChance = 0;
            pars.CreepBossTypesCount = 0;
            pars.MinWavesCount = 5;
            pars.MaxWavesCount = 5;
            pars.MaxTopologyLevel = 0;
            pars.MinTopologyLevel = 0;
            pars.MajorWaveChance = 0;
            pars.EventChance = 0;

            pars.StartPrime = 60; // DefaultStartPrime;
        }

        public static void InitMapLevelParametersForEPVE(MapLevelParameters pars) {
            pars.MinTotemsCount = 2;
            pars.MaxTotemsCount = 4;
            pars.ZeroTotemTypeChance = 100;
            pars.OneTotemTypeChance = 0;
            pars.TwoTotemTypesChance = 0;
            pars.ThreeTotemTypesChance = 0;
            pars.MinAnomaliesCount = 2;
            pars.MaxAnomaliesCount = 4;
            pars.ZeroAnomalyTypeChance = 100;
            pars.OneAnomalyTypeChance = 0;
            pars.TwoAnomalyTypesChance = 0;
            pars.ThreeAnomalyTypesChance = 0;
            pars.MinCreepMinorTypesCount = 3;
            pars.MaxCreepMinorTypesCount = 3;
            pars.MinCreepMajorTypesCount = 0;
            pars.MaxCreepMajorTypesCount = 0;
            pars.OneMoreMajorTypesChance = 0;
            pars.TwoMoreMajorTypesChance = 0;
            pars.CreepBossTypesCount = 0;
            pars.MinWavesCount = 5;
            pars.MaxWavesCount = 5;
            pars.MaxTopologyLevel = 0;
            pars.MinTopologyLevel = 0;
            pars.MajorWaveChance = 0;
            pars.EventChance = 0;

            pars.StartPrime = 60; // DefaultStartPrime;
        }

        public static void InitMapLevelParametersForRpve(MapLevelParameters pars) {
            pars.MinTotemsCount = 2;
            pars.MaxTotemsCount = 4;
            pars.ZeroTotemTypeChance = 100;
            pars.OneTotemTypeChance = 0;
            pars.TwoTotemTypesChance = 0;
            pars.ThreeTotemTypesChance = 0;
            pars.MinAnomaliesCount = 2;
            pars.MaxAnomaliesCount = 4;
            pars.ZeroAnomalyTypeChance = 100;
            pars.OneAnomalyTypeChance = 0;
            pars.TwoAnomalyTypesChance = 0;
            pars.ThreeAnomalyTypesChance = 0;
            pars.MinCreepMinorTypesCount = 3;
            pars.MaxCreepMinorTypesCount = 3;
            pars.MinCreepMajorTypesCount = 0;
            pars.MaxCreepMajorTypesCount = 0;
            pars.OneMoreMajorTypesChance = 0;
            pars.TwoMoreMajorTypesChance = 0;
            pars.CreepBossTypesCount = 0;
            pars.MinWavesCount = 5;
            pars.MaxWavesCount = 5;
            pars.MaxTopologyLevel = 0;
            pars.MinTopologyLevel = 0;
            pars.MajorWaveChance = 0;
            pars.EventChance = 0;

            pars.StartPrime = 60; // DefaultStartPrime;
        }



        public static BoostedValueI GetEssencesCountByJobQuality(int quality, bool boosted) {
            var essencesCount = EssencesByJobQuality[quality];
            var boostedEssencesCount = BoostJobResourceValue(essencesCount, boosted);
            return boostedEssencesCount;
        }

        public static int GetJobsCountForLevel(int level) {
            if (level >= 10) {
                return 12;
            }

            if (level >= 5) {
                return 8;
            }

            if (level >= 0) {
                return 4;
            }

            return 0;
        }

        //calcaulte level weight from 0 to 1
        static double GetLevelWeight01(int level) {
            var levelWeight01 = (level - 12.0) / (90 - 12.0f);
            if (levelWeight01 < 0) {
                return 0;
            }

            if (levelWeight01 > 1) {
                return 1;
            }

            return levelWeight01;
        }

        public static bool IsTopCardForJobs(int cardLevel, int profileLevel) {
            var levelDifference = profileLevel - cardLevel;
            return levelDifference <= 4;
        }

        public static IEnumerable<Tuple<EssenceTypes, int, int>> GetStartupEssences() {
            return StartupEssences;
        }

        public static TimeSpan GetCraftingTime(int talentLevel) {
            return CraftingTime[talentLevel];
        }

        public static int GetPriceForSellRune(int rarity) {
            return RuneSellCost[rarity];
        }

        public static PlayerResource GetPriceForCardSelling(CardInstanceKind kind, bool isFeeder, int rarity) {
            if (isFeeder) {
                return GetPriceForCommonCardSelling(rarity);
            }
            switch (kind) {
                case CardInstanceKind.Tower: return GetPriceForTowerCardSelling(rarity);
                case CardInstanceKind.Magic: return GetPriceForMagicCardSelling(rarity);
                case CardInstanceKind.Crew: return GetPriceForCrewCardSelling(rarity);
            }
            return GetPriceForCommonCardSelling(rarity);
        }

        public static PlayerResource GetPriceForCommonCardSelling(int rarity) {
            return CommonCardSellCost[rarity];
        }

        public static PlayerResource GetPriceForTowerCardSelling(int rarity) {
            return TowerCardSellCost[rarity];
        }

        public static PlayerResource GetPriceForMagicCardSelling(int rarity) {
            return MagicCardSellCost[rarity];
        }

        public static PlayerResource GetPriceForCrewCardSelling(int rarity) {
            return CrewCardSellCost[rarity];
        }

        public static int GetPriceForSellEssence(int quality) {
            return EssenceSellCost[quality];
        }

        public static int GetPriceForOpenCard(int cardNum) {
            return CardOpenConst[cardNum];
        }

        public static int GetPriceForRemoveRune(int rarity) {
            return RuneRemoveCost[rarity];
        }

        public static int GetPriceForEvolve(int rarity) {
            return PriceForEvolve[rarity];
        }

        public static int GetRunesCountForMerge(int rarity) {
            return RunesCountForMerge[rarity];
        }

        public static int GetPriceForAssemble(int rarity) {
            return PriceForAssemble[rarity];
        }

        public static int GetPriceForPrime(int prime) {
            var primePerPremium = 100;
            var priceInPremium = (prime + primePerPremium - 1) / primePerPremium; ;
            return priceInPremium;
        }

        public static int GetPriceForKeys(int keys) {
            var keysInPremium = 5;
            var priceInPremium = keys * keysInPremium;
            return priceInPremium;
        }

        public static int GetPriceForIncreaseRunesInventory(int unitsCount, int startFrom) {
            var startPrize = RuneInventoryIncreaseStartPrice + RuneInventoryIncreasePriceStep * (startFrom);
            var q = (2 * startPrize + (unitsCount - 1) * RuneInventoryIncreasePriceStep) * (unitsCount) / 2;
            return q;
        }

        public static int GetPriceForIncreaseOtherCardInventory(int unitsCount, int startFrom) {
            var startPrize = OtherCardInventoryIncreaseStartPrice + OtherCardInventoryIncreasePriceStep * (startFrom);
            var q = (2 * startPrize + (unitsCount - 1) * OtherCardInventoryIncreasePriceStep) * (unitsCount) / 2;
            return q;
        }
    }
}
