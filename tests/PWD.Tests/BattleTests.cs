using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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

        // The Library and the creep prefabs are art: blank ones stand for them.
        static void LoadBlankPrefabs(SpawnSettings spawnSettings, params string[] entities)
        {
            if (Library.Instance == null)
            {
                new GameObject("Library").AddComponent<Library>();
            }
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
        // the session manager, the managers, the player's HP) on the generated level.
        [Fact]
        public void CreepsOfTheFirstStoryLevelWalkToTheFinishAndTheLossReachesTheServer()
        {
            Core core = GameStart.Run();
            var profile = Core.PlayerProfile;
            var progress = new SessionProgress(Story1, profile.Level, profile.Collection, profile.GetPointState(Story1).FriendHelpId, 0) { Mode = SessionMode.Regular };
            var session = new SessionManager();
            LoadBlankPrefabs(profile.GetPointSessionMapLevel(Story1, SessionMode.Regular, true).SpawnSettings);
            session.StartInitializing(progress, SessionManager.PreviewMode.None);
            FieldInfo coreSession = typeof(Core).GetField("_sessionManager", BindingFlags.Instance | BindingFlags.NonPublic);
            coreSession.SetValue(core, session);
            progress.StartPlayerHp = progress.PlayerHp = profile.Talents.SessionEntryHp;
            EntityManager.Init();
            SpawnManager.Init(session.MapLevel.SpawnSettings, MapLevelGenerator.GetMapNodes(session.MapLevel).Values, new SessionResourceManager());
            try
            {
                SpawnManager.Instance.Start(false);
                SpawnManager.Instance.Active = true;
                for (int i = 0; i < 600 && progress.PlayerHp == progress.StartPlayerHp; i++)
                {
                    SpawnManager.Instance.Update(0.1f);
                    EntityManager.Instance.Update(0.1f);
                }
            }
            finally
            {
                SpawnManager.Dispose();
                EntityManager.Dispose();
                coreSession.SetValue(core, null);
            }
            Assert.True(progress.PlayerHp < progress.StartPlayerHp);

            progress.EntryFee = profile.SessionStart(profile.Talents.SessionEntryPrimeCost, PlayerResourceType.Prime(), progress.CardCollection);
            progress.Result = SessionResult.Loss;
            SessionEndReport report = profile.GenerateSessionEndReport(progress, session.MapPointState, -1);
            Client.SessionEndProcessingCode? code = null;
            Core.Client.ProcessSessionEndAsync(report, (c, r) => code = c);
            GameStart.Tick(() => code != null);
            Assert.Equal(Client.SessionEndProcessingCode.Ok, code);
        }

        // A new player's startup deck is empty in the data (ConstantData.StartupTowers, StartupMagic): the player gets one card.
        static ICardInstance DeckCard(CardInstanceKind kind, string cardTypeId)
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

        // The build menu confirms through ConfirmCardBuild, the tower menu upgrades and sells, the
        // magic deck casts through UseMagic; SetupDeck is the session's step once the level is ready.
        [Fact]
        public void TowerIsBuiltUpgradedAndSoldAndASpellHitsCreepsInTheBattle()
        {
            Core core = GameStart.Run();
            var profile = Core.PlayerProfile;
            var progress = new SessionProgress(Story1, profile.Level, profile.Collection, profile.GetPointState(Story1).FriendHelpId, 0) { Mode = SessionMode.Regular };
            var session = new SessionManager();
            ICardInstance towerCard = DeckCard(CardInstanceKind.Tower, "l_shoot_tower");
            ICardInstance magicCard = DeckCard(CardInstanceKind.Magic, "fireball_magic");
            var towerType = (TowerCardType)towerCard.CardType;
            LoadBlankPrefabs(profile.GetPointSessionMapLevel(Story1, SessionMode.Regular, true).SpawnSettings, towerType.EntityId, magicCard.CardType.EntityId);
            session.StartInitializing(progress, SessionManager.PreviewMode.None);
            FieldInfo coreSession = typeof(Core).GetField("_sessionManager", BindingFlags.Instance | BindingFlags.NonPublic);
            coreSession.SetValue(core, session);
            EntityManager.Init();
            var nodes = MapLevelGenerator.GetMapNodes(session.MapLevel).Values;
            SpawnManager.Init(session.MapLevel.SpawnSettings, nodes, new SessionResourceManager());
            try
            {
                SpawnManager.Instance.Start(false);
                typeof(SessionManager).GetMethod("SetupDeck", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(session, null);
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
                // A sold tower gives back a quarter of what was paid for it (the default sell coefficient).
                int sellPrice = session.GetTowerSellPrice(tower, towerType).Item1;
                Assert.Equal((price + price / 2) / 4, sellPrice);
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
                SpawnManager.Dispose();
                EntityManager.Dispose();
                coreSession.SetValue(core, null);
            }
        }
    }
}
