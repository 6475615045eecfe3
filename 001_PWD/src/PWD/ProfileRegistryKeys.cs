/*
 * Keys for flags and counters kept in the profile registry. Most tutorial scenarios come as a
 * pair: a Started or plain flag plus an Index key for the step reached, for example
 * FuseScenarioStarted with FuseScenarioStepIndex. Other keys are counters, such as reroll or video
 * counts, or one-off flags. Values are implicit, so inserting a key shifts the number of every
 * later key.
 */

namespace PWD {
    public enum ProfileRegistryKeys {
        None,
        DemoStepIndex,
        WonScenarioPvp01,
        WonScenarioPvp02,
        FirstCombatScenario,
        WonScenarioPvp03,
        TakeBackScenarioPvp,
        WonScenarioPve01,
        WonScenarioPve02,
        Mine01Taked,
        Mine02Taked,
        CommonBooster,
        RareBooster,
        FuseScenarioStarted,
        FuseScenarioStepIndex,
        EnteredSession,
        UnlockZoneScenarioStarted,
        UnlockZoneScenarioIndex,
        EquipDeckScenarioStarted,
        EquipDeckScenarioIndex,
        DeckCountersScenarioStarted,
        DeckCountersScenarioIndex,
        MapMoveAfterFirstCombatScenario,
        MapMoveAfterFirstCombatScenarioIndex,
        RespawnPveScenario,
        RespawnPveScenarioIndex,
        MineCapturedScenario,
        MineCapturedScenarioIndex,
        EvolveScenarioStarted,
        EvolveScenarioStepIndex,
        ShardsScenarioStarted,
        ShardsScenarioStepIndex,
        RunesScenarioStarted,
        RunesScenarioStepIndex,
        RateUsStarted,
        RateUsStepIndex,
        /// <summary>
        /// The tower and magic limit, upgrade and use keys follow the same flag-plus-Index pattern,
        /// without the Started suffix.
        /// </summary>
        TowerLimit,
        TowerLimitIndex,
        MagicLimit,
        MagicLimitIndex,
        TowerUpgrade,
        TowerUpgradeIndex,
        MagicUse,
        MagicUseIndex,
        HardModeScenarioStarted,
        HardModeScenarioIndex,
        DeckFlyCountersScenarioStarted,
        DeckFlyCountersScenarioIndex,
        BuyBoosterScenarioStarted,
        BuyBoosterScenarioIndex,
        MapChestScenarioStarted,
        MapChestScenarioIndex,
        OpenChestScenarioStarted,
        OpenChestScenarioIndex,
        /// <summary>
        /// Hard-mode win counters are kept apart for Epve and Rpve.
        /// </summary>
        WinEpveHardsCount,
        WinRpveHardsCount,
        CompletedSessionsWithRune,
        RuneWasInserted,
        EpicBattleScenario,
        EpicBattleScenarioIndex,
        VideoRewardsWatched,
        SupersonicLastUpdate,
        DailyFriendHelpCount,
        EpveRerollCount,
        RpveRerollCount,
        PlayerPaid,
        LeagueMineScenario,
        LeagueMineScenarioIndex,
        LeagueMineRatingsScenario,
        LeagueMineRatingsScenarioIndex,
        LeagueWindowScenario,
        LeagueWindowScenarioIndex,
        JobRefreshDailyCount,
        ShopFirstOpening,  // booll value whether shop first time opened
        ChooseThreeDone    // hidden pieces of story popup
    }
}
