using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BELVANEX;
using PWD.UserInterface;
using SharedTypes;
using UnityEngine;
using Xunit;

namespace PWD.Tests
{
    public class BattleTests
    {
        const string Story1 = "Zone01_Start/Story1";

        [Fact]
        public void FirstStoryPointGeneratesItsLevelWithAPathFromStartToFinish()
        {
            GameStart.Run();

            MapLevel level = Core.PlayerProfile.GetPointSessionMapLevel(Story1, SessionMode.Regular, true);

            Assert.Equal("Map01", level.MapName);
            Assert.Equal(new[] { "1", "2" }, level.SpawnSettings.Paths.Single().Waypoints);
            Assert.Equal(9, level.SpawnSettings.Waves.Length);
            Assert.Equal("bronnerog_boss_creep", level.SpawnSettings.BossAura.BossKey);
        }

        // The creep and tower prefabs are art: blank ones stand for them in the Library.
        static void LoadBlankPrefabs(SpawnSettings spawnSettings, params string[] entities)
        {
            var loaded = new HashSet<EntitySettings>();
            foreach (var name in spawnSettings.GetAllEntities().Concat(entities))
            {
                foreach (var prefab in EntityPrefabsCollector.GetPrefabsFromEntitySettings(SettingsStorage.GetEntitySettings(name), loaded))
                {
                    Library.AddPrefab(new GameObject(prefab).AddComponent<EntityView>().gameObject);
                }
            }
        }

