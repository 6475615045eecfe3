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
        static void LoadBlankPrefabs(SpawnSettings spawnSettings)
        {
            if (Library.Instance == null)
            {
                new GameObject("Library").AddComponent<Library>();
            }
            var loaded = new HashSet<EntitySettings>();
            foreach (var name in spawnSettings.GetAllEntities())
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
    }
}
