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

        // The level's creep prefabs are art: blank ones stand for them in the Library.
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

        // Core.GoToSession as far as the engine content allows: the map art and the session UI are
        // prefabs, so the test takes the session manager's steps on the generated level itself.
        [Fact]
        public void CreepsOfTheFirstStoryLevelWalkToTheFinishAndTheLossReachesTheServer()
        {
            GameStart.Run();
            var profile = Core.PlayerProfile;
            var state = profile.GetPointState(Story1);
            var progress = new SessionProgress(Story1, profile.Level, profile.Collection, state.FriendHelpId, 0) { Mode = SessionMode.Regular };
            var session = new SessionManager();
            typeof(SessionManager).GetField("_sessionProgress", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(session, progress);
            typeof(Core).GetField("_sessionManager", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(GameStart.Run(), session);
            progress.StartPlayerHp = progress.PlayerHp = profile.Talents.SessionEntryHp;

            MapLevel level = profile.GetPointSessionMapLevel(Story1, SessionMode.Regular, true);
            LoadBlankPrefabs(level.SpawnSettings);
            EntityManager.Init();
            SpawnManager.Init(level.SpawnSettings, MapLevelGenerator.GetMapNodes(level).Values, new SessionResourceManager());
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
                typeof(Core).GetField("_sessionManager", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(GameStart.Run(), null);
            }
            Assert.True(progress.PlayerHp < progress.StartPlayerHp);

            progress.EntryFee = profile.SessionStart(profile.Talents.SessionEntryPrimeCost, PlayerResourceType.Prime(), progress.CardCollection);
            progress.Result = SessionResult.Loss;
            SessionEndReport report = profile.GenerateSessionEndReport(progress, state, -1);
            Client.SessionEndProcessingCode? code = null;
            SessionEndServerResult result = null;
            Core.Client.ProcessSessionEndAsync(report, (c, r) => { code = c; result = r; });
            GameStart.Tick(() => code != null);
            Assert.Equal(Client.SessionEndProcessingCode.Ok, code);
            profile.UpdateStateAfterSession(report, result, false, PlayerProfile.SessionRewardMode.Regular);
        }
    }
}