        // Core.GoToSession as far as the engine content allows: the session starts initializing,
        // then waits for the level art, so the test takes the steps that follow it (Core holding
        // the session manager, the managers, the deck, the player's HP) on the generated level.
        internal static SessionManager StartBattle(SessionProgress progress, out ICollection<Node> nodes, params string[] entities)
        {
            var profile = Core.PlayerProfile;
            var session = new SessionManager();
            if (Library.Instance == null)
            {
                new GameObject("Library").AddComponent<Library>();
            }
            session.StartInitializing(progress, SessionManager.PreviewMode.None);
            LoadBlankPrefabs(session.MapLevel.SpawnSettings, entities);
            CoreSession.SetValue(GameStart.Run(), session);
            progress.StartPlayerHp = progress.PlayerHp = profile.Talents.SessionEntryHp;
            EntityManager.Init();
            nodes = MapLevelGenerator.GetMapNodes(session.MapLevel).Values;
            SpawnManager.Init(session.MapLevel.SpawnSettings, nodes, new SessionResourceManager());
            SpawnManager.Instance.BossComming += boss => { }; // the session shows the boss cinematic of its UI here
            SpawnManager.Instance.Start(false);
            typeof(SessionManager).GetMethod("SetupDeck", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(session, null);
            return session;
        }

        static readonly FieldInfo CoreSession = typeof(Core).GetField("_sessionManager", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static void EndBattle()
        {
            SpawnManager.Dispose();
            EntityManager.Dispose();
            CoreSession.SetValue(GameStart.Run(), null);
        }

        internal static SessionProgress StoryProgress(string pointName = Story1)
        {
            var profile = Core.PlayerProfile;
            return new SessionProgress(pointName, profile.Level, profile.Collection, profile.GetPointState(pointName).FriendHelpId, 0) { Mode = SessionMode.Regular };
        }

        // GameOver's steps below the UI: the report goes to the server and its answer is processed.
        internal static SessionEndReport SendResult(SessionProgress progress, SessionManager session, SessionResult result)
        {
            var profile = Core.PlayerProfile;
            progress.EntryFee = profile.SessionStart(profile.Talents.SessionEntryPrimeCost, PlayerResourceType.Prime(), progress.CardCollection);
            progress.Result = result;
            progress.AllEntities = session.MapLevel.SpawnSettings.GetAllEntities();
            SessionEndReport report = profile.GenerateSessionEndReport(progress, session.MapPointState, -1);
            Client.SessionEndProcessingCode? code = null;
            SessionEndServerResult serverResult = null;
            Core.Client.ProcessSessionEndAsync(report, (c, r) => { code = c; serverResult = r; });
            GameStart.Tick(() => code != null);
            Assert.Equal(Client.SessionEndProcessingCode.Ok, code);
            profile.UpdateStateAfterSession(report, serverResult, false, PlayerProfile.SessionRewardMode.Regular);
            return report;
        }

        [Fact]
        public void CreepsOfTheFirstStoryLevelWalkToTheFinishAndTheLossReachesTheServer()
        {
            GameStart.Run();
            var point = (StoryPointState)Core.PlayerProfile.GetPointState(Story1);
            int losses = point.LossCount;
            LoseTheFirstStoryLevel();
            Assert.Equal(losses + 1, point.LossCount);
        }

        // Nothing is built: the creeps walk to the finish and take the player's HP to 0, and the game
        // ends the battle with its loss (SessionManager.GameOver): the loss is sent and the loss window shows.
        internal static void LoseTheFirstStoryLevel()
        {
            var progress = StoryProgress();
            ICollection<Node> nodes;
            var session = StartBattle(progress, out nodes);
            Action leaveUi;
            VictoryWindow window = SessionUi(session, progress, out leaveUi);
            try
            {
                SpawnManager.Instance.Active = true;
                for (int i = 0; i < 3000 && progress.PlayerHp > 0; i++)
                {
                    SpawnManager.Instance.Update(0.1f);
                    EntityManager.Instance.Update(0.1f);
                }
                Assert.Equal(SessionResult.Loss, progress.Result);
                GameStart.Tick(() => window.HasState(VictoryWindow.States.ResAnimationDone));
            }
            finally
            {
                EndBattle();
                leaveUi();
            }
        }

        // The session scene's UI as its prefabs hold it, which GameOver shows the result on (the
        // session UI, the waiter screen, the windows' victory window), and the session's camera; the
        // entry fee that SessionReady takes. Gives what closes the window, which waits for the player's
        // continue to the map, and takes the UI away.
        static VictoryWindow SessionUi(SessionManager session, SessionProgress progress, out Action leave)
        {
            var profile = Core.PlayerProfile;
            progress.EntryFee = profile.SessionStart(profile.Talents.SessionEntryPrimeCost, PlayerResourceType.Prime(), progress.CardCollection);
            WindowController windowsBefore = BELVANEX.UserInterface.Ui.Get<WindowController>();
            var ui = ShopTests.Prefab<SessionUiController>("SessionUi", 1);
            foreach (var property in typeof(SessionUiController).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                var subordinate = ShopTests.Prefab(property.PropertyType, property.Name, 1);
                property.PropertyType.GetProperty("Controller").SetValue(subordinate, ui);
                property.SetValue(ui, subordinate);
            }
            BELVANEX.UserInterface.Ui.RegisterController(ui);
            if (BELVANEX.UserInterface.Ui.Get<WaiterScreenController>() == null)
            {
                var waiter = ShopTests.Prefab<WaiterScreenController>("Waiter", 1);
                TestFields.Set(waiter, "_bg", waiter.gameObject.AddComponent<UITexture>(), "_fadeTweener", waiter.gameObject.AddComponent<TweenAlpha>());
                waiter.gameObject.SetActive(true);
            }
            var modal = BELVANEX.UserInterface.Ui.Get<ModalController>() ?? new GameObject("Modal").AddComponent<ModalController>();
            TestFields.Set(modal, "<SmallPopUp>k__BackingField", modal.SmallPopUp ?? ShopTests.Prefab<SmallInfoPopUp>("SmallPopUp", 1));
            var windows = BELVANEX.UserInterface.Ui.Get<WindowController>() ?? new GameObject("Windows").AddComponent<WindowController>();
            windows.TakeCardWindow = windows.TakeCardWindow ?? ShopTests.Prefab<TakeCardWindow>("TakeCard", 1);
            TestFields.Set(windows, "<LevelUpScreen>k__BackingField", windows.LevelUpScreen ?? ShopTests.Prefab<LevelUpScreen>("LevelUp", 1));
            var window = ShopTests.Prefab<VictoryWindow>("Victory", 1);
            window.Controller = windows;
            typeof(WindowController).GetProperty("VictoryWindow").SetValue(windows, window);
            TestFields.Set(session, "<CameraController>k__BackingField", ShopTests.Prefab<GameCameraController>("Camera", 1));
            leave = () =>
            {
                window.Disable();
                BELVANEX.UserInterface.Ui.UnRegisterController(ui);
                if (windowsBefore == null)
                {
                    BELVANEX.UserInterface.Ui.UnRegisterController(windows);
                }
            };
            return window;
        }

        // The player builds the deck's tower on a build node and upgrades it whenever the prime
        // allows; the creeps the tower kills pay for the upgrades, and every wave dies.
        [Fact]
        public void BuildingAndUpgradingATowerWinsTheFirstStoryLevel()
        {
            GameStart.Run();
            var profile = Core.PlayerProfile;
            var progress = StoryProgress();
            ICardInstance towerCard = DeckCard(CardInstanceKind.Tower, "l_shoot_tower");
            ICollection<Node> nodes;
            var session = StartBattle(progress, out nodes, towerCard.CardType.EntityId);
            try
            {
                Assert.Equal(1f, UnityEngine.Time.timeScale);
                Assert.True(PlayWithATower(session, progress, towerCard, nodes));
            }
            finally
            {
                EndBattle();
            }

            int prime = profile.Resources.Prime;
            SessionEndReport report = SendResult(progress, session, SessionResult.Win);
            var point = (StoryPointState)profile.GetPointState(Story1);
            Assert.Equal(1, (int)point.CompleteCount);
            Assert.Equal(1, point.WinCount);
            Assert.True(report.BonusPrime > 0);
            Assert.Equal(prime - progress.EntryFee + report.BonusPrime, profile.Resources.Prime);
        }

        // ZoneGMEventPointPopUp.OnAttack below the UI: the zone event the server hands over names the
        // first story level's map, its battle starts on the event's point, a tower built and upgraded
        // kills every wave and the win pays the event currency.
        [Fact]
        public void ZoneEventBattleStartsAndItsWinPaysTheEventCurrency()
        {
            GameStart.Run();
            ZoneGMEvent zone = ActiveZoneEvent();
            int drop = zone.CurrencyDropForDifficultyLevel(zone.GetPointDifficulty());
            int currency = zone.GetEventCurrency();
            SessionEndReport report = WinZoneBattle(zone, drop);
            Assert.Equal(CurrencyAction.ZoneEventWinReward, report.SessionRewards.Action);
            Assert.Equal(currency + drop, zone.GetEventCurrency());
            EndZoneEvent();
        }

        // The ship window puts a crew member whose talent raises the prime reward in a cabin; a won
        // battle (a zone event's: the story point stays open for the story tests) pays a prime reward
        // that carries the talent's bonus (50 % and more for this one).
        [Fact]
        public void CrewMemberInACabinRaisesAWonBattlesPrimeReward()
        {
            GameStart.Run();
            var profile = Core.PlayerProfile;
            var ship = profile.ShipManager;
            var crew = CardInstanceHelper.InstantiateCard("audrey_crew", new CardUpgrades(), CurrencyAction.Cheat);
            profile.Collection.AddCard(crew);
            int cabin;
            ICardInstance moved;
            Assert.True(ship.TryProcessHero(crew, out cabin, out moved));
            ZoneGMEvent zone = ActiveZoneEvent();
            int prime = profile.Resources.Prime;
            SessionEndReport report;
            try
            {
                report = WinZoneBattle(zone, 0);
            }
            finally
            {
                ship.TryProcessCabin(cabin, out moved);
                EndZoneEvent();
            }
            var reward = ConstantData.GetSessionPrimeReward(report.EntryFee, report.StartPlayerHp, report.PlayerHp, report.StartPlayerPrime, report.PrimeLeft);
            int plain = reward.Item1 + reward.Item2;
            Assert.True(report.BonusPrime >= plain + plain / 2 - 1, report.BonusPrime + " for a plain " + plain);
            Assert.Equal(prime - report.EntryFee + report.BonusPrime, profile.Resources.Prime);
        }

        static ZoneGMEvent ActiveZoneEvent()
        {
            DateTime now = DateTime.UtcNow;
            var zone = new ZoneGMEvent { EventId = 18, StartTime = now.AddHours(-1), EndTime = now.AddDays(1), ModifyTime = now, SessionMapName = "sPVE_1", MaxStamina = 2, CurrencyCode = "zone18", RewardDropBase = 5, RewardDropIncrease = 1 };
            GameStart.Server.GMEvents = new GetGMEventsResult { Version = 18, ZoneEvents = new List<ZoneGMEvent> { zone } };
            IGMEventManager events = Core.PlayerProfile.GMEventManager;
            GameStart.Tick(() => events.Zones.GetActive() != null && events.Zones.GetActive().EventId == 18);
            GameStart.Server.GMEvents = new GetGMEventsResult();
            return events.Zones.GetActive();
        }

        // The session's end callback drops the cached point; the first GM event load (the server
        // answers "no change" again), which picks the start dialog once a run, is left to the test
        // that hands its events over next.
        static void EndZoneEvent()
        {
            IGMEventManager events = Core.PlayerProfile.GMEventManager;
            events.Zones.InvalidatePointCache();
            TestFields.Set(events, "_firstLoadDone", false);
        }

        static SessionEndReport WinZoneBattle(ZoneGMEvent zone, int drop)
        {
            var profile = Core.PlayerProfile;
            return WinBattle(ZoneGMEventsExt.GenerateNewSessionProgress(zone, profile.Level, profile.Collection, drop));
        }

        // The battle played with the deck's tower, built and upgraded, to its win, and the win sent.
        internal static SessionEndReport WinBattle(SessionProgress progress)
        {
            ICardInstance towerCard = DeckCard(CardInstanceKind.Tower, "l_shoot_tower");
            ICollection<Node> nodes;
            var session = StartBattle(progress, out nodes, towerCard.CardType.EntityId);
            try
            {
                Assert.True(PlayWithATower(session, progress, towerCard, nodes));
            }
            finally
            {
                EndBattle();
            }
            return SendResult(progress, session, SessionResult.Win);
        }

        // The player builds the deck's tower on a build node and upgrades it whenever the prime allows,
        // until every wave is dead or the creeps take the last HP; true when every wave died.
        internal static bool PlayWithATower(SessionManager session, SessionProgress progress, ICardInstance towerCard, ICollection<Node> nodes)
        {
            var towerType = (TowerCardType)towerCard.CardType;
            bool allWavesDead = false;
            var started = new List<Entity>();
            SpawnManager.Instance.OnStartEntity += started.Add;
            SpawnManager.Instance.OnAllWavesDead += () => allWavesDead = true;
            session.ConfirmCardBuild(towerCard, nodes.First(n => n.CanBuild), true);
            Entity tower = started.Single(e => e.Key == towerType.EntityId);
            SpawnManager.Instance.Active = true;
            for (int i = 0; i < 3000 && !allWavesDead && progress.PlayerHp > 0; i++)
            {
                if (session.CanUpgradeTower(tower))
                {
                    session.UpgradeTower(tower, towerType);
                }
                SpawnManager.Instance.Update(0.1f);
                EntityManager.Instance.Update(0.1f);
            }
            Assert.True(tower.Upgrade.Level > 1);
            return allWavesDead && progress.PlayerHp > 0;
        }

        // A replayable point that the profile's update spawned, played with a built and upgraded
        // tower to its win: the win rolls one of the point's loot slots, and the slot's card goes to
        // the collection and to the received loot that the victory window shows.
        [Fact]
        public void WonReplayablePointGivesTheCardOfARolledLootSlot()
        {
            GameStart.Run();
            var profile = Core.PlayerProfile;
            RpvePointState point = SpawnReplayablePoint();
            var slotCards = point.Loot.Select(l => l.Id).ToList();
            SessionProgress progress;
            SessionEndReport report = WinPointBattle(point, out progress);
            ICardInstance card = Assert.Single(report.ReceivedLoot);
            Assert.Contains(card.CardType.Id, slotCards);
            Assert.Contains(card, profile.Collection.AllCards());
        }

        // A map point's battle (Core.GoToSession's progress), played with a built and upgraded tower to its win.
        internal static SessionEndReport WinPointBattle(MapPointState point, out SessionProgress progress)
        {
            var profile = Core.PlayerProfile;
            progress = new SessionProgress(point.PointName, profile.Level, profile.Collection, point.FriendHelpId, 0) { Mode = point.SessionMode, DifficultyMode = point.DifficultyMode };
            progress.SetLootFromMapPointState(point);
            return WinBattle(progress);
        }

        static int _replayablePoints;

        // The profile's update spawns a replayable point when the spawn time of its mode comes; a new
        // map point each time, as a won one stays deactivated.
        internal static RpvePointState SpawnReplayablePoint()
        {
            GameStart.Run();
            var profile = Core.PlayerProfile;
            var point = (RpvePointState)profile.GetPointState(MapPoint("rPvE" + ++_replayablePoints, MapPointType.ReplayablePve, "sPVE_1"));
            profile.SetNextPveSpawnTime(SessionMode.Replayable, DifficultyMode.Normal, profile.CurrentTime.AddSeconds(-1));
            GameStart.Tick(() => { Core.Client.UpdateProfile(); return point.Visibility == MapPointVisibility.Visible; });
            return point;
        }

        // A map point of the world map prefab; the profile takes up a new point as it loads.
        internal static string MapPoint(string name, MapPointType type, string levelName = null, GameObject zone = null)
        {
            GameStart.Run();
            var profile = Core.PlayerProfile;
            if (GameObject.Find(name) == null)
            {
                var point = new GameObject(name);
                point.transform.SetParent((zone ?? GameObject.Find("Zone01_Start")).transform);
                var pointInfo = point.AddComponent<WorldMapPoint>().Info;
                pointInfo.Type = type;
                pointInfo.LevelName = levelName;
                EngineHost.Tick(GameStart.FrameTime);
                var info = Core.ValidateWorldMapAndGenerateInfo();
                CoreWorldMapInfo.SetValue(GameStart.Run(), info);
                profile.SetWorldMapInfo(info);
                profile.SaveLocal();
                Assert.True(profile.LoadLocal());
            }
            return (zone == null ? "Zone01_Start" : zone.name) + "/" + name;
        }

        static readonly FieldInfo CoreWorldMapInfo = typeof(Core).GetField("_worldMapInfo", BindingFlags.Instance | BindingFlags.NonPublic);

        // A new player's startup deck is empty in the data (ConstantData.StartupTowers, StartupMagic): the player gets one card.
        internal static ICardInstance DeckCard(CardInstanceKind kind, string cardTypeId)
        {
            var collection = Core.PlayerProfile.Collection;
            var card = collection.GetCardsInDeck().FirstOrDefault(c => c.Kind == kind);
            if (card == null)
            {
                card = CardInstanceHelper.InstantiateEmptyCard(cardTypeId, CurrencyAction.Cheat);
                collection.AddCard(card);
                collection.AssignCardToDeckSlot(card, 0);
            }
            return card;
        }

        // A damage rune in the deck tower's first slot: the infocard's stats and the tower built in
        // the battle both carry the rune's damage bonus.
        [Fact]
        public void RunedTowerIsBuiltInTheBattleWithTheRuneBonus()
        {
            GameStart.Run();
            var collection = Core.PlayerProfile.Collection;
            ICardInstance towerCard = DeckCard(CardInstanceKind.Tower, "l_shoot_tower");
            var towerType = (TowerCardType)towerCard.CardType;
            float damage = towerCard.BuildEntityModifiers().Damage;
            var rune = CardInstanceHelper.InstantiateEmptyCard("damage_tower_rune1", CurrencyAction.Cheat);
            collection.AddCard(rune);
            Assert.True(collection.InsertRuneInCard(towerCard, 0, rune));
            ICollection<Node> nodes;
            var session = StartBattle(StoryProgress(), out nodes, towerType.EntityId);
            try
            {
                var started = new List<Entity>();
                SpawnManager.Instance.OnStartEntity += started.Add;
                session.ConfirmCardBuild(towerCard, nodes.First(n => n.CanBuild), true);
                Entity tower = started.Single(e => e.Key == towerType.EntityId);
                Assert.Equal(damage * 1.1f, tower.Modifiers.Damage, 3);
                Assert.Equal(tower.Modifiers.Damage, towerCard.BuildEntityModifiers().Damage, 3);
            }
            finally
            {
                EndBattle();
                collection.RemoveRuneFromCard(towerCard, 0, true);
            }
        }

        // The build menu confirms through ConfirmCardBuild, the tower menu upgrades and sells, the
        // magic deck casts through UseMagic; SetupDeck is the session's step once the level is ready.
        [Fact]
        public void TowerIsBuiltUpgradedAndSoldAndASpellHitsCreepsInTheBattle()
        {
            GameStart.Run();
            var progress = StoryProgress();
            ICardInstance towerCard = DeckCard(CardInstanceKind.Tower, "l_shoot_tower");
            ICardInstance magicCard = DeckCard(CardInstanceKind.Magic, "fireball_magic");
            var towerType = (TowerCardType)towerCard.CardType;
            ICollection<Node> nodes;
            var session = StartBattle(progress, out nodes, towerType.EntityId, magicCard.CardType.EntityId);
            try
            {
                var started = new List<Entity>();
                SpawnManager.Instance.OnStartEntity += started.Add;
                int prime = session.SessionCurrency;
                int price = session.GetTowerBuildPrice(towerType.Id);
                int uses = session.GetCardUseCount(towerType.Id);
                Assert.True(price > 0 && session.CanBuildTower(towerType.Id));

                Node node = nodes.First(n => n.CanBuild);
                session.ConfirmCardBuild(towerCard, node, true);
                Entity tower = started.Single(e => e.Key == towerType.EntityId);
                Assert.False(node.CanBuild);
                Assert.Equal(new[] { tower }, SpawnManager.Instance.PathManager.GetOccupierEntitiesInNode(node));
                Assert.Equal(prime - price, session.SessionCurrency);
                Assert.Equal(uses - 1, session.GetCardUseCount(towerType.Id));
                Assert.True(session.CanUpgradeTower(tower));
                session.UpgradeTower(tower, towerType);
                Assert.Equal(1, tower.Upgrade.Level);
                Assert.Equal(prime - price - price / 2, session.SessionCurrency);
                // A sold tower gives back a quarter of what was paid for it (the default sell coefficient), rounded down per payment.
                int sellPrice = session.GetTowerSellPrice(tower, towerType).Item1;
                Assert.Equal(price / 4 + price / 2 / 4, sellPrice);
                session.SellTower(tower, towerType);
                Assert.True(node.CanBuild);
                Assert.Equal(prime - price - price / 2 + sellPrice, session.SessionCurrency);

                SpawnManager.Instance.Active = true;
                Entity creep = null;
                for (int i = 0; i < 600 && creep == null; i++)
                {
                    SpawnManager.Instance.Update(0.1f);
                    EntityManager.Instance.Update(0.1f);
                    creep = started.FirstOrDefault(e => e.Modifiers.Flags.Is(EntityFlags.Creep) && e.State == EntityStates.Alive && e.CurrentNode != null);
                }
                float hp = creep.Health.Value;
                session.UseMagic(magicCard, creep.CurrentNode);
                EntityManager.Instance.Update(0.1f);
                Assert.True(creep.Health.Value < hp && progress.MagicDamage > 0);
                Assert.Equal(1, (int)progress.UsedMagics);
            }
            finally
            {
                EndBattle();
            }
        }

        // Every level of the level table on a point of its kind, played first and played again:
        // GenerateMapLevel gives it groups of a configuration its map ships, paths, waves and start
        // entities, and the spawn manager builds the start entities on the tiles they name.
        [Fact]
        public void EveryLevelOfTheTableIsGeneratedAndItsStartEntitiesAreBuilt()
        {
            GameStart.Run();
            var levels = (Dictionary<string, MapLevelSettings>)typeof(SettingsStorage).GetField("_mapLevelSettings", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var errors = new List<string>();
            Action<LogType, LogChannels, string> capture = (type, channel, text) =>
            {
                if (type == LogType.Error && (channel == LogChannels.ENTITY || text.Contains("Cannot find") || text.Contains("not found")))
                {
                    errors.Add(text);
                }
            };
            if (Library.Instance == null)
            {
                new GameObject("Library").AddComponent<Library>();
            }
            // The level art and its camera, which the session loads, are engine content: blank ones
            // stand for them, and a frame starts the start entities' views.
            var session = new SessionManager();
            var art = new GameObject("MapArt").AddComponent<MapArt>();
            TestFields.Set(TestFields.Get(session, "_resourceManager"), "<MapArt>k__BackingField", art);
            TestFields.Set(session, "<CameraController>k__BackingField", art.gameObject.AddComponent<GameCameraController>());
            CoreSession.SetValue(GameStart.Run(), session);
            Log.Callback += capture;
            try
            {
                foreach (var pair in levels)
                {
                    MapPointState point = pair.Key.StartsWith("sPVE") ? new StoryPointState() : pair.Key.Contains("_ePvE") ? new EpvePointState()
                        : pair.Key.Contains("_rPvE") ? new RpvePointState() : (MapPointState)new RaidPointState();
                    point.CachedInfo = new MapPointInfo { LevelName = pair.Key };
                    point.DifficultyMode = point is StoryPointState ? DifficultyMode.None : DifficultyMode.Normal;
                    for (int completed = 0; completed < 2; completed++)
                    {
                        point.CompleteCount = completed;
                        var random = new System.Random(completed);
                        MapLevel level = MapLevelGenerator.GenerateMapLevel(point, Core.PlayerProfile, point.SessionMode, random);
                        SpawnSettings spawn = MapLevelGenerator.GenerateSpawnSettings(level.BaseSpawnSettings, point.SessionMode, point.DifficultyMode, null, point.BattleDifficulty, random);
                        Assert.NotEmpty(level.Groups);
                        Assert.NotEmpty(spawn.Paths);
                        Assert.NotEmpty(spawn.Waves);
                        LoadBlankPrefabs(spawn);
                        EntityManager.Init();
                        SpawnManager.Init(spawn, MapLevelGenerator.GetMapNodes(level).Values, new SessionResourceManager());
                        try
                        {
                            SpawnManager.Instance.Start(false);
                            EngineHost.Tick(GameStart.FrameTime);
                            foreach (var entity in spawn.StartEntities)
                            {
                                Assert.NotEmpty(EntityManager.Instance.GetEntitiesWithKey(entity.EntityName));
                            }
                        }
                        finally
                        {
                            SpawnManager.Dispose();
                            EntityManager.Dispose();
                        }
                    }
                    var configs = MapLoader.GetConfigsListForMap(pair.Value.MapName);
                    foreach (var generator in new[] { pair.Value.First, pair.Value.Default }.Where(g => g != null))
                    {
                        Assert.Subset(new HashSet<string>(configs), new HashSet<string>(generator.SettingsPool == null ? new[] { generator.SettingsName } : generator.SettingsPool.Select(t => t.Name)));
                    }
                }
            }
            finally
            {
                Log.Callback -= capture;
                CoreSession.SetValue(GameStart.Run(), null);
            }
            Assert.Empty(errors);
        }

        // The second story level, on Map04 with its two damage totems: the player builds the deck's
        // tower and upgrades it whenever the prime allows, every wave dies and the win is paid.
        [Fact]
        public void BuildingAndUpgradingATowerWinsTheSecondStoryLevel()
        {
            const string story2 = "Zone01_Start/Story2";
            GameStart.Run();
            var profile = Core.PlayerProfile;
            var progress = StoryProgress(story2);
            ICardInstance towerCard = DeckCard(CardInstanceKind.Tower, "l_shoot_tower");
            ICollection<Node> nodes;
            var session = StartBattle(progress, out nodes, towerCard.CardType.EntityId);
            try
            {
                Assert.Equal("Map04", session.MapLevel.MapName);
                Assert.Equal(2, EntityManager.Instance.GetEntitiesWithKey("damage_totem").Count());
                Assert.True(PlayWithATower(session, progress, towerCard, nodes));
            }
            finally
            {
                EndBattle();
            }

            SessionEndReport report = SendResult(progress, session, SessionResult.Win);
            var point = (StoryPointState)profile.GetPointState(story2);
            Assert.Equal(1, (int)point.CompleteCount);
            Assert.True(report.BonusPrime > 0);
        }

        // A raid point that the timed spawn opened, won with the deck's tower: the game ends the battle
        // with its win and shows the victory window, whose challenge button has Core call
        // SessionManager.Challenge; the next round's waves spawn, the player upgrades the tower as the
        // prime allows until the game ends the round with its win, which is processed as the point's
        // first challenge, with the raid's loot raised.
        [Fact]
        public void ChallengeRoundAfterAWonRaidHasWavesThatArePlayedToItsEnd()
        {
            GameStart.Run();
            var profile = Core.PlayerProfile;
            var point = (RaidPointState)profile.GetPointState(MapPoint("ChallengeRaid", MapPointType.RaidPve, "Map01_Raid"));
            profile.SetNextPveSpawnTime(SessionMode.Raid, DifficultyMode.Easy, profile.CurrentTime.AddSeconds(-1));
            GameStart.Tick(() => { Core.Client.UpdateProfile(); return point.Visibility == MapPointVisibility.Visible; });
            var progress = new SessionProgress(point.PointName, profile.Level, profile.Collection, point.FriendHelpId, 0) { Mode = point.SessionMode, DifficultyMode = point.DifficultyMode };
            progress.SetLootFromMapPointState(point);
            ICardInstance towerCard = DeckCard(CardInstanceKind.Tower, "l_shoot_tower");
            var towerType = (TowerCardType)towerCard.CardType;
            ICollection<Node> nodes;
            var session = StartBattle(progress, out nodes, towerType.EntityId);
            Action leaveUi;
            VictoryWindow window = SessionUi(session, progress, out leaveUi);
            Action leaveSession = SessionStart(session);
            try
            {
                Assert.True(PlayWithATower(session, progress, towerCard, nodes));
                Assert.Equal(SessionResult.Win, progress.Result);
                GameStart.Tick(() => window.HasState(VictoryWindow.States.ReadyToMainAnimation));
                SessionEndReport won = window.Report;
                int completed = point.CompleteCount;

                window.OnChallenge();
                GameStart.Tick(() => session.SessionProgress != progress);
                SessionProgress round = session.SessionProgress;
                Entity tower = EntityManager.Instance.GetEntitiesWithKey(towerType.EntityId).Single();
                for (int i = 0; i < 3000 && round.Result == SessionResult.None; i++)
                {
                    if (session.CanUpgradeTower(tower))
                    {
                        session.UpgradeTower(tower, towerType);
                    }
                    SpawnManager.Instance.Update(0.1f);
                    EntityManager.Instance.Update(0.1f);
                }
                Assert.Equal(SessionResult.Win, round.Result);
                Assert.True(SpawnManager.Instance.SpawnedWavesCount > 0);
                Assert.Equal((int)SpawnManager.Instance.TotalWaves, SpawnManager.Instance.SpawnedWavesCount);
                Assert.True(SpawnManager.Instance.KilledWavesCount > 0);

                GameStart.Tick(() => window.Report != won && window.HasState(VictoryWindow.States.ReadyToMainAnimation));
                Assert.Equal(1, (int)window.Report.ChallengeNumber);
                Assert.Equal(completed + 1, (int)point.CompleteCount);
                Assert.True(window.Report.SessionRewards.ResourceReward.Amount > progress.LootResource.Amount);
            }
            finally
            {
                EndBattle();
                leaveSession();
                leaveUi();
            }
        }

        // What the session's start (InitManagers) holds beyond StartBattle that the challenge reaches:
        // the end of the last wave ends the battle, the path hints (their mesh is art), and the map's
        // UI that Ui.SwitchToSession hides; gives back what undoes it.
        static Action SessionStart(SessionManager session)
        {
            SpawnManager.Instance.OnAllWavesDead += (Action)Delegate.CreateDelegate(typeof(Action), session, "OnAllWavesDead");
            var pathHint = (GameObject)Resources.Load("Prefabs/path_hint_mesh");
            if (pathHint.GetComponent<MeshFilter>() == null)
            {
                pathHint.AddComponent<MeshFilter>();
                pathHint.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            }
            PathHintManager.Init();
            var mapUi = ShopTests.Prefab<MapUiController>("MapUi", 1);
            TestFields.Set(mapUi, "_popUpDecorator", new WorldMapPopUpDecorator(new IWorldMapPopUp[0]), "<ChangeBattlePopUp>k__BackingField", ShopTests.Prefab<ChangeBattlePopUp>("ChangeBattle", 1));
            var worldmapUi = ShopTests.Prefab<BELVANEX.UserInterface.WorldmapUIController>("WorldmapUi", 1);
            BELVANEX.UserInterface.Ui.RegisterController(mapUi);
            BELVANEX.UserInterface.Ui.RegisterController(worldmapUi);
            return () =>
            {
                PathHintManager.Dispose();
                BELVANEX.UserInterface.Ui.UnRegisterController(mapUi);
                BELVANEX.UserInterface.Ui.UnRegisterController(worldmapUi);
            };
        }
    }
}
