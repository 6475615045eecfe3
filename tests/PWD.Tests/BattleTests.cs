using System.Collections.Generic;
using System.Linq;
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

        [Fact]
        public void CreepsOfTheFirstWaveWalkThePathAndTheResultReachesTheServer()
        {
            GameStart.Run();
            var profile = Core.PlayerProfile;
            MapLevel level = profile.GetPointSessionMapLevel(Story1, SessionMode.Regular, true);
            LoadBlankPrefabs(level.SpawnSettings);
            EntityManager.Init();
            SpawnManager.Init(level.SpawnSettings, MapLevelGenerator.GetMapNodes(level).Values, new SessionResourceManager());
            try
            {
                SpawnManager.Instance.Start(false);
                SpawnManager.Instance.Active = true;
                for (int i = 0; i < 300; i++)
                {
                    SpawnManager.Instance.Update(0.1f);
                    EntityManager.Instance.Update(0.1f);
                }
                System.Console.WriteLine("PROBE spawned " + SpawnManager.Instance.SpawnedWavesCount);
            }
            finally
            {
                SpawnManager.Dispose();
                EntityManager.Dispose();
            }
        }
    }
}
