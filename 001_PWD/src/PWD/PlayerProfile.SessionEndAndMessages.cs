/*
 * Applies battle outcomes, friend-help rewards, PVP mine notifications and mailbox traffic to the
 * player profile, and turns the profile into bytes for local saves and server commits.
 * UpdateStateAfterSession is the end-of-battle path: it raises card fuse experience, fills the
 * report's resource, bonus and point loot, updates the map point or mine, then feeds tasks, offers
 * and statistics. Server messages enter the incoming queue through NewMessagesArrived and leave it
 * through AcknowledgeMessage, while PushMessageToServer appends to the outgoing queue that
 * EndCommit trims once the server reports which ordinals it processed. A commit is BeginCommit,
 * which marks the data for retry and saves it, followed by EndCommit, which advances the commit
 * ids only on success. Friend-help and PVP handlers find local point state by help id or mining
 * group id and report a mismatch back to the server when the mine has already changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using static Spark;
using UnityEngine;
using PWD;
using Random = System.Random;
using Registry = Spark.Registry;


namespace PWD
{
    public partial class PlayerProfile : IPlayerProfileRandom, IPlayerProfileCommon, IPlayerProfileStatistic
    {
        /// <summary>
        /// Grants the loot a friend earned on this point and marks the point as completed. Epve and
        /// Rpve points roll one loot element per challenge step from 0 through challengeNumber, and
        /// raid points add one resource card per step. Any other state type rolls nothing, leaves
        /// the point untouched and yields an empty array. When loot was applied, the point's
        /// completion count grows by challengeNumber + 1, its visibility is updated, later PVE
        /// spawns are recomputed and the new point state is sent.
        /// </summary>
        private ICardInstance[] FriendHelpCompletePveState(MapPointState state, int challengeNumber)
        {
            var loot = new List<ICardInstance>();

            bool applyLoot = false;
            // Read once, so every roll in this call uses the same boost status even if the boost
            // expires partway through.
            bool boost = BoostManager.IsBoostActive();

            if (state is EpvePointState)
            {
                var pveState = state as EpvePointState;
                // The stored hard-win count is read before the loop and written back once after
                // it; each roll in between sees it offset by the step number.
                int winHardCount = Registry.GetNumberValue(ProfileRegistryKeys.WinEpveHardsCount, 0);
                if (pveState.Loot != null && pveState.Loot.Count > 0)
                {
                    // Step 0 uses the index stored on the point; later steps ask the settings for
                    // the index of that challenge step. Once the index is negative, later steps
                    // skip the lookup and keep the negative value.
                    SecureInt predefinedLootIndex = pveState.PredefinedLootIndex;
                    for (int cNum = 0; cNum <= challengeNumber; cNum++)
                    {
                        if (cNum > 0 && predefinedLootIndex >= 0)
                        {
                            predefinedLootIndex = SettingsStorage.GetPredefinedLootIndexForMapPoint(pveState.PointName, cNum);
                        }

                        // For example, with 4 stored hard wins and challengeNumber 2, the three
                        // rolls are given counts 4, 5 and 6.
                        var lootElement = ConstantData.GetEpveLootElement(pveState.Loot, predefinedLootIndex, pveState.DifficultyMode, winHardCount + cNum, boost, _random);
                        // An empty element or a negative main index means this step yields no
                        // card, while the other steps still roll.
                        if (!lootElement.IsEmpty && lootElement.Main >= 0)
                        {
                            var singleLoot = lootElement.Loot[lootElement.Main];
                            ICardInstance card;
                            // A positive amount means the loot is a number of shards of the card;
                            // otherwise a whole card is created, with fuse experience set to the
                            // total needed for the configured fuse level.
                            if (singleLoot.Amount > 0)
                            {
                                card = CardInstanceHelper.InstantiateCardShards(
                                    singleLoot.Id,
                                    singleLoot.Amount,
                                    CurrencyAction.FriendHelp,
                                    singleLoot.Rarity);
                            }
                            else
                            {
                                card = CardInstanceHelper.InstantiateCardWithRarity(
                                    singleLoot.Id,
                                    singleLoot.Rarity,
                                    CurrencyAction.FriendHelp);
                                card.Upgrades.FuseExp = ConstantData.GetTotalExpForFuse(singleLoot.FuseLevel);
                            }

                            loot.Add(card);
                        }
                    }
                }
                // Only hard points advance the stored count. Continuing the example above, 4 + 2 +
                // 1 stores 7, so the next roll continues the sequence from 7.
                if (pveState.DifficultyMode == DifficultyMode.Hard)
                {
                    winHardCount += challengeNumber + 1;
                    Registry.SetNumberValue(ProfileRegistryKeys.WinEpveHardsCount, winHardCount);
                }
                // Set even when the point has no loot configured, so the completion bookkeeping
                // below still runs.
                applyLoot = true;
            }
            else if (state is RpvePointState)
            {
                var pveState = state as RpvePointState;
                // Same flow as the Epve branch, but reading and writing the Rpve hard-win counter
                // and rolling from the Rpve loot tables.
                int winHardCount = Registry.GetNumberValue(ProfileRegistryKeys.WinRpveHardsCount, 0);
                if (pveState.Loot != null && pveState.Loot.Count > 0)
                {
                    // Negative index handling matches the Epve branch: the per-challenge lookup is
                    // skipped once the index is negative.
                    SecureInt predefinedLootIndex = pveState.PredefinedLootIndex;
                    for (int cNum = 0; cNum <= challengeNumber; cNum++)
                    {
                        if (cNum > 0 && predefinedLootIndex >= 0)
                        {
                            predefinedLootIndex = SettingsStorage.GetPredefinedLootIndexForMapPoint(pveState.PointName, cNum);
                        }

                        var lootElement = ConstantData.GetRpveLootElement(pveState.Loot, predefinedLootIndex, pveState.DifficultyMode, winHardCount + cNum, boost, _random);
                        if (!lootElement.IsEmpty && lootElement.Main >= 0)
                        {
                            var singleLoot = lootElement.Loot[lootElement.Main];
                            ICardInstance card;
                            if (singleLoot.Amount > 0)
                            {
                                card = CardInstanceHelper.InstantiateCardShards(
                                    singleLoot.Id,
                                    singleLoot.Amount,
                                    CurrencyAction.FriendHelp,
                                    singleLoot.Rarity);
                            }
                            else
                            {
                                card = CardInstanceHelper.InstantiateCardWithRarity(
                                    singleLoot.Id,
                                    singleLoot.Rarity,
                                    CurrencyAction.FriendHelp);
                                card.Upgrades.FuseExp = ConstantData.GetTotalExpForFuse(singleLoot.FuseLevel);
                            }

                            loot.Add(card);
                        }
                    }
                }
                // Advances by the number of rolls made, challengeNumber + 1, matching the offsets
                // used inside the loop.
                if (pveState.DifficultyMode == DifficultyMode.Hard)
                {
                    winHardCount += challengeNumber + 1;
                    Registry.SetNumberValue(ProfileRegistryKeys.WinRpveHardsCount, winHardCount);
                }
                applyLoot = true;
            }
            else if (state is RaidPointState)
            {
                var raidState = state as RaidPointState;
                if (raidState.LootResource != null &&
                    raidState.LootResource.Amount > 0)
                {
                    var lootNotScaled = raidState.LootResource;
                    // Works on a copy so the scaling below leaves the amount stored on the point
                    // unchanged.
                    var loot2 = Spark.CloneObject(lootNotScaled);
                    for (int cNum = 0; cNum <= challengeNumber; cNum++)
                    {
                        // Step 0 grants the base amount; each later step compounds the percentage
                        // bonus on the previous step's amount, rounded up.
                        if (cNum > 0)
                        {
                            // With a base of 100 and a 10 percent bonus, steps 0, 1 and 2 yield
                            // 100, 110 and 121.
                            float bounty = (float)loot2.Amount * ConstantData.PercentBonusResourceForRaidChallenge / 100.0f;
                            loot2.Amount = (int)Math.Ceiling(loot2.Amount + bounty);
                        }

                        // Each step gets its own resource card, so a raid with challengeNumber 2
                        // adds three cards.
                        var lootCard = CardInstanceHelper.InstantiateResourceCard(loot2, CurrencyAction.FriendHelp);
                        loot.Add(lootCard);
                    }
                }
                applyLoot = true;
            }

            if (applyLoot)
            {
                // Counts every challenge step as a completion, for example three completions when
                // challengeNumber is 2.
                state.CompleteCount += challengeNumber + 1;

                // One-time or old points disappear once completed; the other points stay on the
                // map as inactive and lower the chance of their level prefab being picked again.
                if (state.CachedInfo.Once || state.CachedInfo.IsOld)
                {
                    HideMapPoint(state, PointVisibilityReason.Complete);
                }
                else
                {
                    ShowPvePoint(state, ShowMapPointType.Inactive, PointVisibilityReason.Complete);
                    ReduceChanceOfLevelPrefab(
                        SettingsStorage.GetMapLevelSettings(state.CachedInfo.LevelName).PrefabName, ConstantData.LevelPrefabChancePercentReduceAfterWin);
                    // Recorded only for points that stay on the map.
                    _lastWinPvePointName = state.PointName;
                }

                // Runs after the visibility change so the spawn planning sees this point in its
                // completed state.
                UpdateAllNextPveSpawn(true);

                SendUpdatePointState(state);
            }

            // Cards are returned rather than added to the collection; the caller attaches them to
            // the reward message.
            return loot.ToArray();
        }

        /// <summary>
        /// Applies a finished session report to the profile. Card experience and point, mine and
        /// rating changes are applied before tasks, context offers and statistics, because the
        /// statistics must see the final profile. Any exception is caught and logged with the last
        /// Step reached, and every step after the failing one is skipped, so a fault here leaves
        /// the profile partly updated.
        /// </summary>
        public void UpdateStateAfterSession(
            SessionEndReport report,
            SessionEndServerResult result,
            bool aborted,
            SessionRewardMode rewardMode)
        {
            // Progress marker written before risky calls; only the catch block reads it, to show
            // where processing stopped.
            float Step = 0;
            try
            {
                Step = 1;
                // Done before anything else, so the session counts as confirmed even if a later
                // step throws.
                ConfirmSession(report.SessionUid);
                Step = 1.1f;
                MapPointState state = GetPointState(report.PointName);
                Step = 2;

                // Sessions fought on a friend's point skip fuse experience, completion counts,
                // point, mine and rating updates and unlocks, and only grant experience and the
                // help counter in the else branch below.
                bool isFriendHelp = state.CachedInfo.Type == MapPointType.FriendPve;

                // Apply increased FuseExp (regardless of win or lose)
                if (!isFriendHelp)
                {
                    // Fuse experience from the session is applied whether the session was won or
                    // lost.
                    foreach (var cardChange in report.CardChanges)
                    {
                        var card = Collection.GetCardByUniqueId(cardChange.CardUniqueId);
                        // A card missing from the collection logs every card the collection holds,
                        // to help diagnose the mismatch, and is then skipped without stopping the
                        // other changes.
                        if (card == null)
                        {
                            Log.Error(LogChannels.Core, "Card is null in UpdateStateAfterSession id={0} diag={1}",
                                      cardChange.CardUniqueId,
                                      cardChange.Diagnostics);
                            foreach (var card2 in Collection.InternalAllCards)
                            {
                                Log.Error(LogChannels.Core, card2.TypeId + " " + card2.UniqueId);
                            }
                            continue;
                        }

                        // Only an increase is applied, so a stale or lower value from the report
                        // never lowers a card's experience.
                        if (cardChange.NewFuseExp > card.Upgrades.FuseExp)
                        {
                            // Apply fuse exp change
                            card.Upgrades.FuseExp = cardChange.NewFuseExp;
                            _statisticProvider.CardLevelUpEvent(card, Collection.GetCardIsSharedMask(card));
                            // Raises the tutorial trigger once experience reaches the minimum for
                            // evolving a card of this rarity.
                            if (card.Upgrades.FuseExp >= ConstantData.GetMinFuseExpForEvolve(card.Upgrades.Rarity))
                            {
                                SetTutorialTrigger(TutorialHelperTriggers.CanEvolveCard);
                            }
                        }
                    }
                }

                // Session-end triggers fire only for Normal reward mode.
                if (rewardMode == SessionRewardMode.Normal)
                {
                    Step = 3;
                    FireSessionEndTriggers(report);
                }

                // Fill-in the primary resource reward amount and send statistics
                SessionReportFillResourceLoot(report, rewardMode);

                // Bonus loot also takes the server result, unlike the resource loot call above it.
                SessionReportFillBonusLoot(report, result, rewardMode);

                Step = 12;
                // Adds a loot card for an own win on an Epve or Rpve point; it does nothing for
                // other point types or results.
                SessionReportFillPointLoot(report, state, rewardMode);

                Step = 13;
                // Add Prime to client if in sessions
                if (report.BonusPrime > 0)
                {
                    Step = 14;
                    // In Normal mode the prime goes straight into the profile's resources; any
                    // other mode sends it as a reward mail instead.
                    var prime = PlayerResource.CreatePrime(report.BonusPrime);
                    // Gain resources directly to the profile if we are not in mailbox mode
                    if (rewardMode == SessionRewardMode.Normal)
                    {
                        Resources.UpdateResource(prime, CurrencyAction.SessionReward);
                    }
                    else
                    {
                        AddRewardMessage(
                            CardInstanceHelper.InstantiateResourceCard(prime, CurrencyAction.SessionReward),
                            SessionWinMailMessage);
                    }
                }

                if (!isFriendHelp)
                {
                    Step = 16;
                    if (report.Result == SessionResult.Win)
                    {
                        Step = 17;
                        // Counts only the player's own wins; friend-help sessions are excluded by
                        // the outer branch.
                        state.CompleteCount++;

                        // When the player has reached the minimum daily-reward level, winning this
                        // point while the daily reward index is still 0 makes the next daily
                        // reward due now.
                        if (Level >= ConstantData.MinDailyRewardPlayerLevel && state.PointName == "Zone05_1/rPvE" &&
                            _data.CurrentDailyRewardIndex == 0)
                        {
                            _data.NextDailyRewardTime = DailyRewardCurrentTime;
                        }
                    }

                    Step = 18;
                    // Story points track plays, wins and losses; a win hides the point and sends
                    // its new state, while a loss leaves it visible.
                    if (state is StoryPointState)
                    {
                        Step = 19;
                        StoryPointState story = state as StoryPointState;
                        story.PlayCount += 1;
                        if (report.Result == SessionResult.Win)
                        {
                            story.WinCount++;
                            HideMapPoint(state, PointVisibilityReason.Complete);
                            SendUpdatePointState(state);
                        }
                        else
                        {
                            story.LossCount++;
                        }
                    }
                    else if (state is RaidPointState || state is RpvePointState || state is EpvePointState)
                    {
                        // Raid, Rpve and Epve points are updated by a shared helper; other point
                        // types reach no point update here.
                        SessionProcessUpdatePvePoints(report, state);
                    }


                    // Only regular PVP attacks change the cached rating; league sessions are left
                    // out.
                    if (report.Mode == SessionMode.PvpAttack) // The logic is not applied to pvp league currently
                    {
                        Step = 26;
                        _data.PvpSessionsPlayed++;

                        report.OldPvpRating = _data.CachedPvpRating;
                        // The new rating is the cached rating plus the server's change, for
                        // example 1500 + (-20) gives 1480; both values are kept on the report for
                        // later use.
                        report.NewPvpRating = _data.CachedPvpRating + result.PvpRatingChange;

                        Log.Info(LogChannels.Core, "PVP rating change {0} -> {1}", report.OldPvpRating, report.NewPvpRating);
                        Step = 27;
                        SetPvpRating(report.NewPvpRating);
                    }

                    if (report.Mode == SessionMode.PvpAttack && report.Result == SessionResult.Win)
                    {
                        Step = 28;
                        // A won mine is first hidden, then shown again as the player's own with
                        // the mining group the server returned.
                        var mine = GetMinePointState(report.PointName);
                        HideMine(mine, PointVisibilityReason.WonPvp);
                        Step = 29;
                        ShowOwnMine(CurrentTime, mine, result.NewMiningGroup, PointVisibilityReason.WonPvp, true);

                        Step = 30;
                        // Counts the visible mines in the Mining state, which includes the one
                        // just taken, and reports that total to the task manager.
                        int mineCount = 0;
                        foreach (MinePointState s in _data.MinesState.Points)
                        {
                            if (s.Visibility == MapPointVisibility.Visible && s.MineState == MineState.Mining)
                                mineCount += 1;
                        }

                        Step = 31;
                        TaskManager.MinesUnderControl(mineCount);
                    }

                    if (report.Mode == SessionMode.PvpLeague && report.Result == SessionResult.Win)
                    {
                        Step = 31.3f;
                        var mine = GetLeagueMinePointState(report.PointName);
                        HideLeagueMine(mine, PointVisibilityReason.WonPvp);
                        Step = 31.4f;
                        // The state is set before ShowLeagueMine, so the league mine reappears
                        // waiting for fresh information.
                        mine.MineState = LeagueMineState.WaitingInfo;
                        ShowLeagueMine(mine, mine.Group, PointVisibilityReason.WonPvp);
                        Step = 31.5f;
                    }

                    Step = 32;
                    // Experience is granted for wins and losses alike.
                    Resources.UpdateResource(ResourceTypes.Exp, (int)report.ExpBonus, CurrencyAction.Temporary);

                    if (report.Result == SessionResult.Win)
                    {
                        Step = 33;
                        // Unlocks configured on the point are applied only on a win.
                        ProcessWinUnlocks(state.CachedInfo.Unlocks);
                    }

                    Step = 34;
                    // Saves the profile once all point and resource changes for an own session are
                    // in place.
                    SaveLocal();
                }
                else
                {
                    Step = 40;
                    // Friend-help sessions still earn the session experience.
                    Resources.UpdateResource(ResourceTypes.Exp, (int)report.ExpBonus, CurrencyAction.Temporary);

                    Step = 40.1f;
                    if (report.Result == SessionResult.Win)
                    {
                        // The daily help counter grows only when the help message for this help id
                        // was actually removed, so a repeated report for the same help does not
                        // count twice.
                        if (HelpFriendMsgRemove(report.FriendHelpId))
                        {
                            var friendHelpCount = 0;
                            // A counter missing from the registry is treated as 0, so the first
                            // help of the period stores 1.
                            if (!Core.PlayerProfile.Registry.GetNumberValue(ProfileRegistryKeys.DailyFriendHelpCount, out friendHelpCount))
                            {
                                friendHelpCount = 0;
                            }
                            friendHelpCount++;

                            Core.PlayerProfile.Registry.SetNumberValue(ProfileRegistryKeys.DailyFriendHelpCount, friendHelpCount);

                            if (ChangeListener != null)
                            {
                                ChangeListener.UpdateUIMessages();
                            }
                        }

                    }

                    SaveLocal();
                }
                
                Step = 38;
                // Task and offer progress is fed for wins and losses; any other result reaches
                // neither manager.
                if (report.Result == SessionResult.Win)
                {
                    TaskManager.WinLevel(report.Mode, report.DifficultyMode, report.Difficulty, report.ChallengeNumber, report.StartPlayerHp, report.PlayerHp, report.AllEntities);
                    _contextOfferManager.WinLevel(report.LevelName);
                }
                else if (report.Result == SessionResult.Loss)
                {
                    TaskManager.LossLevel(report.Mode, report.ChallengeNumber);
                    _contextOfferManager.LossLevel(report.ChallengeNumber, report.AllEntities);
                }
                // The offer manager's session is closed only for a win or a loss.
                if (report.Result == SessionResult.Win || report.Result == SessionResult.Loss)
                {
                    _contextOfferManager.EndSession();
                }

                Step = 38.1f;

                // The deck event yields the deck type that the battle-finish event then records
                // with the report.
                string deckType = _statisticProvider.CurrentDeckEvent(report.BattleUid, report.Deck);
                _statisticProvider.BattleFinishEvent(state, report, aborted, deckType);
                // Statistics must be sent after all profile updates are complete
                if (report.Result == SessionResult.Win && report.Mode == SessionMode.PvpAttack)
                {
                    Step = 39;
                    // Logs the capture with the storage level of the mining group the server
                    // assigned after the win.
                    _statisticProvider.MineCapturedEvent(report, (int)result.NewMiningGroup.State.ResourceStorage.Level);
                }
                else if (report.Result == SessionResult.Win && report.Mode == SessionMode.PvpLeague)
                {
                    Step = 39.1f;
                    Debug.LogWarning("fixme implement statistics");
                }
                Step = 41;
            }
            catch(Exception e)
            {
                // Swallows the exception after logging it, so callers carry on as if the update
                // had finished.
                Log.Error(LogChannels.Core, "line: " + Step + " exception: " + e.ToString());
            }
        }

        // An own win on a replayable or endless point rolls its loot slots as a friend's help does
        private void SessionReportFillPointLoot(SessionEndReport report, MapPointState state, SessionRewardMode rewardMode)
        {
            // Exactly one of these casts succeeds for a PVE point; both are null for any other
            // point type.
            var epve = state as EpvePointState;
            var rpve = state as RpvePointState;
            if (report.Result != SessionResult.Win || (epve == null && rpve == null))
            {
                return;
            }
            // Epve and Rpve points keep separate hard-win counters, picked by the point's type.
            var hardWinsKey = epve != null ? ProfileRegistryKeys.WinEpveHardsCount : ProfileRegistryKeys.WinRpveHardsCount;
            int winHardCount = Registry.GetNumberValue(hardWinsKey, 0);
            SecureInt predefinedLootIndex = epve != null ? epve.PredefinedLootIndex : rpve.PredefinedLootIndex;
            // Matches the friend-help path: a challenge above 0 uses that challenge's predefined
            // index, unless the point's own index is negative.
            if (report.ChallengeNumber > 0 && predefinedLootIndex >= 0)
            {
                predefinedLootIndex = SettingsStorage.GetPredefinedLootIndexForMapPoint(state.PointName, report.ChallengeNumber);
            }
            bool boost = BoostManager.IsBoostActive();
            // A single roll with the stored count, with no per-step offset, because an own session
            // covers one challenge.
            var lootElement = epve != null
                ? ConstantData.GetEpveLootElement(epve.Loot, predefinedLootIndex, state.DifficultyMode, winHardCount, boost, _random)
                : ConstantData.GetRpveLootElement(rpve.Loot, predefinedLootIndex, state.DifficultyMode, winHardCount, boost, _random);
            // The counter advances on a hard win before the emptiness check, so it grows even when
            // the roll yields no card.
            if (state.DifficultyMode == DifficultyMode.Hard)
            {
                Registry.SetNumberValue(hardWinsKey, winHardCount + 1);
            }
            if (lootElement.IsEmpty || lootElement.Main < 0)
            {
                return;
            }
            // Card creation follows the same shards-or-card rule as FriendHelpCompletePveState.
            var card = InstantiateRewardLootCard(lootElement.Loot[lootElement.Main], epve != null ? CurrencyAction.EpveLoot : CurrencyAction.RpveLoot);
            // Direct mode puts the card into the collection and lists it on the report; any other
            // mode sends it as a reward mail instead.
            if (rewardMode == SessionRewardMode.Direct)
            {
                Collection.AddCard(card);
                report.ReceivedLoot.Add(card);
            }
            else
            {
                AddRewardMessage(card, SessionWinMailMessage);
            }
        }

        /// <summary>
        /// Creates card instance for the given reward loot element
        /// </summary>
        public static ICardInstance InstantiateRewardLootCard(LootElement lootElement, CurrencyAction action)
        {
            // A positive amount creates that many shards of the card; otherwise a whole card is
            // made and given the total fuse experience for the configured fuse level.
            if (lootElement.Amount > 0)
            {
                var resCard = CardInstanceHelper.InstantiateCardShards(
                    lootElement.Id,
                    lootElement.Amount,
                    action,
                    lootElement.Rarity);
                return resCard;
            }
            else
            {
                var card = CardInstanceHelper.InstantiateCardWithRarity(
                    lootElement.Id,
                    lootElement.Rarity,
                    action);
                card.Upgrades.FuseExp = ConstantData.GetTotalExpForFuse(lootElement.FuseLevel);                
                return card;
            }
        }
        #region IPlayerProfile implementation

        /// <summary>
        /// Produces the profile bytes used for local saves and commits. Point containers are packed
        /// and the loot data is serialized into its own field before the versioned wrapper is
        /// serialized, so both appear in the result. Every call bumps the version sequence.
        /// </summary>
        public byte[] Serialize()
        {
            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();

            // Elapsed milliseconds are recorded after each stage and logged together; the values
            // are cumulative, not per stage.
            var timestamps = new List<long>();
            
            _data.MinorVersion = 1;

            foreach (var contaner in _data.PointsContainers())
            {
                // Each point container is packed first so its current state is part of the
                // serialized data.
                contaner.Pack();
            }

            timestamps.Add(sw.ElapsedMilliseconds);

            // Missing loot data is replaced by an empty instance so a serialized loot block is
            // always written.
            if (_data.LootData == null)
            {
                _data.LootData = new PlayerProfileLootData();
            }
            _data.SerializedLootData = Spark.SerializeNoCompression(_data.LootData);

            timestamps.Add(sw.ElapsedMilliseconds);

            // The sequence is increased before serializing, so the returned bytes carry the new
            // value.
            _versionedData.Version.Sequence++;
            var serialized = Spark.SerializeNoCompression(_versionedData);

            timestamps.Add(sw.ElapsedMilliseconds);
            Log.Info(LogChannels.Core, "Profile serialization timestamps: {0}", string.Join(" ", timestamps.Select(t=>t.ToString()).ToArray()));

            return serialized;
        }

        /// <summary>
        /// Starts a commit by flagging the data for retry and saving the serialized bytes locally.
        /// The flag stays set in the saved copy until EndCommit succeeds, so a commit interrupted
        /// at any point after this save is retried.
        /// </summary>
        public void BeginCommit(out byte[] serialized)
        {
            _versionedData.RetryCommit = true;
            // Stamps the current major data version into the commit's version block.
            _versionedData.Version.ProfileMajorDataVersion = PlayerProfileData.PROFILE_DATA_MAJOR_VERSION;
            Log.Info(LogChannels.Ngui, "Committing profile CB:{0} CC:{1}", _versionedData.Version.BaseCommitId, _versionedData.Version.CommitId);

            EnqueueSocialIds();

            Collection.InternalBeginCommit();
            serialized = Serialize();
            // The bytes returned to the caller are the same bytes saved locally.
            DoSaveLocal(serialized);
        }

        /// <summary>
        /// On success the committed id becomes the base, a fresh id is generated for the next
        /// commit, the retry flag is cleared, and outgoing messages the server has processed are
        /// dropped before saving. A failed commit changes nothing, so RetryCommit stays set.
        /// </summary>
        public void EndCommit(bool success, int lastProcessedClientMessageOrdinal)
        {
            if (success)
            {
                _versionedData.Version.BaseCommitId = _versionedData.Version.CommitId;
                _versionedData.Version.CommitId = VersionedPlayerProfileData.GenerateCommitId();
                _versionedData.RetryCommit = false;

                Log.Info(LogChannels.Core, "Client messages up to {0} are processed by server ( current ordinal is {1} )", lastProcessedClientMessageOrdinal, _data.LastOutgoingMessageOrdinal);
                // Drops outgoing messages up to the ordinal the server reports as processed;
                // messages after it stay queued for the next commit.
                _data.OutgoingMessageQueue.RemoveUpTo(lastProcessedClientMessageOrdinal);

                SaveLocal();

                Log.Info(LogChannels.Ngui, "New profile CommitId is {0}", _versionedData.Version.CommitId);
            }
        }

        /// <summary>
        /// Replaces the profile data with a copy from the server. The base commit id is taken from
        /// the server and a new local commit id is generated, so later commits build on the
        /// replaced data.
        /// </summary>
        public void ReplaceProfile(PlayerProfileData data, string baseCommitId)
        {
            _versionedData.Version.Sequence++;
            _versionedData.Version.BaseCommitId = baseCommitId;
            _versionedData.Version.CommitId = VersionedPlayerProfileData.GenerateCommitId();
            _versionedData.Data = data;

            // The raw data is upgraded before it is unpacked and the transient data filled, and
            // the loaded-profile upgrade runs only after both.
            UpgradeRawProfile(_versionedData);

            UnpackInternalData(_versionedData.Data);

            FillTransientData();

            UpgradeLoadedProfile();
            TrySetAutomaticName();
            ForceResendSocialIds();

            TimeOfferManager.Reset();
        }

        public SessionMode GetPointSessionMode(string pointName)
        {
            var pointState = GetPointState(pointName);
            return pointState.SessionMode;
        }

        public MapPointType GetPointType(string pointName)
        {
            var pointState = GetPointState(pointName);
            return pointState.CachedInfo.Type;
        }

        /// <summary>
        /// Merges freshly fetched mailbox messages into the incoming queue and schedules a save. An
        /// empty list returns at once and schedules no save.
        /// </summary>
        public void NewMessagesArrived(List<MailboxMessageContainer> messages)
        {
            if (messages.Count == 0)
            {
                return;
            }

            foreach (var message in messages)
            {
                // Every message is prepared before logging and merging.
                message.Prepare();
            }

            var sb = new StringBuilder();
            sb.AppendFormat("Fetched {0} messages\n", messages.Count);
            foreach (var message in messages)
            {
                sb.AppendFormat("  {0} : {1}\n", message.OrdinalNumber, message.Message);
            }
            Log.Info(LogChannels.Core, sb.ToString());

            var lastOldOrdinal = _data.IncomingMessageQueue.GetLastOrdinal();
            // The last processed ordinal is passed to the merge, and the returned count is what
            // the log reports as received.
            var count = _data.IncomingMessageQueue.Merge(messages, _data.LastIncomingMessageOrdinal);
            var lastOrdinal = _data.IncomingMessageQueue.GetLastOrdinal();

            Log.Info(LogChannels.Core, "Received {0} messages, ordinal {1} --> {2}, last processed {3}",
                count, lastOldOrdinal, lastOrdinal, _data.LastIncomingMessageOrdinal);

            SaveLocalDeferred();
        }

        public MailboxMessageContainer GetFirstMessage()
        {
            return _data.IncomingMessageQueue.GetFirstMessage();
        }

        public int IncomingMessagesCount()
        {
            return _data.IncomingMessageQueue.Messages.Count;
        }

        /// <summary>
        /// Removes a handled message from the incoming queue and records its ordinal as the last
        /// processed one, which later NewMessagesArrived calls pass to the merge.
        /// </summary>
        public void AcknowledgeMessage(MailboxMessageContainer msg)
        {
            _data.IncomingMessageQueue.RemoveMessage(msg);
            Log.Info(LogChannels.Ngui, "ACKed message message {0} {1}", msg.OrdinalNumber, msg.Message.ToString());

            _data.LastIncomingMessageOrdinal = msg.OrdinalNumber;
            SaveLocalDeferred();
        }

        void RemoveOutgoingMessages(Func<MailboxMessage, bool> func)
        {
        }

        /// <summary>
        /// Queues a message for the server under the current outgoing ordinal, then advances the
        /// counter, so an ordinal of 5 is used by this message and the next one gets 6.
        /// </summary>
        public void PushMessageToServer(MailboxMessage message)
        {
            var cont = MailboxMessageContainer.WrapMessage(message, _data.LastOutgoingMessageOrdinal);
            ++_data.LastOutgoingMessageOrdinal;

            _data.OutgoingMessageQueue.Messages.Add(cont);
        }

        public void SetTutorialTrigger(TutorialHelperTriggers trigger, float? value = null)
        {
            Tutorial.SetTrigger(trigger, value);
        }

        #endregion

        #region IPlayerProfileRandom implementation
        
        /// <summary>
        /// Raises the fuse experience of the boss card that guarded a mine, using the waves
        /// defended, the total waves and the attacker's level. The fuse level computed here appears
        /// only in the log line.
        /// </summary>
        private void UpdateBossDefenseExp(ICardInstance bossCard, PvpAttackMessage attack)
        {
            float exp = ConstantData.GetBossExpAfterDefense(attack.Report.WavesDefended, attack.Report.WavesTotal, attack.AttackerLevel);
            float newExp = CardInstanceHelper.GetResultFuseExp(bossCard, Level, exp, true);
            var lv = ConstantData.GetFuseLevel(newExp, false);
            Log.Info(LogChannels.Core, "Defense boss exp (+{4}) : ({0}, {1}) -> ({2}, {3})", bossCard.Upgrades.FuseLevel, bossCard.Upgrades.FuseExp, lv, newExp, exp);
            bossCard.Upgrades.FuseExp = newExp;
            _statisticProvider.CardLevelUpEvent(bossCard, Collection.GetCardIsSharedMask(bossCard));
        }

        /// <summary>
        /// Handles a friend-help expiry by finding the point that carries the expired help id. A
        /// visible point gets a stored UI message filled with its point data; any matched point has
        /// its help id and finish time cleared and its state sent. With no matching point, the help
        /// is cancelled by id instead. The profile is saved in both cases.
        /// </summary>
        private void ProcessFriendHelpExpiredMessage(FriendHelpExpiredMessage msg)
        {
            MapPointState state = null;

            foreach (var pointState in FriendHelpPointStates)
            {
                if (pointState.FriendHelpId == msg.HelpId)
                {
                    state = pointState;
                    break;
                }
            }

            if (state != null)
            {
                // Only a visible point shows the expiry to the player; a hidden point is still
                // cleared below.
                if (state.Visibility == MapPointVisibility.Visible)
                {

                    msg.PointName = state.PointName;
                    msg.PointDifficultyMode = state.DifficultyMode;
                    msg.PointSessionMode = state.SessionMode;
                    msg.PointDifficultyLevel = state.BattleDifficulty;

                    NewStoredUIMessage(new StoredUiMessage(MailboxMessageContainer.WrapMessage(msg, 0),
                        msg.CreatedUtc));

                    if (ChangeListener != null)
                    {
                        ChangeListener.UpdateUIMessages();
                    }
                }
                state.FriendHelpId = null;
                // Resets the finish time to the default DateTime value.
                state.FriendHelpFinishTime = new DateTime();

                // The stored friend-help point list is reset because this point no longer carries
                // a help id.
                _friendHelpPointStates = null;

                SendUpdatePointState(state);
            }
            else
            {
                // If zone was unlocked and friend help was cancelled, the logic of resetting the timer does not work
                CancelFriendHelp(msg.HelpId);
            }

            SaveLocal();
        }

        /// <summary>
        /// Handles a friend's reward for helping on a point. Loot is granted only when a visible
        /// point carries the help id; the message is filled with that point's data and the loot,
        /// then stored for the UI. A point that is missing or not visible cancels the help instead.
        /// The profile is saved either way.
        /// </summary>
        private void ProcessFriendHelpRewardMessage(FriendHelpRewardMessage msg)
        {
            MapPointState state = null;

            foreach (var pointState in FriendHelpPointStates)
            {
                if (pointState.FriendHelpId == msg.HelpId)
                {
                    state = pointState;
                    break;
                }
            }

            if (state != null && state.Visibility == MapPointVisibility.Visible)
            {
                if (msg.Loot == null)
                {
                    // A message that arrives without a loot list gets an empty one, so the rewards
                    // can be appended.
                    msg.Loot = new List<RegularCardInstance>();
                }

                msg.PointName = state.PointName;
                msg.PointDifficultyMode = state.DifficultyMode;
                msg.PointSessionMode = state.SessionMode;
                msg.PointDifficultyLevel = state.BattleDifficulty;

                // Completes the point for challenges 0 through msg.ChallengeNumber; each card is
                // cast to RegularCardInstance, and a card of any other type is stored as null.
                msg.Loot.AddRange(FriendHelpCompletePveState(state, msg.ChallengeNumber).Select(c => c as RegularCardInstance));

                NewStoredUIMessage(new StoredUiMessage(MailboxMessageContainer.WrapMessage(msg, 0), msg.CreatedUtc));

                if (ChangeListener != null)
                {
                    ChangeListener.UpdateUIMessages();
                }

            }
            else
            {
                // The same situation as above -- pve could have been unlocked and friend help cancelled
                CancelFriendHelp(msg.HelpId);
            }

            SaveLocal();
        }

        /// <summary>
        /// Applies a server PVP notification to a mine point. Each message type checks that the
        /// local mine still matches the message before applying it; a mismatch sets doResend, and
        /// the current mine state is then reported back to the server. Every branch first returns
        /// early when the point has become a league mine, which skips the UI refresh and the save
        /// at the end.
        /// </summary>
        void ProcessAttackMessage(PvpAttackMessage attack)
        {
            bool doResend = false;
            MinePointState mine;
            string pointName;

            #region Process mines refresh and change
            // Process opponent change for mine
            // Handle refreshing opponent in panel
            if (attack.IsOpponentRefresh || attack.Type == PvpAttackMessageType.OpponentRefresh)
            {
                pointName = attack.NewMiningGroup.PointName;
                if (CheckIfMineWasConverted(pointName))
                {
                    // Mine on this point was converted into league mine. Just ignoring attack.
                    return;
                }

                mine = GetMinePointState(pointName);
                // The refresh applies only while the mine is still a PVP target showing the same
                // mining group; otherwise the mismatch is reported.
                if (mine.MineState == MineState.PvpTarget && mine.MiningGroup.Id == attack.NewMiningGroup.Id)
                {
                    Log.Info(LogChannels.Core, "Refreshed opponent on point {0}", mine.PointName);
                    ShowOpponentMine(
                        mine,
                        attack.NewMiningGroup,
                        PvpOpponentKind.Remote,
                        PointVisibilityReason.ZoneUnlock,
                        false);
                }
                else
                {
                    doResend = true;
                }
            }
            // Handle attack against bot
            else if (attack.Type == PvpAttackMessageType.SpawnBot)
            {
                pointName = attack.NewMiningGroup.PointName;
                if (CheckIfMineWasConverted(pointName))
                {
                    // Mine on this point was converted into league mine. Just ignoring attack.
                    return;
                }

                mine = GetMinePointState(pointName);
                // In case of game-creation bot, this may trigger this error
                // FIXED: FindOpponentMessage now is sent since connection is restored
                if (_data.PriorityPvpAssignments.IndexOf(pointName) == -1)
                {
                    Log.Error(LogChannels.Core, "Opponent not found in pvp assigments");
                }

                // When the message asks for point data, the bot is placed one level above the
                // current storage level and the level is sent back to the server after the bot is
                // added.
                var pointData = attack.NeedSendPointData;

                int nextLevel = 0;
                int level = 0;
                if (mine.MiningGroup != null)
                {
                    var curLevel = mine.MiningGroup.State.ResourceStorage.Level;
                    if (pointData)
                    {
                        nextLevel = curLevel + 1;
                    }
                    else if (curLevel > 1)
                    {
                        int maxLevel = int.MaxValue; // no coef if player level over 90
                        // At level 90 and above no cap is applied.
                        if (Level < 90)
                        {
                            maxLevel = (int)(Level + ConstantData.GetPvpMineLevelMaxDifference(Level));
                        }
                        level = Mathf.Min(curLevel, maxLevel) - 1;
                    }
                    else
                       level = curLevel;
                }
                

                AddBotToPoint(mine, PointVisibilityReason.ZoneUnlock, nextLevel, level);
                Log.Info(LogChannels.Core, "Added PVP bot on mine point {0} because no remote opponent found", pointName);

                if (pointData)
                {
                    PushMessageToServer(new ClientNotificationMessage
                    {
                        Notification = ClientNotification.UpdatePointData,
                        StringValue = pointName,
                        Value = (int)mine.MiningGroup.State.ResourceStorage.Level
                    });
                }

                SendRivalRepickedStatistic(pointName);
                _statisticProvider.RivalRepickedEvent();
            }
            // Handle opponent matched
            else if (attack.Type == PvpAttackMessageType.OpponentMatch)
            {
                pointName = attack.NewMiningGroup.PointName;
                if (CheckIfMineWasConverted(pointName))
                {
                    // Mine on this point was converted into league mine. Just ignoring attack.
                    return;
                }

                mine = GetMinePointState(pointName);
                var opponent = attack.NewMiningGroup;
                // In case of game-creation bot, this may trigger this error
                // FIXED: FindOpponentMessage now is sent since connection is restored
                if (_data.PriorityPvpAssignments.IndexOf(pointName) == -1)
                {
                    Log.Error(LogChannels.Core, "Opponent not found in pvp assigments");
                }

                // An owner id of 0 is shown as a fake opponent; any other owner is shown as a
                // remote one.
                var kind = opponent.OwnerPlayerId == 0 ? PvpOpponentKind.Fake : PvpOpponentKind.Remote;
                ShowOpponentMine(mine, opponent, kind, PointVisibilityReason.ZoneUnlock, true);
                Log.Info(LogChannels.Core, "Added PVP opponent to mine {0} from priority list", pointName);

                SendRivalRepickedStatistic(pointName);
                _statisticProvider.RivalRepickedEvent();
            }
            // Handle opponent previous group changed
            else if (attack.Type == PvpAttackMessageType.GroupChange)
            {
                pointName = attack.NewMiningGroup.PointName;
                if (CheckIfMineWasConverted(pointName))
                {
                    // Mine on this point was converted into league mine. Just ignoring attack.
                    return;
                }

                mine = GetMinePointState(pointName);
                // Applied only if the target still shows the previous group at the same sequence
                // index, so an older update cannot overwrite a newer one.
                if (mine.MineState == MineState.PvpTarget &&
                    mine.MiningGroup.Id == attack.PrevMiningGroupId &&
                    mine.MiningGroup.State.SequenceIdx == attack.PrevMiningGroupSequenceIdx)
                {
                    Log.Info(LogChannels.Core, "Mining group updated on point {0}", mine.PointName);
                    ShowOpponentMine(
                        mine,
                        attack.NewMiningGroup,
                        PvpOpponentKind.Fake,
                        PointVisibilityReason.ZoneUnlock,
                        false);
                }
                else
                {
                    doResend = true;
                }
            }
            // Handle own mine level changed
            else if (attack.Type == PvpAttackMessageType.ReduceMineLevel)
            {
                pointName = attack.NewMiningGroup.PointName;
                if (CheckIfMineWasConverted(pointName))
                {
                    // Mine on this point was converted into league mine. Just ignoring attack.
                    return;
                }

                mine = GetMinePointState(pointName);
                // Applied only while the player still mines with the same group; the mine is
                // hidden and shown again with the reduced group, and the player gets a UI message.
                if (mine.MineState == MineState.Mining &&
                    mine.MiningGroup.Id == attack.NewMiningGroup.Id)
                {

                    Log.Info(LogChannels.Core, "Reduce mining group level on point {0}", mine.PointName);
                    HideMine(mine, PointVisibilityReason.WonPvp);
                    ShowOwnMine(
                        CurrentTime,
                        mine,
                        attack.NewMiningGroup,
                        PointVisibilityReason.WonPvp);

                    NewStoredUIMessage(new StoredUiMessage(MailboxMessageContainer.WrapMessage(attack.CreateReduceMineLevelMessage(), 0), attack.AttackTimeUTC));
                }
                else
                {
                    doResend = true;
                }
            }
            // Handle own mine merged
            else if (attack.Type == PvpAttackMessageType.GroupMerge)
            {
                pointName = attack.NewMiningGroup.PointName;
                if (CheckIfMineWasConverted(pointName))
                {
                    // Mine on this point was converted into league mine. Just ignoring attack.
                    return;
                }

                mine = GetMinePointState(pointName);
                // A merge must match both the previous group id and its sequence index before it
                // is applied.
                if (mine.MineState == MineState.Mining &&
                    mine.MiningGroup.Id == attack.PrevMiningGroupId &&
                    mine.MiningGroup.State.SequenceIdx == attack.PrevMiningGroupSequenceIdx)
                {

                    Log.Info(LogChannels.Core, "Mining group merged on point {0}, prevGroupId={1}, newGroupId={2}, opponentWin={3}", mine.PointName, attack.PrevMiningGroupId, attack.NewMiningGroup.Id, attack.Report.Result==SessionResult.Win);
                    // If the opponent won, the mine passes to the new group as an opponent mine
                    // and the loss is recorded; otherwise the player keeps the mine under the
                    // merged group.
                    if (attack.Report.Result == SessionResult.Win)
                    {
                        var previousPointLevel = mine.MiningGroup.State.ResourceStorage.Level;
                        ShowOpponentMine(
                            mine,
                            attack.NewMiningGroup,
                            PvpOpponentKind.Remote,
                            PointVisibilityReason.LostPvp);

                        SendUpdateMiningState();
                        SetTutorialTrigger(TutorialHelperTriggers.CaptureMine);
                        SendMineLostStatistic(pointName, mine);
                        _statisticProvider.MineLostEvent(attack.Report, attack.NewMiningGroup, previousPointLevel);

                    }
                    else
                    {
                        HideMine(mine, PointVisibilityReason.WonPvp);
                        ShowOwnMine(
                            CurrentTime,
                            mine,
                            attack.NewMiningGroup,
                            PointVisibilityReason.WonPvp);
                    }

                    // Battles against fake opponents produce no UI message.
                    if (attack.Report.OpponentKind != PvpOpponentKind.Fake)
                    {
                        NewStoredUIMessage(new StoredUiMessage(MailboxMessageContainer.WrapMessage(attack.CreateDisplayMessage(), 0), attack.AttackTimeUTC));
                    }
                }
                else
                {
                    doResend = true;
                }
            }
            #endregion
            else
            {
                #region Process mine capture
                // Any other message type is treated as an attack result on the mine named in the
                // report.
                pointName = attack.Report.PointName;
                if (CheckIfMineWasConverted(pointName))
                {
                    // Mine on this point was converted into league mine. Just ignoring attack.
                    return;
                }

                mine = GetMinePointState(pointName);

                // A locked mine is not changed, and its state is reported back to the server.
                if (mine.Visibility != MapPointVisibility.Visible)
                {
                    Log.Warning(LogChannels.Core, "Received win on mine {0}, however it is locked, ignoring", pointName);
                    doResend = true;
                }

                if (!doResend && mine.MineState == MineState.Mining)
                {
                    // A defended attack is always applied, while an opponent's win is applied only
                    // if the win was against the group the player is still mining with.
                    if (attack.Report.Result != SessionResult.Win || mine.MiningGroup.Id == attack.NewMiningGroup.Id)
                    {
                        // The boss guarding the mine gets its defense experience and is then
                        // removed from the mine, whatever the result.
                        var card = Collection.GetBossOnMine(mine.PointName);
                        if (card != null)
                        {
                            UpdateBossDefenseExp(card, attack);
                            DeassignCardFromMine(mine.PointName);
                        }

                        if (attack.Report.Result == SessionResult.Win)
                        {
                            var result = mine;
                            // Read before ShowOpponentMine replaces the mining group, so the loss
                            // event records the level the player had.
                            var previousPointLevel = mine.MiningGroup.State.ResourceStorage.Level;
                            SetTutorialTrigger(TutorialHelperTriggers.CaptureMine);
                            ShowOpponentMine(
                                mine,
                                attack.NewMiningGroup,
                                PvpOpponentKind.Remote,
                                PointVisibilityReason.LostPvp);
                            SendUpdatePointState(result);
                            SendUpdateMiningState();
                            SendMineLostStatistic(pointName, mine);
                            _statisticProvider.MineLostEvent(attack.Report, attack.NewMiningGroup, previousPointLevel);
                        }

                        NewStoredUIMessage(new StoredUiMessage(MailboxMessageContainer.WrapMessage(attack.CreateDisplayMessage(), 0), attack.AttackTimeUTC));
                    }
                    else
                    {
                        doResend = true;
                    }
                }
                else
                {
                    doResend = true;
                }

                #endregion
            }

            // The report also runs for attacks whose state was rejected above, before the UI
            // refresh and save.
            if (doResend)
            {
                ReportStateOutOfDate(attack, pointName, mine);
            }

            if (ChangeListener != null)
            {
                ChangeListener.UpdateUIMessages();
            }

            SaveLocal();
        }

        bool CheckIfMineWasConverted(string mineName)
        {
            // A point counts as converted when its name appears in the league mine list.
            return PvpManager.LeagueMinePointNames.IndexOf(mineName) >= 0;
        }

        void SendMineLostStatistic(string mineName, MinePointState state)
        {
        }

        /// <summary>
        /// Logs the local and message state and queues a MineStateOutOfDate notification carrying
        /// the mine name, local mine state, local group id, message group id and message type, in
        /// that order. A missing group is sent as "n/a"; the mine state itself must be present.
        /// </summary>
        void ReportStateOutOfDate(PvpAttackMessage attack, string mineName, MinePointState state)
        {
            Log.Warning(LogChannels.Core, "Mine already changed, cannot apply prime penalty or capture. Name = {0} State = {1} MiningGroupId = {2} msg MiningGroupId = {3} Type={4}",
                            mineName,
                            state.MineState,
                            state.MiningGroup==null ? "n/a" : state.MiningGroup.Id,
                            attack.NewMiningGroup==null  ? "n/a" : attack.NewMiningGroup.Id,
                            attack.Type);

            var clientNotification = new ClientNotificationMessage
            {
                Notification = ClientNotification.MineStateOutOfDate,
                StringList = new List<string>
                {
                    mineName,
                    state.MineState.ToString(),
                    state.MiningGroup == null ? "n/a" : state.MiningGroup.Id,
                    attack.NewMiningGroup == null ? "n/a" : attack.NewMiningGroup.Id,
                    attack.Type.ToString()
                }
            };
            PushMessageToServer(clientNotification);
        }

        /// <summary>
        /// Removes the mine from the priority PVP list once the server has answered the opponent
        /// search, then sends the point and mining state and commits. Points that have become
        /// league mines are skipped.
        /// </summary>
        public void ProcessFindOpponentMessage(FindOpponentMessage msg)
        {
            string pointName = msg.PointName;
            if (CheckIfMineWasConverted(pointName))
            {
                // Mine on this point was converted into league mine. Just ignoring it.
                return;
            }

            var mine = GetMinePointState(pointName);
            if (_data.PriorityPvpAssignments.IndexOf(pointName) == -1)
            {
                Log.Error(LogChannels.Core, "Opponent not found in pvp assigments");
            }

            // Remove reports whether the name was present, so the info log is written only when
            // the list actually changed.
            if (_data.PriorityPvpAssignments.Remove(pointName))
            {
                Log.Info(LogChannels.Core, "Removed mine {0} from priority PVP list", pointName);
            }
            // Since this function is invoked from server responce handler, it is OK to
            // send update messages right now.
            SendUpdatePointState(mine);
            SendUpdateMiningState();
            // Commits right away so the server receives the point and mining updates sent just
            // above.
            _asyncRequestService.Commit();
        }

        #endregion
    }
}
