/*
 * Plays a preview of a level's creeps. The constructor queues one pending wave per distinct entity
 * name in the spawn settings, spaced 1.5 seconds apart. Update advances a timer and takes the
 * first due wave. It then pauses while the spawn manager's resource loader fetches that entity's
 * prefabs, and spawns the wave and drops it from the queue in the load callback. Every spawned
 * entity is tracked so Dispose can mark them for destruction, and a disposed flag stops late load
 * callbacks from spawning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PWD.Utils;
using UnityEngine;

namespace PWD
{
    public class PreviewCreepSpawner
    {
        /// <summary>
        /// Pending preview waves, each holding a single WaveSettings entry; an entry leaves the
        /// list only after Update's load callback has spawned it.
        /// </summary>
        private readonly List<SpawnWaves> _notSpawnWaves = new List<SpawnWaves>();
        /// <summary>
        /// Entities this spawner added to the EntityManager, so Dispose can flag each one for
        /// destruction.
        /// </summary>
        private readonly List<Entity> _spawnedEntities = new List<Entity>();

        /// <summary>
        /// Last spawned entity whose name equals the boss aura key; SpawnBossPlaceholder retires it
        /// before queueing a new boss.
        /// </summary>
        private Entity _bossPlaceholder;
        private SpawnManager _spawnManager;
        private bool _disposed;
        /// <summary>
        /// Set while a wave's resources are loading, so Update neither advances the timer nor
        /// starts a second load for the same wave.
        /// </summary>
        private bool _paused;

        private PathLoopTypes _pathLoopType;

        public PreviewCreepSpawner(SpawnManager spawnManager)
        {
            // если режим рейда - дойти до конца, иначе попасть в закрытый туннель
            _pathLoopType = Core.SessionManager.SessionMode == SessionMode.Raid ? PathLoopTypes.BoundClose : PathLoopTypes.GoToTunnelEnd;

            _spawnManager = spawnManager;
            // HashSet.Add returns false for a name already seen, so an entity that appears in
            // several groups is previewed once.
            var registered = new HashSet<string>();
            WaveSettings waveSettings;
            float timelapse = 0;
            foreach (var waveSettingsGroup in _spawnManager.SpawnSettings.Waves)
            {
                for (int i = 0; i < waveSettingsGroup.settings.Length; i++)
                {
                    waveSettings = waveSettingsGroup.settings[i];
                    if (registered.Add(waveSettings.EntityName))
                    {
                        var notSpawnWaveSettings = new SpawnWaves()
                        {
                            settings = new WaveSettings[]
                            {
                                new WaveSettings()
                                {
                                    // The preview copy keeps name and path and sets Count to the
                                    // lead unit plus its swarm, e.g. Swarm 3 gives Count 4,
                                    // matching the 0..Swarm loop in SpawnWaveSettings.
                                    EntityName = waveSettings.EntityName,
                                    PathName = waveSettings.PathName,
                                    Count = 1 + waveSettings.Swarm,
                                    Swarm = waveSettings.Swarm
                                }
                            }
                        };

                        _notSpawnWaves.Add(notSpawnWaveSettings);
                        // Distinct entities are due at 0, 1.5, 3.0 seconds and so on, measured on
                        // the Timer that Update accumulates.
                        notSpawnWaveSettings.time = timelapse;
                        timelapse += 1.5f;
                    }
                }
            }
        }

        /// <summary>
        /// Seconds accumulated by Update; it does not advance while a load is pending or when the
        /// queue is empty.
        /// </summary>
        public float Timer { get; private set; }

        // адствить босса в его позицию
        // если босса нет - удалить старого
        public void SpawnBossPlaceholder(string bossName)
        {
            // если есть старая  модель – удалить её
            if (_bossPlaceholder != null)
            {
                // Dropped from tracking as well, so Dispose does not flag the same entity again.
                _bossPlaceholder.State = EntityStates.PendingDestroy;
                _spawnedEntities.Remove(_bossPlaceholder);
            }

            if (string.IsNullOrEmpty(bossName))
                return;

            // Time zero makes the boss due at once, but Update takes due waves in list order, so
            // earlier due entries still spawn first.
            var notSpawnWaveSettings = new SpawnWaves()
            {
                time = 0f,
                settings = new WaveSettings[]
                {
                    new WaveSettings()
                    {
                        // No path is given for the boss, so it uses the first key of the spawn
                        // manager's path dictionary.
                        EntityName = bossName,
                        PathName = _spawnManager.PathDict.Keys.First(),
                        Count = 1
                    }
                }
            };
            _notSpawnWaves.Add(notSpawnWaveSettings);
        }

        /// <summary>
        /// Builds a placeholder entity for a group member, with rarity and foil level taken from
        /// the group owner, starts it at startPos and tracks it for Dispose.
        /// </summary>
        public Entity SpawnFromGroup(EntitySettings entitySettings, GroupComponent group, Vector3 startPos)
        {
            entitySettings = EntityBuilder.GetEntityPlaceholderSettings(entitySettings);

            var entity = EntityBuilder.Build(entitySettings, group.Owner.Modifiers.Rarity, group.Owner.Modifiers.FoilLevel,
                group.Owner, null);
            entity.Start(startPos);
            EntityManager.Instance.AddEntity(entity);
            _spawnedEntities.Add(entity);
            return entity;
        }

        public void Update(float deltaTime)
        {
            if (_disposed)
                return;

            if (_notSpawnWaves.Count == 0 || _paused)
                return;

            Timer += deltaTime;
            SpawnWaves nextWave = null;
            // Picks the first due wave in list order; the constructor appends its waves in
            // ascending time, so for those entries this is also the earliest one.
            for (var i = 0; i < _notSpawnWaves.Count; i++)
            {
                if (_notSpawnWaves[i].time <= Timer)
                {
                    nextWave = _notSpawnWaves[i];

                    break;
                }
            }

            if (nextWave != null)
            {
                var nextWaveEntitySettings = SettingsStorage.GetEntitySettings(nextWave.settings[0].EntityName);
                // Set before the load starts because a loader may call back synchronously, as
                // SessionResourceManager.LoadEntityResources does when nothing is missing; setting
                // it afterwards would leave the spawner paused for good.
                _paused = true;
                _spawnManager.EntityResourceLoader.LoadEntityResources(nextWaveEntitySettings, settings =>
                {
                    // A load finishing after Dispose spawns nothing and leaves the spawner paused.
                    if (_disposed)
                        return;

                    _paused = false;
                    SpawnWaveSettings(nextWave.settings[0]);
                    // Removed only after spawning, so the wave stays queued until its load reports
                    // back.
                    _notSpawnWaves.Remove(nextWave);
                });
            }
        }

        /// <summary>
        /// Builds 1 + Swarm copies of the wave's entity at the first node of its path, fanned in a
        /// circle around that node when there is a swarm.
        /// </summary>
        private void SpawnWaveSettings(WaveSettings waveSettings)
        {
            var waveEntitySettings = EntityBuilder.GetEntityPlaceholderSettings(waveSettings.EntityName);

            // вычисляем угол - равномерное распределение юнитов по кругу
            var fAngle = 0f;
            var fRotation = 0f;
            if (waveSettings.Swarm > 0)
            {
                // Units are spread evenly from a random start: Swarm 3 gives 4 units 90 degrees
                // apart, e.g. 40, 130, 220 and 310 for a start of 40.
                fAngle = 360f / (waveSettings.Swarm + 1);
                fRotation = UnityEngine.Random.Range(0f, 360f);
            }

            for (var i = 0; i <= waveSettings.Swarm; i++)
            {
                var entity = EntityBuilder.Build(waveEntitySettings, -1, -1, null, null);

                // Each unit gets its own array copy for its PathComponent; Array.Clone is shallow,
                // so the Node objects themselves are shared.
                var nodes = (_spawnManager.PathDict[waveSettings.PathName].Clone() as Node[]);
                var path = new PathComponent(nodes, 0, nodes[0]);
                // для рейда - дойти до конца, иначе попасть в закрытый туннель
                path.LoopType = _pathLoopType;
                entity.AddComponent(path);

                if (waveSettings.Swarm > 0)
                {
                    //меняем смещение моба на фиктивную дельту. Это даст нам смещение в 25 юнитов относительно ноды
                    //использовать смещение, а не позицию, т.к. у юнита может быть родительский элемент
                    if (i > 0)
                        fRotation += fAngle;
                    // The first unit keeps the random start angle, and each later unit is turned
                    // one more step of fAngle before its offset is added.
                    entity.View.MeshOffset += Quaternion.AngleAxis(fRotation, Vector3.up) * Vector3.forward * 25f;
                }

                entity.CurrentNode = nodes[0];

                //request to show
                entity.Start(nodes[0].CenterPosition);
                EntityManager.Instance.AddEntity(entity);
                _spawnedEntities.Add(entity);
                // If several units carry the boss key, the last one built becomes the placeholder.
                if (waveSettings.EntityName == _spawnManager.SpawnSettings.BossAura.BossKey)
                {
                    _bossPlaceholder = entity;
                }
            }
        }

        public void Dispose()
        {
            // Set first so that load callbacks still pending in Update return without spawning.
            _disposed = true;
            if (_spawnedEntities.Count > 0)
            {
                for (var i = 0; i < _spawnedEntities.Count; i++)
                {
                    _spawnedEntities[i].State = EntityStates.PendingDestroy;
                }
                _spawnedEntities.Clear();
            }

            _notSpawnWaves.Clear();
            _bossPlaceholder = null;
        }
    }
}
