using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BELVANEX;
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

        internal static SessionProgress StoryProgress()
        {
            var profile = Core.PlayerProfile;
            return new SessionProgress(Story1, profile.Level, profile.Collection, profile.GetPointState(Story1).FriendHelpId, 0) { Mode = SessionMode.Regular };
        }

        // GameOver's steps below the UI: the report goes to the server and its answer is processed.
        internal static SessionEndReport SendResult(SessionProgress progress, SessionManager session, SessionResult result)
        {
            var profile = Core.PlayerProfile;
            progress.EntryFee = profile.SessionStart(profile.Talents.SessionEntryPrimeCost, PlayerResourceType.Prime(), progress.CardCollection);
            progress.Result = result;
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
            var progress = StoryProgress();
            ICollection<Node> nodes;
            var session = StartBattle(progress, out nodes);
            try
            {
                SpawnManager.Instance.Active = true;
                for (int i = 0; i < 600 && progress.PlayerHp == progress.StartPlayerHp; i++)
                {
                    SpawnManager.Instance.Update(0.1f);
                    EntityManager.Instance.Update(0.1f);
                }
            }
            finally
            {
                EndBattle();
            }
            Assert.True(progress.PlayerHp < progress.StartPlayerHp);
            var point = (StoryPointState)Core.PlayerProfile.GetPointState(Story1);
            int losses = point.LossCount;
            SendResult(progress, session, SessionResult.Loss);
            Assert.Equal(losses + 1, point.LossCount);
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
            var towerType = (TowerCardType)towerCard.CardType;
            ICollection<Node> nodes;
            var session = StartBattle(progress, out nodes, towerType.EntityId);
            bool allWavesDead = false;
            try
            {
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
            }
            finally
            {
                EndBattle();
            }
            Assert.True(allWavesDead && progress.PlayerHp > 0);

            int prime = profile.Resources.Prime;
            SessionEndReport report = SendResult(progress, session, SessionResult.Win);
            var point = (StoryPointState)profile.GetPointState(Story1);
            Assert.Equal(1, (int)point.CompleteCount);
            Assert.Equal(1, point.WinCount);
            Assert.True(report.BonusPrime > 0);
            Assert.Equal(prime - progress.EntryFee + report.BonusPrime, profile.Resources.Prime);
        }

        // ZoneGMEventPointPopUp.OnAttack below the UI: the zone event the server hands over names the
        // first story level's map, its battle starts on the event's point and the win pays its currency.
        [Fact]
        public void ZoneEventBattleStartsAndItsWinPaysTheEventCurrency()
        {
            GameStart.Run();
            var profile = Core.PlayerProfile;
            DateTime now = DateTime.UtcNow;
            var zone = new ZoneGMEvent { EventId = 18, StartTime = now.AddHours(-1), EndTime = now.AddDays(1), ModifyTime = now, SessionMapName = "sPVE_1", MaxStamina = 2, CurrencyCode = "zone18", RewardDropBase = 5, RewardDropIncrease = 1 };
            GameStart.Server.GMEvents = new GetGMEventsResult { Version = 18, ZoneEvents = new List<ZoneGMEvent> { zone } };
            IGMEventManager events = profile.GMEventManager;
            GameStart.Tick(() => events.Zones.GetActive() != null && events.Zones.GetActive().EventId == 18);
            zone = events.Zones.GetActive();
            GameStart.Server.GMEvents = new GetGMEventsResult();
            int drop = zone.CurrencyDropForDifficultyLevel(zone.GetPointDifficulty());
            var progress = ZoneGMEventsExt.GenerateNewSessionProgress(zone, profile.Level, profile.Collection, drop);
            ICollection<Node> nodes;
            var session = StartBattle(progress, out nodes);
            var started = new List<Entity>();
            try
            {
                SpawnManager.Instance.OnStartEntity += started.Add;
                SpawnManager.Instance.Active = true;
                for (int i = 0; i < 100 && started.Count == 0; i++)
                {
                    SpawnManager.Instance.Update(0.1f);
                    EntityManager.Instance.Update(0.1f);
                }
            }
            finally
            {
                EndBattle();
            }
            Assert.Contains(started, e => e.Modifiers.Flags.Is(EntityFlags.Creep));

            int currency = zone.GetEventCurrency();
            SessionEndReport report = SendResult(progress, session, SessionResult.Win);
            Assert.Equal(CurrencyAction.ZoneEventWinReward, report.SessionRewards.Action);
            Assert.Equal(currency + drop, zone.GetEventCurrency());

            // The session's end callback drops the cached point; the first GM event load (the server
            // answers "no change" again), which picks the start dialog once a run, is left to the test
            // that hands its events over next.
            events.Zones.InvalidatePointCache();
            TestFields.Set(events, "_firstLoadDone", false);
        }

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
    }
}
