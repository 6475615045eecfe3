/*
 * Runs against the live game that GameStart starts, which is the player loop plus an in-process
 * server. The tests check flows that pass through that server: mailbox messages, friend help,
 * chat, GM events, leaderboards, profile sync, achievements and quests, PvP rank, mines and league
 * mines. GameStart.Run starts the game only on its first call, so all tests share one profile and
 * one server; several tests put points, time or HP back for the tests after them. Helpers mail
 * messages to the player, tick the engine until messages arrive and process them, read the
 * server's stored profile, and build mining groups and win reports for the zone's mine. Set and
 * Get, from TestFields, write and read private fields by name on UI components built in the tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BELVANEX;
using BELVANEX.UserInterface;
using PWD.UserInterface;
using SharedTypes;
using UnityEngine;
using Xunit;
using static PWD.Tests.TestFields;

namespace PWD.Tests
{
    public class OnlineTests
    {
        /// <summary>
        /// The server queues the message in the mailbox of this client's player id. The Server
        /// getter runs GameStart.Run first.
        /// </summary>
        private static void Mail(MailboxMessage message)
        {
            GameStart.Server.Mail(Core.Client.PlayerId, message);
        }

        [Fact]
        public void MailboxMessagesFromTheServerReachTheProfile()
        {
            GameStart.Run();
            PlayerProfile profile = Core.PlayerProfile;
            // Premium is read first because the profile is shared and may already hold some; every
            // expected value below is relative to it.
            int premium = profile.Resources.Premium;
            // A reward of 10 premium that waits to be taken, a forced set of premium to the old
            // value + 5, a rating change, and a notification that nothing in the profile handles.
            Mail(new RewardMessage { PlayerResource = PlayerResource.CreatePremuim(10), CreatedUtc = DateTime.UtcNow });
            Mail(new ForceServerSetMessage { SimpleResources = new Dictionary<ResourceTypes, int> { { ResourceTypes.Premium, premium + 5 } } });
            Mail(new PvpRatingChangeMessage { NewPvpRating = 1234.5, NewNumSessionsPlayed = 3 });
            Mail(new ServerNotificationMessage());

            // The poll is forced, then the engine ticks until all four messages wait in the
            // profile.
            Core.Client.ForceMessagePoll();
            GameStart.Tick(() => profile.IncomingMessagesCount() == 4);
            var unhandled = new List<MailboxMessage>();
            // Messages the processing does not handle go to the first callback; only the
            // notification should land there.
            Core.Client.ProcessServerMessages(unhandled.Add, null);

            Assert.Equal(0, profile.IncomingMessagesCount());
            // After processing, premium equals the forced value; the reward has not been added
            // yet.
            Assert.Equal(premium + 5, profile.Resources.Premium);
            Assert.Equal(1234.5, profile.PVPRating);
            Assert.IsType<ServerNotificationMessage>(Assert.Single(unhandled));

            // The reward is still in UIMessages. Taking it adds its 10 and removes the message:
            // premium + 15.
            var reward = (RewardMessage)profile.UIMessages.Last(m => m.Container.Message is RewardMessage).Container.Message;
            profile.TakeMessageReward(reward, profile.GetRewardMessageCard(reward));
            Assert.DoesNotContain(profile.UIMessages, m => m.Container.Message == reward);
            Assert.Equal(premium + 15, profile.Resources.Premium);
        }

        [Fact]
        public void FriendHelpDataReachesTheHelperThroughTheServer()
        {
            GameStart.Run();
            PlayerProfile profile = Core.PlayerProfile;
            string helpId = null;
            // The help request for the point is sent; the server answers with a help id through
            // the callback.
            Core.Client.FriendHelp("Zone01_Start/Epve1", profile.GenerateFriendHelpData(new EpvePointState { PointName = "Zone01_Start/Epve1" }), id => helpId = id);
            GameStart.Tick(() => helpId != null);
            // A friend's reply is mailed with that id, as the server would deliver it.
            Mail(new FriendHelpMessage { HelpId = helpId, PlayerName = "Ann", CreatedUtc = DateTime.UtcNow });
            Core.Client.ForceMessagePoll();
            GameStart.Tick(() => profile.IncomingMessagesCount() == 1);
            Core.Client.ProcessServerMessages(null, null);
            var asked = (FriendHelpMessage)profile.UIMessages.Last(m => m.Container.Message is FriendHelpMessage).Container.Message;

            FetchFriendHelpResult help = null;
            // The helper fetches the stored data by id. Loading it gives back the point name, and
            // the help message can then be removed.
            Core.Client.FetchFriendHelpData(asked.HelpId, r => help = r);
            GameStart.Tick(() => help != null);
            Assert.False(help.Expired);
            Assert.Equal("Zone01_Start/Epve1", profile.LoadFriendHelpData(help.Data).State.PointName);
            Assert.True(profile.HelpFriendMsgRemove(helpId));
        }

        [Fact]
        public void ChatSendsALineWithItsListedWordStarredAndTheMapWidgetShowsTheNewMessage()
        {
            GameStart.Run();
            // The server's chat gets a line from another sender, 999, with the next id.
            GameStart.Server.Chat.Add(new ChatMessage { Id = GameStart.Server.Chat.Count + 1, Sender = 999, SenderName = "Ann", Message = "hi all" });
            // The map UI and the chat widget are built inactive. Set fills the widget's private
            // fields with the badge, the label and the view settings.
            var map = new GameObject("MapUi");
            map.SetActive(false);
            var mapUi = map.AddComponent<MapUiController>();
            var widget = new GameObject("ChatWidget");
            widget.SetActive(false);
            var view = widget.AddComponent<ChatWidgetView>();
            var badge = new GameObject("Badge");
            var text = new GameObject("Text").AddComponent<UILabel>();
            Set(view, "settings", ScriptableObject.CreateInstance<ChatMessageViewSettings>(), "badgeObject", badge, "messageObject", text.gameObject, "messageText", text);
            Set(mapUi, "_chatWidget", view);
            // The controller and the change listener link profile changes to the widget. Both are
            // undone in finally because Ui and the profile are shared.
            Ui.RegisterController(mapUi);
            Core.PlayerProfile.SetChangeListener(Ui.ProfileListener);
            try
            {
                IChatManager chat = Core.PlayerProfile.ChatManager;
                chat.SetConfig(Core.Client.ChatConfig);
                chat.SetChannel(TextManager.GetLanguageAbbreviation());
                // Setting the channel shows the widget, with the badge hidden until a new message
                // comes.
                Assert.True(widget.activeSelf);
                Assert.False(badge.activeSelf);

                // The listed word comes back as four stars ("hello, **** bot"), with the line sent
                // as this player.
                chat.SendMessage("hello, Damn bot");
                chat.ForceUpdate();
                // The engine ticks until the player's own line is back in the history from the
                // server.
                GameStart.Tick(() => chat.MessageHistory.Any(m => m.Message != null && m.Message.StartsWith("hello")));

                Assert.Equal(Core.Client.PlayerId, chat.MessageHistory.Single(m => m.Message == "hello, **** bot").Sender);
                Assert.Contains(chat.MessageHistory, m => m.SenderName == "Ann" && m.Message == "hi all");
                Assert.True(badge.activeSelf);
                Assert.True(text.gameObject.activeSelf);
                // The label ends with the latest line, the sender name in markup tags and then the
                // text.
                Assert.EndsWith("Ann[/b]:[-] hi all", text.text);
            }
            finally
            {
                Core.PlayerProfile.SetChangeListener(null);
                Ui.UnRegisterController(mapUi);
            }
        }

        [Fact]
        public void GMEventsFromTheServerRollLootTellNewsAndSpendZoneStamina()
        {
            GameStart.Run();
            DateTime now = DateTime.UtcNow;
            // The first loot key serves as the roll's item and as the task's required item.
            string lootId = SettingsStorage.LootSettings.Keys.First();
            var roll = new RollGMEvent
            {
                EventId = 7, StartTime = now.AddHours(-1), EndTime = now.AddDays(1), ModifyTime = now, CurrencyCode = "coin", CurrencyDropDue = now.AddDays(1),
                LootRandom = new LootRandom { Id = "roll7", Price = 1, Items = new List<LootRandomItem> { LootRandomItem.Create(lootId, 1f) } },
                LootTask = new LootTask { Id = "task7", Items = new List<LootTaskItem> { new LootTaskItem { ItemKey = lootId, CountRequired = 1 } } }
            };
            var news = new TextGMEvent { EventId = 8, StartTime = now.AddHours(-1), EndTime = now.AddDays(1), ModifyTime = now, ShowOnStart = true };
            var zone = new ZoneGMEvent { EventId = 9, StartTime = now.AddHours(-1), EndTime = now.AddDays(1), ModifyTime = now, SessionMapName = "sPVE_1", MaxStamina = 2 };
            // The server's events are replaced; the manager takes them up on its own while the
            // engine ticks, until all three are loaded.
            GameStart.Server.GMEvents = new GetGMEventsResult { Version = 1, RollEvents = new List<RollGMEvent> { roll }, TextEvents = new List<TextGMEvent> { news }, ZoneEvents = new List<ZoneGMEvent> { zone } };
            IGMEventManager events = Core.PlayerProfile.GMEventManager;
            GameStart.Tick(() => events.GetTotalEventsCount() == 3);

            roll = events.GetEventById<RollGMEvent>(7);
            int cards = Core.PlayerProfile.Collection.AllCards().Count();
            // Before any currency, the peek gives −1. After 1 unit, the price of the roll, it
            // gives index 0, the only item.
            Assert.Equal(-1, events.RollEventPeekRandom(roll, false));
            Assert.True(events.AcquireCurrency(roll, 1, "test", true));
            Assert.Equal(0, events.RollEventPeekRandom(roll, false));
            // After the progress update and the two take calls, the collection has two more cards.
            events.RollEventUpdateTaskProgression(roll, 0);
            events.RollEventTakeTaskReward(roll, 0);
            events.RollEventTakeTaskReward(roll, 0);
            Assert.Equal(cards + 2, Core.PlayerProfile.Collection.AllCards().Count());

            // ShowOnStart makes the start dialog needed, and event 8 is the one it shows first.
            Assert.True(events.TextEventStartDialogNeedShow());
            Assert.Equal(8, events.TextEventToShowFirst());

            // MaxStamina 2: two decreases succeed, the third fails, and after a refill one
            // succeeds again.
            zone = events.Zones.GetActive();
            Assert.True(events.Zones.DecreaseStamina(zone));
            Assert.True(events.Zones.DecreaseStamina(zone));
            Assert.False(events.Zones.DecreaseStamina(zone));
            events.Zones.RefillStamina(zone);
            Assert.True(events.Zones.DecreaseStamina(zone));

            // Version 2 lists only the text event, so the roll and zone events are dropped once it
            // loads.
            GameStart.Server.GMEvents = new GetGMEventsResult { Version = 2, TextEvents = new List<TextGMEvent> { news } };
            GameStart.Tick(() => events.GetTotalEventsCount() == 1);
            Assert.Equal(0, events.GetEventsCount<RollGMEvent>());
            Assert.Null(events.Zones.GetActive());
        }

        // The zone event's daily refill a day after the last one, which was stored at its refill
        // moment (midnight here): the game's update lowers the level by the loss ratio once, 8 to 4.
        [Fact]
        public void ZoneEventDailyRefillADayAfterTheLastLowersTheLevelOnce()
        {
            GameStart.Run();
            DateTime now = DateTime.UtcNow;
            // A loss ratio of 0.5 and a refill hour offset of 0, so the daily refill falls at
            // midnight.
            var zone = new ZoneGMEvent { EventId = 19, StartTime = now.AddHours(-1), EndTime = now.AddDays(1), ModifyTime = now, SessionMapName = "sPVE_1", MaxStamina = 2, LevelLossRatio = 0.5f, StaminaRefillHourOffset = 0 };
            GameStart.Server.GMEvents = new GetGMEventsResult { Version = 19, ZoneEvents = new List<ZoneGMEvent> { zone } };
            IGMEventManager events = Core.PlayerProfile.GMEventManager;
            GameStart.Tick(() => events.Zones.GetActive() != null && events.Zones.GetActive().EventId == 19);
            GameStart.Server.GMEvents = new GetGMEventsResult();
            GMEventProgression progression = events.GetProgression(events.Zones.GetActive());
            // Counter 8, with the last refill set to yesterday's midnight on the profile's clock.
            // The game's update then halves it once: 8 × 0.5 = 4. The stamp moves to today's
            // midnight, so no second halving follows.
            progression.Counter = (SecureInt)8;
            progression.AdWatchTimeStamp = Core.PlayerProfile.CurrentTime.Date.AddDays(-1);
            GameStart.Tick(() => progression.Counter != 8);
            Assert.Equal(4, (int)progression.Counter);
            Assert.Equal(Core.PlayerProfile.CurrentTime.Date, progression.AdWatchTimeStamp);
            // the first GM event load, which picks the start dialog once a run, is left to the next test
            Set(events, "_firstLoadDone", false);
        }

        [Fact]
        public void LeaderboardsComeFromTheServer()
        {
            GameStart.Run();
            // The server's answers for global and friends' scores are set; both requests run until
            // their callbacks have fired.
            GameStart.Server.Scores = new ScoresDataResponse { LocationCode = "RU", ScoresData = new List<ScoreData> { new ScoreData { Name = "Ann", Rank = 1, PvpRating = 1500 } } };
            GameStart.Server.FriendsScores = new List<ScoreData> { new ScoreData { Name = "Bob" } };
            ScoresDataResponse scores = null;
            List<ScoreData> friends = null;
            Core.Client.GetPlayersScoreData(1, 10, true, r => scores = r);
            Core.Client.GetFriendsScoreData(r => friends = r);
            GameStart.Tick(() => scores != null && friends != null);

            Assert.Equal("Ann", scores.ScoresData.Single().Name);
            Assert.Equal("Bob", friends.Single().Name);
        }

        [Fact]
        public void RenamedProfileIsCommittedAndSyncDataListsThisDevice()
        {
            GameStart.Run();
            Core.PlayerProfile.SetName("Neo");
            SyncData sync = null;
            // The rename has to reach the server's stored profile, read with Spark. The sync info
            // must list this device's ordinal.
            Core.Client.GetSyncInfoAsync(data => sync = data);

            GameStart.Tick(() => sync != null && Spark.Deserialize<VersionedPlayerProfileData>(GameStart.Server.GetProfile(Core.Client.PlayerId)).Data.Name == "Neo");
            Assert.Contains(sync.CurrentProfileDevices, d => d.DeviceOrdinal == Core.Client.DeviceOrdinal);
        }

        [Fact]
        public void SilverEarnsAnAchievement()
        {
            GameStart.Run();
            PlayerProfile profile = Core.PlayerProfile;
            TaskManager tasks = profile.TaskManager;
            // The GainSilver achievement with the smallest MaxProgress, which is the first one the
            // prime below can complete.
            TaskSettings silver = SettingsStorage.AchieveDictionary.Values.Where(a => a.QuestCondition == QuestCondition.GainSilver).OrderBy(a => (int)a.MaxProgress).First();
            int premium = profile.Resources.Premium;

            // Prime equal to its MaxProgress completes it. The reward can be claimed once only,
            // and it adds its premium.
            profile.Resources.UpdateResource(ResourceTypes.Prime, silver.MaxProgress, CurrencyAction.ForceServer);
            Assert.True(tasks.GetAchievement(silver.Name).Completed);
            Assert.True(tasks.ClaimAchievementReward(silver.Name));
            Assert.False(tasks.ClaimAchievementReward(silver.Name));
            Assert.Equal(premium + silver.Reward, profile.Resources.Premium);
        }

        // With quests open (level 4 on), a won battle brings "win a battle" to 1/1; claimed in the tasks window,
        // it comes again once the time between quests has passed on the profile's clock.
        [Fact]
        public void WonBattleProgressesTheWinQuestAndAQuestComesAgainAfterTheTimeBetweenQuests()
        {
            GameStart.Run();
            PlayerProfile profile = Core.PlayerProfile;
            TaskManager tasks = profile.TaskManager;
            // Only below the quest level: exp is raised to exactly that level's threshold, then
            // the level-up bonuses are given.
            if (profile.Level < ConstantData.UnlockQuestsLevel)
            {
                // exp as a battle gives it, then the level-up Core gives when the level-up screen shows
                profile.Resources.UpdateResource(ResourceTypes.Exp, ConstantData.GetExpByLevel(ConstantData.UnlockQuestsLevel) - profile.Resources.Exp, CurrencyAction.Cheat, EssenceTypes.Air);
                profile.GiveLevelUpBonuses();
            }
            // The private profile data is read by reflection so the profile's clock offset,
            // AdvancedTimeMinutes, can be moved and put back in finally.
            var data = (PlayerProfileData)typeof(PlayerProfile).GetProperty("_data", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(profile);
            int advancedMinutes = data.AdvancedTimeMinutes;
            var story = (StoryPointState)profile.GetPointState("Zone01_Start/Story1");
            // The story point's state is saved so finally can restore it for the battle tests that
            // play it.
            var storyBefore = new { story.Visibility, story.Status, story.CompleteCount, story.PlayCount, story.WinCount };
            // Returns null when the win quest is not among the active quests.
            Func<QuestProgress> winQuest = () => tasks.GetActiveQuests().ContainsKey("quest_win_level") ? tasks.GetActiveQuests()["quest_win_level"] : null;
            try
            {
                // The tasks window: the player claims the quests done and refreshes the others.
                foreach (string done in tasks.GetActiveQuests().Where(q => q.Value.Completed).Select(q => q.Key).ToArray())
                {
                    tasks.CompleteQuest(done);
                }
                // Done quests are claimed first, then the quests are reset; the win quest starts
                // at 0.
                tasks.ResetQuests();
                Assert.Equal(0, (int)winQuest().Progress);

                WinFirstStoryLevel();
                Assert.True(winQuest().Completed);
                // Claiming gives a non-zero result and takes the quest off the active list.
                Assert.NotEqual(0, tasks.CompleteQuest("quest_win_level"));
                Assert.Null(winQuest());
                // The clock moves one minute past the time between quests. A profile update then
                // brings the win quest back at 0.
                data.AdvancedTimeMinutes += (int)ConstantData.TimeBetweenQuests.TotalMinutes + 1;
                Core.Client.UpdateProfile();
                Assert.Equal(0, (int)winQuest().Progress);
            }
            finally
            {
                data.AdvancedTimeMinutes = advancedMinutes;
                // With the offset restored, the profile's time is set again from the synced real
                // time.
                profile.UpdateTime(Core.Client.SyncedRealTime, true);
                // the first story point as BattleTests finds it
                profile.SetPointVisibility(story, storyBefore.Visibility, PointVisibilityReason.Cheat);
                story.Status = storyBefore.Status;
                story.CompleteCount = storyBefore.CompleteCount;
                story.PlayCount = storyBefore.PlayCount;
                story.WinCount = storyBefore.WinCount;
            }
        }

        // BattleTests' first story level played to a win: a tower built and upgraded while the prime allows.
        private static void WinFirstStoryLevel()
        {
            BattleTests.WinBattle(BattleTests.StoryProgress());
        }

        // The server ranks a player among the ratings of the profiles it holds; a new player, who has played no
        // PvP session, is not ranked.
        [Fact]
        public void ServerRanksThePlayerByTheRatingsItHoldsAndAPvpRewardFollowsTheRank()
        {
            GameStart.Run();
            TaskManager tasks = Core.PlayerProfile.TaskManager;
            ProfileServiceProxy newPlayer;
            // Two other profiles on the server: a new one with no PvP sessions, and a top one
            // rated 1,000,000.
            ProfileTests.OtherDevice("rank-new", data => { data.PvpSessionsPlayed = 0; data.CachedPvpRating = 0; }, out newPlayer);
            ProfileTests.OtherDevice("rank-top", data => { data.PvpSessionsPlayed = 1; data.CachedPvpRating = 1000000; }, out _);
            int? newRank = null;
            newPlayer.GetRank(true, (rank, code) => newRank = rank);
            GameStart.Tick(() => newRank != null);
            // The new player, with no PvP session, is unranked: −1.
            Assert.Equal(-1, newRank);

            // This player's rating of 999,999 is committed, and the test waits until the server
            // holds it.
            Mail(new PvpRatingChangeMessage { NewPvpRating = 999999, NewNumSessionsPlayed = 3 });
            Deliver(1);
            Core.Client.RequestProfileCommit();
            GameStart.Tick(() => Spark.Deserialize<VersionedPlayerProfileData>(GameStart.Server.GetProfile(Core.Client.PlayerId)).Data.CachedPvpRating == 999999);
            tasks.BeginRecalculatePvPRewards();
            // Recalculation gives rank 2, behind the profile rated 1,000,000; exactly one PvP
            // reward is then complete, and it can be claimed once.
            GameStart.Tick(() => tasks.LastPvpRank == 2);

            Assert.Equal(1, Core.Client.PvpRank);
            PvPRewardProgress reward = tasks.GetPvPRewards().Single(p => p.Completed);
            Assert.Equal(3, (int)reward.PvPRank);
            Assert.True(tasks.ClaimPvPReward(reward));
            Assert.False(tasks.ClaimPvPReward(reward));
        }

        [Fact]
        public void ManyWaitingMessagesAreProcessedInStepsWithProgress()
        {
            GameStart.Run();
            for (int i = 0; i < 25; i++)
            {
                // Twenty-five rewards of 1 premium each, all mailed at once.
                Mail(new RewardMessage { PlayerResource = PlayerResource.CreatePremuim(1), CreatedUtc = DateTime.UtcNow });
            }
            Core.Client.ForceMessagePoll();
            GameStart.Tick(() => Core.PlayerProfile.IncomingMessagesCount() == 25);
            var progress = new List<string>();
            var unhandled = new List<MailboxMessage>();
            for (int call = 0; call < 3; call++)
            {
                Core.Client.ProcessServerMessages(unhandled.Add, (left, total) => progress.Add(left + "/" + total));
            }

            // The three calls report, in order, 25, 6 and 0 left of 25, so the messages are
            // handled over several calls and not all at once.
            Assert.Equal(new[] { "25/25", "6/25", "0/25" }, progress);
            Assert.Equal(0, Core.PlayerProfile.IncomingMessagesCount());
            Assert.Empty(unhandled);
        }
    

        private const string Mine = "Zone01_Start/Mine1";

        /// <summary>
        /// Each tick forces a poll until exactly count messages wait, then processes them with no
        /// callbacks.
        /// </summary>
        private static void Deliver(int count)
        {
            GameStart.Tick(() => { Core.Client.ForceMessagePoll(); return Core.PlayerProfile.IncomingMessagesCount() == count; });
            Core.Client.ProcessServerMessages(null, null);
        }

        private static PlayerProfileData ServerProfile()
        {
            // The mines state in the server's copy is stored packed and has to be unpacked before
            // it is read.
            PlayerProfileData data = Spark.Deserialize<VersionedPlayerProfileData>(GameStart.Server.GetProfile(Core.Client.PlayerId)).Data;
            data.MinesState.Unpack();
            return data;
        }

        private static MiningGroup Group(string id, uint owner, double hoursMined)
        {
            // The storage starts hoursMined ago, so prime has built up by the time the group is
            // used.
            var storage = new MineResourceStorage(DateTime.UtcNow.AddHours(-hoursMined), PlayerResourceType.Prime(), 1);
            return new MiningGroup { Id = id, PointName = Mine, OwnerPlayerId = owner, State = new MiningGroupState { OwnerName = "Ann", ResourceStorage = storage } };
        }

        private static SessionEndReport WinOnMine(PlayerProfile profile)
        {
            // A won PvP attack on the mine against its current group. The report for it is
            // generated as if the battle had been played.
            var progress = new SessionProgress(Mine, profile.Level, profile.Collection, null, 0) { Mode = SessionMode.PvpAttack, Result = SessionResult.Win, MiningGroup = profile.GetMiningGroup(Mine) };
            return profile.GenerateSessionEndReport(progress, profile.GetMinePointState(Mine), 0);
        }

        [Fact]
        public void ZoneMineGetsAServerOpponentIsCapturedMinesAndIsCollectedAndALeagueRunGivesItsReward()
        {
            GameStart.Run();
            PlayerProfile profile = Core.PlayerProfile;
            MinePointState mine = profile.GetMinePointState(Mine);
            Assert.Equal(MapPointVisibility.Unlocked, mine.Visibility);
            // The unlocked mine waits for an opponent until an OpponentMatch from player 77
            // arrives. The mine then becomes the available PvP point, with a remote opponent.
            Assert.True(profile.IsWaitingForMineOpponent(Mine));

            Mail(new PvpAttackMessage { Type = PvpAttackMessageType.OpponentMatch, NewMiningGroup = Group("g1", 77, 0) });
            Deliver(1);
            Assert.False(profile.IsWaitingForMineOpponent(Mine));
            Assert.Equal(Mine, profile.GetAvailablePVP());
            Assert.Equal(PvpOpponentKind.Remote, mine.OpponentKind);

            SessionEndReport report = WinOnMine(profile);
            // Set before the report is sent, so the server answers with the player's own group,
            // mining for 2 hours, and +5 rating.
            GameStart.Server.SessionEndResult = new SessionEndServerResult { NewMiningGroup = Group("g2", Core.Client.PlayerId, 2), PvpRatingChange = 5 };
            SessionEndServerResult result = null;
            Core.Client.ProcessSessionEndAsync(report, (c, r) => result = r);
            GameStart.Tick(() => result != null);
            double rating = profile.PVPRating;
            profile.UpdateStateAfterSession(report, result, false, PlayerProfile.SessionRewardMode.Regular);
            Assert.Equal(MineState.Mining, mine.MineState);
            Assert.Equal(rating + 5, profile.PVPRating);

            // Two hours of mining give a positive amount. Collecting it adds exactly that to prime
            // and leaves 0 in the mine.
            int mined = profile.GetMinedPrimeAmount(Mine);
            int prime = profile.Resources.Prime;
            Assert.True(mined > 0);
            Assert.Equal(mined, (int)profile.CollectResorceFromMine(Mine).Amount);
            Assert.Equal(prime + mined, profile.Resources.Prime);
            Assert.Equal(0, profile.GetMinedPrimeAmount(Mine));
            // After the commit, the server's copy has to record the same amount as taken by the
            // owner.
            Core.Client.RequestProfileCommit(0);
            GameStart.Tick(() => ServerProfile().MinesState.GetOrDefault(Mine).MiningGroup.State.ResourceStorage.PrimeTakenByOwner == mined);

            string league = LeagueGroup().PointName;
            // A run-end record with one pending loot ends the league run.
            Mail(new LeagueUpdateMessage { MessageType = LeagueMessageType.EndGroupRun, RunEndRecord = new PvpMineRecord { PointName = league, League = League.Stone3, PendingReward = new[] { SettingsStorage.LootSettings.Keys.First() } } });
            Deliver(1);
            Assert.Equal(LeagueMineState.NotInRun, profile.GetLeagueMinePointState(league).MineState);
            Assert.True(profile.LeagueMineHasPendingReward(league));
            int cards = profile.Collection.AllCards().Count();
            // Collecting the reward, then applying purchased cards, adds one card.
            profile.CollectRewardFromLeagueMine(league);
            profile.Collection.ApplyPurchasedCards();
            Assert.False(profile.LeagueMineHasPendingReward(league));
            Assert.Equal(cards + 1, profile.Collection.AllCards().Count());
        }

        private const string LeagueMine = "Zone01_Start/League1";

        // The league mine's button asks the server for a group (LeagueMinePointController.RequestLeagueGroup);
        // the server's answer, the group with its map seed and the player on its leaderboard, comes in the mailbox.
        private static LeagueMinePointState LeagueGroup()
        {
            LeagueMinePointState mine = Core.PlayerProfile.GetLeagueMinePointState(LeagueMine);
            // Asking for a group alters the profile. The commit sends the request, and the
            // server's answer arrives as one message.
            Core.PlayerProfile.RequestLeagueGroup(mine);
            Core.Client.RequestProfileCommit(0);
            Deliver(1);
            return mine;
        }

        // The league mine's group from the server gives the mine its level, generated on the group's map seed. The
        // map popup's attack starts the battle (Core.GoToSession: its session starts and waits for the level art,
        // engine content not in the tree, so the test takes the session's next steps on the progress Core made; the
        // map UI and the load screen are prefabs). The battle is won with a built tower and its end processed as Core
        // does: the win leaves the mine waiting for the server, whose answer to the reported end brings the group
        // back with the player's mine a level up and the same level from the group's seed.
        [Fact]
        public void LeagueBattleStartedFromTheMapPopUpIsWonWithATowerAndTheServerAnswersItsEnd()
        {
            GameStart.Run();
            PlayerProfile profile = Core.PlayerProfile;
            LeagueMinePointState mine = LeagueGroup();
            Assert.Equal(LeagueMineState.InRun, mine.MineState);
            MapLevel level = mine.MapLevel;
            int mineLevel = mine.BattleDifficulty;

            // A Library is created only if none exists yet.
            if (Library.Instance == null)
            {
                new GameObject("Library").AddComponent<Library>();
            }
            // The map UI and the load screen are built inactive, with their private fields filled.
            // The fade needs a clip named FadeIn.
            var map = new GameObject("MapUi");
            map.SetActive(false);
            var mapUi = map.AddComponent<MapUiController>();
            var loading = new GameObject("LoadScreen");
            loading.SetActive(false);
            var loadScreen = loading.AddComponent<LoadScreenController>();
            var fade = new GameObject("Fade").AddComponent<Animation>();
            fade.AddClip(new AnimationClip { name = "FadeIn" }, "FadeIn");
            Set(loadScreen, "_fade", new GameObject("FadeSprite").AddComponent<UIAtlasedSprite>(), "_loadingAnimation", new GameObject("Loading").AddComponent<Animator>(), "_fadeAnimation", fade);
            loading.SetActive(true);
            Ui.RegisterController(mapUi);
            Ui.RegisterController(loadScreen);
            // An existing modal and dialog are reused, or new ones are made.
            var modal = Ui.Get<ModalController>() ?? new GameObject("Modal").AddComponent<ModalController>();
            var dialog = (CommonModalDialogView)Get(modal, "_dialogView") ?? NewDialogView(modal);
            IEnumerator goToSession;
            try
            {
                // The attack starts from the map point named League1, as the map pop-up does.
                new WorldMapPopUpDecorator(new IWorldMapPopUp[0]).DoAttack(GameObject.Find("League1").GetComponent<WorldMapPoint>());
                // Clicks the button with Priority 0 when the dialog is open.
                if (dialog.gameObject.activeSelf) // a full inventory: the player goes on without expanding it
                {
                    ((UIGrid)Get(dialog, "_buttonsGrid")).GetComponentsInChildren<AlertDialogButtonView>(true).Single(b => b.Priority == 0).gameObject.SendMessage("OnClick");
                }
                // The engine ticks until the session's level has spawn settings.
                GameStart.Tick(() => level.SpawnSettings != null);
                // The engine's coroutine list is read by reflection to find the GoToSessionAsync
                // routine that the attack started.
                var coroutines = (IEnumerable<Coroutine>)typeof(EngineHost).GetField("s_Coroutines", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                goToSession = coroutines.Select(c => (IEnumerator)Get(c, "m_Routine")).Single(r => r.GetType().Name.Contains("GoToSessionAsync"));
            }
            finally
            {
                Ui.UnRegisterController(mapUi);
                Ui.UnRegisterController(loadScreen);
            }
            // The routine is stopped so that the test takes the session's next steps itself; its
            // progress is read from the sessionProgress field.
            Core.StopGlobalCoroutine(goToSession);
            var progress = (SessionProgress)goToSession.GetType().GetField("sessionProgress").GetValue(goToSession);
            Assert.Equal(mine.Group.Id, progress.MiningLeagueGroup.Id);

            // The deck's one tower holds a generated level's waves only at times: the player enters with more HP
            // than the creeps can take, as a talent gives it (as in the mine attack below).
            profile.Talents.IncreaseSessionEntryHp(11);
            try
            {
                BattleTests.WinBattle(progress);
            }
            finally
            {
                profile.Talents.IncreaseSessionEntryHp(-11);
            }
            // The win leaves the mine waiting for the server and shown as Visible.
            Assert.Equal(LeagueMineState.WaitingInfo, mine.MineState);
            Assert.Equal(MapPointVisibility.Visible, mine.Visibility);
            // The reported end is committed. The server's answer puts the mine back in a run one
            // difficulty level higher.
            profile.ReportLeagueBattleEnd(LeagueMine);
            Core.Client.RequestProfileCommit();
            Deliver(1);
            Assert.Equal(LeagueMineState.InRun, mine.MineState);
            Assert.Equal(mineLevel + 1, mine.BattleDifficulty);
            // the level the group's seed gives again: its groups, creeps, paths and start entities
            Func<MapLevel, string[]> layout = l => new[] { Spark.Serialize(l.Groups, false), Spark.Serialize(l.BaseSpawnSettings.CreepSet, false),
                Spark.Serialize(l.BaseSpawnSettings.Paths, false), Spark.Serialize(l.BaseSpawnSettings.StartEntities, false) }.Select(Convert.ToBase64String).ToArray();
            // A new MapLevel object, but the same layout, generated from the same seed.
            Assert.NotSame(level, mine.MapLevel);
            Assert.Equal(layout(level), layout(mine.MapLevel));
        }

        // The leagues window's tabs: the leagues tab (its default) lists the league mine under the
        // leagues its zone's settings name; the mines tab shows the mine's last record each time it opens.
        [Fact]
        public void LeaguesWindowListsTheLeagueMineForItsLeaguesAndItsMinesTabTheNewRecord()
        {
            GameStart.Run();
            const string league = "Zone01_Start/League1";
            if (Library.Instance == null)
            {
                new GameObject("Library").AddComponent<Library>();
            }
            // The league item template holds the mine item and the mines table. The panel gets the
            // template, a grid and a scroll view.
            var leagueItem = new GameObject("LeagueItem").AddComponent<LeagueInfoItem>();
            Set(leagueItem, "_mineItem", Child<UIAtlasedSprite>(leagueItem, "Mine"), "_minesTable", Child<UITable>(leagueItem, "Mines"));
            var leagues = new GameObject("LeaguesPanel").AddComponent<LeaguesPanelController>();
            Set(leagues, "_itemTemplate", leagueItem, "_grid", new GameObject("Grid").AddComponent<UIGrid>(), "_scroll", new GameObject("Scroll").AddComponent<UIScrollView>());

            leagues.Open();

            LeagueMineSettings settings = ConstantData.PvpConfig.MapPointSettings["Zone01_Start"];
            // One item for each League value but one.
            Assert.Equal(Enum.GetValues(typeof(League)).Length - 1, leagues.Profucts.Count);
            // An item's table holds the mine only when its league lies between the zone's
            // MinLeague and MaxLeague; at least one item holds it.
            Assert.All(leagues.Profucts, i => Assert.Equal(i.League >= settings.MinLeague && i.League <= settings.MaxLeague ? 1 : 0,
                ((UITable)Get(i, "_minesTable")).transform.childCount));
            Assert.Contains(leagues.Profucts, i => ((UITable)Get(i, "_minesTable")).transform.childCount == 1);

            var template = new GameObject("MineItem").AddComponent<MineInfoItem>();
            // Each label and sprite field is filled with a child named after the field.
            foreach (var field in new[] { "_mineName", "_leagueName", "_mineLvl", "_timeText", "_requiredLevel", "_mineDisabledText", "_mineRevealText" })
            {
                Set(template, field, Child<UILabel>(template, field));
            }
            foreach (var field in new[] { "_mineSprite", "_subleagueSprite", "_leagueBackgroundSprite" })
            {
                Set(template, field, Child<UIAtlasedSprite>(template, field));
            }
            Set(template, "_gotoMineBtn", new GameObject("GoToMine"));
            var panel = new GameObject("MinesPanel").AddComponent<MinesPanelController>();
            var grid = new GameObject("Grid").AddComponent<UIGrid>();
            Set(panel, "_itemTemplate", template, "_grid", grid);

            // After a Stone2 run end, the opened panel shows one item with the Stone2 title.
            Mail(new LeagueUpdateMessage { MessageType = LeagueMessageType.EndGroupRun, RunEndRecord = new PvpMineRecord { PointName = league, League = League.Stone2 } });
            Deliver(1);
            panel.Open();
            var item = Assert.Single(grid.GetComponentsInChildren<MineInfoItem>(true));
            Assert.Equal(TextManager.LocalizeLeagueTitle(League.Stone2), ((UILabel)Get(item, "_leagueName")).text);

            Mail(new LeagueUpdateMessage { MessageType = LeagueMessageType.EndGroupRun, RunEndRecord = new PvpMineRecord { PointName = league, League = League.Stone1 } });
            Deliver(1);
            // Opening the panel again after a Stone1 record reuses the same item and updates its
            // title.
            panel.Open();
            Assert.Same(item, Assert.Single(grid.GetComponentsInChildren<MineInfoItem>(true)));
            Assert.Equal(TextManager.LocalizeLeagueTitle(League.Stone1), ((UILabel)Get(item, "_leagueName")).text);
        }

        /// <summary>
        /// The component sits two levels below parent, on a child under a holder object.
        /// </summary>
        private static T Child<T>(Component parent, string name) where T : Component
        {
            var holder = new GameObject(name + "Holder");
            holder.transform.SetParent(parent.transform);
            var child = new GameObject(name);
            child.transform.SetParent(holder.transform);
            return child.AddComponent<T>();
        }

        // The server found no player for the mine: the SpawnBot message gives a bot on the level the
        // mine names, its path from the start past the prime to a finish apart from the start (a raid
        // there keeps its one start-finish tile: ProgressionTests.WonRaidPaysItsLootResource), and the
        // mail after it is taken. The attack is played
        // with a built tower to its end and the server's answer to the win captures the mine.
        [Fact]
        public void SpawnBotGivesABotOnTheMinesLevelAndTheAttackWonWithATowerCapturesTheMine()
        {
            GameStart.Run();
            PlayerProfile profile = Core.PlayerProfile;
            MinePointState mine = profile.GetMinePointState(Mine);
            // The SpawnBot message names only the mine's point. Together with a rating message,
            // two messages are delivered.
            Mail(new PvpAttackMessage { Type = PvpAttackMessageType.SpawnBot, NewMiningGroup = new MiningGroup { PointName = Mine } });
            Mail(new PvpRatingChangeMessage { NewPvpRating = 1500, NewNumSessionsPlayed = 1 });
            Deliver(2);
            Assert.Equal(1500, profile.PVPRating);
            Assert.Equal(PvpOpponentKind.Fake, mine.OpponentKind);
            // The bot level's single path runs from waypoint 1 through 2 to 5.
            Assert.Equal(new[] { "1", "2", "5" }, mine.MapLevel.BaseSpawnSettings.Paths.Single().Waypoints);

            // Core.GoToSession's progress for the mine. The deck's one tower (one use, one target) holds a
            // generated level's swarm waves only at times, and from level 7 (15 waves and a boss) not at
            // all: the player enters with more HP than the creeps can take (the mine's 20 primes and a
            // boss's 10), as a talent gives it, so the attack runs until its last wave is over.
            var progress = new SessionProgress(Mine, profile.Level, profile.Collection, null, 0) { Mode = mine.SessionMode, DifficultyMode = mine.DifficultyMode, MiningGroup = profile.GetMiningGroup(Mine) };
            ICardInstance towerCard = BattleTests.DeckCard(CardInstanceKind.Tower, "l_shoot_tower");
            ICollection<Node> nodes;
            // The extra HP is taken back in finally, together with ending the battle.
            profile.Talents.IncreaseSessionEntryHp(11);
            var session = BattleTests.StartBattle(progress, out nodes, towerCard.CardType.EntityId);
            try
            {
                Assert.NotEmpty(session.MapLevel.SpawnSettings.Waves);
                Assert.True(BattleTests.PlayWithATower(session, progress, towerCard, nodes));
            }
            finally
            {
                BattleTests.EndBattle();
                profile.Talents.IncreaseSessionEntryHp(-11);
            }
            // The server's answer to the win gives the player's group g5 and +5 rating. It is
            // cleared right after, so later sessions do not get it: 1500 + 5 = 1505.
            GameStart.Server.SessionEndResult = new SessionEndServerResult { NewMiningGroup = Group("g5", Core.Client.PlayerId, 0), PvpRatingChange = 5 };
            BattleTests.SendResult(progress, session, SessionResult.Win);
            GameStart.Server.SessionEndResult = new SessionEndServerResult();
            Assert.Equal(MineState.Mining, mine.MineState);
            Assert.Equal("g5", mine.MiningGroup.Id);
            Assert.Equal(1505, profile.PVPRating);

            // the mine is left as the zone unlock leaves it, for the mine test
            profile.HideMine(mine, PointVisibilityReason.Cheat);
            profile.RequestOpponentForMine(mine, OpponentRequestType.UnlockZone, true);
        }

        [Fact]
        public void MineWonWhoseResultDidNotArriveIsCapturedWhenTheServerConfirmsTheSession()
        {
            GameStart.Run();
            PlayerProfile profile = Core.PlayerProfile;
            MinePointState mine = profile.GetMinePointState(Mine);
            Mail(new PvpAttackMessage { Type = PvpAttackMessageType.OpponentMatch, NewMiningGroup = Group("g3", 78, 0) });
            Deliver(1);
            SessionEndReport report = WinOnMine(profile);

            // The server confirms the session with the stripped report and its result. Processing
            // that message alone captures the mine with g4.
            var confirmation = new GameSessionConfirmation { StrippedReport = report, ServerResult = new SessionEndServerResult { NewMiningGroup = Group("g4", Core.Client.PlayerId, 0) } };
            Mail(new ServiceMessage { MessageType = ServiceMessageType.ConfirmGameSession, GameSessionConfirmation = confirmation });
            Deliver(1);
            Assert.Equal(MineState.Mining, mine.MineState);
            Assert.Equal("g4", mine.MiningGroup.Id);

            // the mine is left as the zone unlock leaves it, for the mine test
            profile.HideMine(mine, PointVisibilityReason.Cheat);
            profile.RequestOpponentForMine(mine, OpponentRequestType.UnlockZone, true);
        }
    }
}
