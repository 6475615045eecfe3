/*
 * Runs enemy waves, start entities and one-off spawns for a level, and answers node and path
 * queries over the level's node list. Each frame, Update advances a level timer. It moves waves
 * whose halved time has passed from the pending list into WaveState spawners, lets those spawners
 * emit entities, and then counts the checked entities still alive to decide whether to pull the
 * next wave forward or report that every wave is dead. Every spawn, whether from a wave, a card, a
 * placeholder or another entity, ends in StartEntity, which applies level auras and registers the
 * entity with EntityManager. The static Init creates the single instance before Start is called,
 * and the static Dispose clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BELVANEX;
namespace PWD
{
    public class SpawnManager
    {
        /// <summary>
        /// NextWaveTime before its latest change; it is -1 until NextWaveTime has changed twice
        /// since the last reset. StartSpawningNextWaves uses the gap between the two values as the
        /// length of the current wave interval.
        /// </summary>
        private float _prevNextWaveTime = -1f;
        private bool _paused;
        /// <summary>
        /// Spawner for one wave entry. It keeps its own elapsed Timer, starts with NextSpawnTime at
        /// the entry's wave delay, and emits entities until SpawnedCount reaches Params.Count.
        /// </summary>
        private class WaveState
        {
            /// <summary>
            /// Set only for CheckDead entries, so that their entities are charged to this wave's
            /// counter in UpdateDead.
            /// </summary>
            public SpawnWaves SpawnWaves;

            /// <summary>
            /// Seconds since this state entered a spawning list; only UpdateSpawning advances it.
            /// </summary>
            public float Timer;
            public float NextSpawnTime;
            public int SpawnedCount;
            /// <summary>
            /// Entity that requested this wave through SpawnCreepWave. It is passed to
            /// EntityBuilder and told about each entity spawned.
            /// </summary>
            public Entity Source;

            public SpawnParams Params { get; private set; }
            public Node[] Waypoints { get; private set; }
            public int StartWaypointIndex { get; private set; }
            public Node SpawnNode { get; private set; }
            public Node StartTargetNode { get; private set; }
            public Vector3 SpawnPosition { get; private set; }

            /// <summary>
            /// Spawns at the centre of the spawn node.
            /// </summary>
            public WaveState(SpawnParams spawnParams, Node[] waypoints, int startWaypointIndex, Node startTargetNode, Node spawnNode) : this(spawnParams, waypoints, startWaypointIndex, startTargetNode, spawnNode, spawnNode.CenterPosition)
            {
            }

            public WaveState(SpawnParams spawnParams, Node[] waypoints, int startWaypointIndex, Node startTargetNode, Node spawnNode, Vector3 spawnPosition)
            {
                Params = spawnParams;
                NextSpawnTime = spawnParams.DelayWave;
                Waypoints = waypoints;
                StartWaypointIndex = startWaypointIndex;
                SpawnNode = spawnNode;
                StartTargetNode = startTargetNode;
                SpawnPosition = spawnPosition;
            }

            /// <summary>
            /// Pathless entry: there are no waypoints, so spawned entities get no PathComponent.
            /// </summary>
            public WaveState(SpawnParams spawnParams, Node spawnNode) : this(spawnParams, null, 0, null, spawnNode, spawnNode.CenterPosition)
            {
            }

            /// <summary>
            /// Counts one spawn and schedules the next one DelayBetween seconds later, jittered by
            /// up to 30% either way. For example, DelayBetween 2 at Timer 10 gives a next time
            /// between 11.4 and 12.6. With no delay the next time is the current Timer, so the next
            /// update with a positive deltaTime spawns again.
            /// </summary>
            public void SetSpawn()
            {
                SpawnedCount++;
                if (Params.DelayBetween > 0)
                {
                    NextSpawnTime = Timer + Params.DelayBetween + UnityEngine.Random.Range(-0.3f * Params.DelayBetween, 0.3f * Params.DelayBetween);
                }
                else
                {
                    NextSpawnTime = Timer;
                }
            }

            /// <summary>
            /// The comparison is strict, so the first spawn happens on the first update after Timer
            /// passes DelayWave, not when the two are equal.
            /// </summary>
            public bool CanSpawn()
            {
                if (AllSpawned) return false;
                return NextSpawnTime < Timer;
            }

            /// <summary>
            /// True once SpawnedCount is at least Count. For Count 3 that is after the third spawn;
            /// a Count of 0 or less is done from the start.
            /// </summary>
            public bool AllSpawned
            {
                get { return ((SpawnedCount + 1) > Params.Count); }
            }
        }

        /// <summary>
        /// Per-wave tally of checked entities still to finish, plus whether any of them ended with
        /// Health.Killed set.
        /// </summary>
        private class WaveCounter
        {
            public int Count;
            public bool ContainesKilled;
        }

        /// <summary>
        /// Waves not yet released, in configuration order. UpdateNextWaves moves them out once the
        /// level timer passes half their time.
        /// </summary>
        private List<SpawnWaves> _notSpawnWaves;
        /// <summary>
        /// Active spawners of released waves and of SpawnCreepWave requests; while any remain,
        /// UpdateDead does not treat the level as finished.
        /// </summary>
        private List<WaveState> _spawningWaves;
        /// <summary>
        /// Filled by InitPathHints with path_hint entries. It is kept apart from _spawningWaves, so
        /// it does not count toward the all-dead check.
        /// </summary>
        private List<WaveState> _spawningHints;

        /// <summary>
        /// Target for the neighbour fallback in CreateWaveState. Init sets it to the last prime
        /// waypoint found in any path, or failing that to the first finish waypoint.
        /// </summary>
        private Node _mainWaypoint;

        /// <summary>
        /// Entities from CheckDead entries; UpdateDead counts the ones still alive or spawning to
        /// decide whether the field is clear.
        /// </summary>
        private List<Entity> _checkDeadList = new List<Entity>();
        /// <summary>
        /// Maps each checked wave entity to its wave, so that its death can be charged to that
        /// wave's counter.
        /// </summary>
        private Dictionary<Entity, SpawnWaves> _spawnedEntityInSpawnWaves = new Dictionary<Entity, SpawnWaves>();
        /// <summary>
        /// Remaining checked-entity count per released wave; an entry is removed once its count
        /// reaches zero.
        /// </summary>
        private Dictionary<SpawnWaves, WaveCounter> _spawnedWavesEntityCount = new Dictionary<SpawnWaves, WaveCounter>();

        List<Node> _nodes;

        /// <summary>
        /// Set on the first UpdateDead that finds the field clear. _allDeadTime then holds the
        /// moment, six seconds later, at which OnAllWavesDead fires, or -1 once it has fired or
        /// been reset.
        /// </summary>
        bool _allWavesDead;
        /// <summary>
        /// Level time in seconds. It advances only while Active, and StartSpawningNextWaves can
        /// jump it forward.
        /// </summary>
        private float _timer = 0f;
        private float _allDeadTime;

        /// <summary>
        /// Gates the timer, wave release, spawning and death checks in Update; PathManager.Update
        /// and the preview spawner run regardless.
        /// </summary>
        public bool Active;

        public event Action OnAllWavesDead;
        public event Action UpdatedPaths;
        public event Action<Entity> OnStartEntity;
        /// <summary>
        /// Raised from Update once per boss wave, within two seconds of that wave being due.
        /// </summary>
        public event Action<EntitySettings> BossComming;

        /// <summary>
        /// Rebuilt by UpdateAuraModifiers from the current SpawnSettings and applied to entities by
        /// ApplyAura.
        /// </summary>
        Modifier _fuseLevelModifier;
        List<Modifier> _auraModifiers;
        Modifier _totemModifier;

        public static SpawnManager Instance { get; private set; }
        public SpawnSettings SpawnSettings { get; private set; }
        public PathManager PathManager { get; private set; }

        /// <summary>
        /// Each path-bound entry of every pending wave due at NextWaveTime, paired with the first
        /// node of its path; null when no wave is pending.
        /// </summary>
        public Tuple<EntitySettings, Node>[] NextWaveEntitySettings { get; private set; }

        /// <summary>
        /// First real boss in NextWaveEntitySettings; cleared once BossComming has been raised for
        /// it.
        /// </summary>
        EntitySettings NextBoss { get; set; }

        public HashSet<Entity> Towers { get; private set; }

        /// <summary>
        /// Smallest halved time among pending waves not yet due; -1 when none remain or before the
        /// first update sets it.
        /// </summary>
        public float NextWaveTime { get; private set; }

        /// <summary>
        /// True only when no start or wave entity, followed through its components, is in the
        /// Necromancy group (zombie_creep excluded). ApplyAura then marks creeps with FastDead.
        /// </summary>
        bool _fastDead = false;

        /// <summary>
        /// Number of waves released to spawning since the last reset.
        /// </summary>
        public int SpawnedWavesCount { get; private set; }
        /// <summary>
        /// Waves whose checked entities have all finished, with at least one of them killed.
        /// </summary>
        public SecureInt KilledWavesCount { get; private set; }

        public SecureInt TotalWaves { get; private set; }

        /// <summary>
        /// True once every pending wave has been released, even while its entities are still
        /// spawning.
        /// </summary>
        public bool IsLastWave { get { return _notSpawnWaves.Count == 0; } }

        public bool WithPrimeMine { get; set; }

        /// <summary>
        /// Exists only between Start(true) and EndPreview or Dispose. While set, it takes over
        /// SpawnFromGroup and boss placeholders.
        /// </summary>
        private PreviewCreepSpawner _previewCreepSpawner;

        public float Timer { get { return _timer; } }

        /// <summary>
        /// Lists every path-bound entry of all pending waves with three items: its spawn node (the
        /// first node of its named path) and the index of its wave in the pending list. Entries
        /// without a path name are skipped, and a path name missing from PathDict makes the lookup
        /// throw.
        /// </summary>
        public List<Tuple<EntitySettings, Node, int>> SpawningEnities
        {
            get
            {
                List<Tuple<EntitySettings, Node, int>> result = new List<Tuple<EntitySettings, Node, int>>();
                for (int i = 0; i < _notSpawnWaves.Count; i++)
                {
                    var waveSettings = _notSpawnWaves[i];
                    for (int j = 0; j < waveSettings.settings.Length; j++)
                    {
                        if (string.IsNullOrEmpty(waveSettings.settings[j].PathName))
                        {
                            continue;
                        }
                        var entitySettings = SettingsStorage.GetEntitySettings(waveSettings.settings[j].EntityName);

                        var spawnNode = PathDict[waveSettings.settings[j].PathName].First();
                        result.Add(new Tuple<EntitySettings, Node, int>(entitySettings, spawnNode, i));
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// UpdateAuraModifiers runs before Init and needs only SpawnSettings and the settings
        /// storage. Init then builds the path manager and path table from the copied node list.
        /// </summary>
        private SpawnManager(SpawnSettings spawnSettings, IEnumerable<Node> nodes, IEntityResourceLoader entityResourceLoader)
        {
            SpawnSettings = spawnSettings;
            WithPrimeMine = spawnSettings.WithPrimeMine;
            UpdateAuraModifiers();
            EntityResourceLoader = entityResourceLoader;

            _nodes = nodes.ToList();

            Init();
        }

        /// <summary>
        /// Maps each configured path name to its waypoint nodes; built by Init. Code in this class
        /// that edits waypoints clones the array first.
        /// </summary>
        public Dictionary<string, Node[]> PathDict { get; private set; }

        public BossAura BossAura
        {
            get { return SpawnSettings.BossAura; }
            // Assigning an aura rebuilds every level modifier, which also drops any modifiers
            // added through AddAuraModifiers.
            set
            {
                SpawnSettings.BossAura = value;
                UpdateAuraModifiers();
            }
        }

        public IEntityResourceLoader EntityResourceLoader { get; private set; }

        /// <summary>
        /// Creates the fuse level modifier from the boss aura and empties the extra aura list. It
        /// sets the totem max HP coefficient to the wave count over 15 (30 waves give 2), then
        /// recomputes whether creeps may die fast.
        /// </summary>
        private void UpdateAuraModifiers()
        {
            _fuseLevelModifier = new Modifier(ModifierTypes.FuseLevel, SpawnSettings.BossAura.FuseLevel, ModifierGroups.None);

            if (_auraModifiers == null)
            {
                _auraModifiers = new List<Modifier>();
            }
            else
            {
                _auraModifiers.Clear();
            }
            _totemModifier = new Modifier(ModifierTypes.MaxHpCoef, SpawnSettings.Waves.Length / 15f, ModifierGroups.AbilityMax);

            UpdateFastDead();
        }

        /// <summary>
        /// Depth-first search through an entity and the entities its components reference. The
        /// shared visited set stops cycles and skips entities already checked; returning false for
        /// those is consistent because a true result would have ended the whole search.
        /// </summary>
        private bool EntityNeedsDeadBodies(EntitySettings entitySettings, HashSet<EntitySettings> visited)
        {
            if (visited.Contains(entitySettings))
            {
                return false;
            }
            visited.Add(entitySettings);

            // Membership in the Necromancy group triggers the result, except for the zombie_creep
            // key.
            if (entitySettings.Key != "zombie_creep" && (entitySettings.Groups & EntityGroups.Necromancy) == EntityGroups.Necromancy)
            {
                return true;
            }

            if (entitySettings.Components != null && entitySettings.Components.Length > 0)
            {
                foreach (var componentSettings in entitySettings.Components)
                {
                    var sublingseEntitySettings = componentSettings.GetEntitySettings();
                    if (sublingseEntitySettings == null)
                    {
                        continue;
                    }

                    foreach (var subEntitySettings in sublingseEntitySettings)
                    {
                        if (EntityNeedsDeadBodies(subEntitySettings, visited))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks start entities first, then every entry of every wave, and returns the first
        /// entity that needs dead bodies, or null.
        /// </summary>
        private EntitySettings FindFirstWhoNeedDeadBodies(SpawnSettings spawnSettings, HashSet<EntitySettings> visited)
        {
            foreach (var startEntity in spawnSettings.StartEntities)
            {
                var entitySettings = SettingsStorage.GetEntitySettings(startEntity.EntityName);
                if (EntityNeedsDeadBodies(entitySettings, visited))
                {
                    return entitySettings;
                }
            }

            foreach (var wave in spawnSettings.Waves)
            {
                foreach (var waveEntity in wave.settings)
                {
                    var entitySettings = SettingsStorage.GetEntitySettings(waveEntity.EntityName);
                    if (EntityNeedsDeadBodies(entitySettings, visited))
                    {
                        return entitySettings;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Sets _fastDead to false when any entity in the level needs dead bodies and to true
        /// otherwise; both outcomes are logged.
        /// </summary>
        private void UpdateFastDead()
        {
            var foundEntity = FindFirstWhoNeedDeadBodies(SpawnSettings, new HashSet<EntitySettings>());
            if (foundEntity != null)
            {
                Log.Info(LogChannels.Core, "Dead bodies needed because of {0}", foundEntity.Key);
                _fastDead = false;
            }
            else
            {
                Log.Info(LogChannels.Core, "No dead bodies needed");
                _fastDead = true;
            }
        }

        /// <summary>
        /// Added modifiers last only until the next UpdateAuraModifiers, which clears the list.
        /// </summary>
        public void AddAuraModifiers(Modifier mod)
        {
            _auraModifiers.Add(mod);
        }

        /// <summary>
        /// Linear search by name; returns null when no node matches.
        /// </summary>
        private Node GetNodeById(string name)
        {
            return _nodes.Find(n => n.Name == name);
        }

        /// <summary>
        /// Yields nodes accepted by the filter (all nodes when it is null) whose distance from
        /// center is at least minRange and below maxRange. It compares squared values to avoid
        /// square roots, and a negative maxRange means no upper limit. For minRange 1 and maxRange
        /// 3, a node at distance 3 is left out and one at distance 1 is kept. The sequence is lazy,
        /// so _nodes is read only when it is enumerated.
        /// </summary>
        public IEnumerable<Node> GetNodes(Vector3 center, NodeFilter filter, float minRange, float maxRange)
        {
            float sqrMaxRange = maxRange < 0 ? float.MaxValue : maxRange * maxRange;
            float sqrMinRange = minRange * minRange;
            for (int i = 0; i < _nodes.Count; i++)
            {
                Node node = _nodes[i];
                if (filter == null || filter.IsTarget(node))
                {
                    float sqrDistance = EntityManager.GetSqrDistance(center, node.CenterPosition);
                    if (sqrDistance >= sqrMinRange && sqrDistance < sqrMaxRange)
                    {
                        yield return node;
                    }
                }
            }
        }

        /// <summary>
        /// Same range rule as the filter overload, but keeps nodes whose tile type contains every
        /// bit of containesType; TileTypes.None accepts every node.
        /// </summary>
        public IEnumerable<Node> GetNodes(Vector3 center, TileTypes containesType, float minRange = 0f, float maxRange = -1f)
        {
            float sqrMaxRange = maxRange < 0 ? float.MaxValue : maxRange * maxRange;
            float sqrMinRange = minRange * minRange;
            for (int i = 0; i < _nodes.Count; i++)
            {
                Node node = _nodes[i];
                if (containesType != TileTypes.None)
                {
                    if ((node.TileType & containesType) != containesType)
                    {
                        continue;
                    }
                }
                float sqrDistance = EntityManager.GetSqrDistance(center, node.CenterPosition);
                if (sqrDistance >= sqrMinRange && sqrDistance < sqrMaxRange)
                {
                    yield return node;
                }
            }
        }

        /// <summary>
        /// Takes the x/z bounding box of the matching nodes and builds its centre at height zero.
        /// It then returns the matching node nearest that point, so the result is a real node near
        /// the middle; null when no node matches.
        /// </summary>
        public Node GetCenterNode(TileTypes containesType)
        {
            float maxX = float.MinValue;
            float maxZ = float.MinValue;
            float minX = float.MaxValue;
            float minZ = float.MaxValue;
            for (int i = 0; i < _nodes.Count; i++)
            {
                Node node = _nodes[i];
                if (containesType != TileTypes.None)
                {
                    if ((node.TileType & containesType) != containesType)
                    {
                        continue;
                    }
                }
                if (node.CenterPosition.x < minX)
                {
                    minX = node.CenterPosition.x;
                }
                if (node.CenterPosition.x > maxX)
                {
                    maxX = node.CenterPosition.x;
                }
                if (node.CenterPosition.z < minZ)
                {
                    minZ = node.CenterPosition.z;
                }
                if (node.CenterPosition.z > maxZ)
                {
                    maxZ = node.CenterPosition.z;
                }
            }

            Vector3 center = new Vector3((minX + maxX) / 2, 0, (minZ + maxZ) / 2);
            return GetNearestNode(center, containesType);
        }

        /// <summary>
        /// Linear scan for the smallest squared distance. On a tie the earlier node in _nodes wins,
        /// and the result is null when no node matches.
        /// </summary>
        public Node GetNearestNode(Vector3 center, TileTypes containesType)
        {
            float minSqrRange = float.MaxValue;
            Node nearest = null;
            for (int i = 0; i < _nodes.Count; i++)
            {
                Node node = _nodes[i];
                if (containesType != TileTypes.None)
                {
                    if ((node.TileType & containesType) != containesType)
                    {
                        continue;
                    }
                }
                var sqrDistance = EntityManager.GetSqrDistance(center, node.CenterPosition);
                if (sqrDistance < minSqrRange)
                {
                    minSqrRange = sqrDistance;
                    nearest = node;
                }
            }

            return nearest;
        }

        /// <summary>
        /// Cached on first request, so later changes to a node's IsBuildNode are not reflected.
        /// </summary>
        private Node[] _buildNodes;

        public Node[] GetBuildNodes()
        {
            if (_buildNodes == null)
            {
                _buildNodes = _nodes.Where(node => node.IsBuildNode).ToArray();
            }
            return _buildNodes;
        }

        /// <summary>
        /// Last node of each non-empty path; the set removes duplicates when paths share a finish.
        /// </summary>
        public IEnumerable<Node> GetFinishNodes()
        {
            var finishNodes = new HashSet<Node>();
            foreach (var pair in PathDict.Where(pair => pair.Value.Length > 0))
            {
                finishNodes.Add(pair.Value.Last());
            }

            return finishNodes;
        }

        /// <summary>
        /// First node of each non-empty path, deduplicated in the same way.
        /// </summary>
        public IEnumerable<Node> GetStartNodes()
        {
            var startNodes = new HashSet<Node>();
            foreach (var pair in PathDict.Where(pair => pair.Value.Length > 0))
            {
                startNodes.Add(pair.Value.First());
            }

            return startNodes;
        }

        /// <summary>
        /// Releases every pending wave whose halved time is below the level timer; for example, a
        /// wave with time 60 is released at timer 30.01. If the resource loader is still waiting
        /// for a due wave, the method returns at once and leaves later waves and NextWaveTime for a
        /// later frame. Among waves not yet due it finds the smallest halved time. When that
        /// differs from NextWaveTime, it records the old value and rebuilds the next-wave preview.
        /// </summary>
        private void UpdateNextWaves()
        {
            SpawnWaves wave;
            var minWaveTime = -1f;
            for (int i = 0; i < _notSpawnWaves.Count; i++)
            {
                wave = _notSpawnWaves[i];
                if (wave.time / 2f < _timer)
                {
                    if (!EntityResourceLoader.WaitingWave(wave))
                    {
                        _notSpawnWaves.RemoveAt(i);
                        AddToSpawning(wave, _spawningWaves);
                        ++SpawnedWavesCount;
                        // The list shifted left after RemoveAt, so the index steps back to read
                        // the wave that moved into this slot.
                        i--;
                    }
                    else
                    {
                        return;
                    }
                }
                else if (minWaveTime == -1 || wave.time / 2f < minWaveTime)
                {
                    minWaveTime = wave.time / 2f;
                }
            }

            // A value of -1 here means nothing is pending, which also clears the preview.
            if (NextWaveTime != minWaveTime)
            {
                _prevNextWaveTime = NextWaveTime;
                NextWaveTime = minWaveTime;
                UpdateNextWaves(minWaveTime);
            }
        }

        /// <summary>
        /// Fills the next-wave preview from the earliest pending wave without setting NextWaveTime,
        /// so the first UpdateNextWaves still sees a change and stores the time.
        /// </summary>
        private void UpdateStartWaves()
        {
            SpawnWaves wave;
            var minWaveTime = -1f;
            for (int i = 0; i < _notSpawnWaves.Count; i++)
            {
                wave = _notSpawnWaves[i];
                if (minWaveTime == -1 || wave.time / 2f < minWaveTime)
                {
                    minWaveTime = wave.time / 2f;
                }
            }

            UpdateNextWaves(minWaveTime);
        }

        /// <summary>
        /// Gathers path-bound entries from every pending wave whose halved time equals nextWaveTime
        /// exactly, so waves due together form one preview. It then picks the first real boss among
        /// them.
        /// </summary>
        private void UpdateNextWaves(float nextWaveTime)
        {
            if (nextWaveTime == -1)
            {
                NextWaveEntitySettings = null;
                NextBoss = null;
            }
            else
            {
                var entitySettings = new List<Tuple<EntitySettings, Node>>();
                foreach (var waveSettings in _notSpawnWaves)
                {
                    if (waveSettings.time / 2f == nextWaveTime)
                    {
                        for (int i = 0; i < waveSettings.settings.Length; i++)
                        {
                            if (string.IsNullOrEmpty(waveSettings.settings[i].PathName))
                            {
                                continue;
                            }
                            var ett = SettingsStorage.GetEntitySettings(waveSettings.settings[i].EntityName);
                            var spawnNode = PathDict[waveSettings.settings[i].PathName].First();
                            entitySettings.Add(new Tuple<EntitySettings, Node>(ett, spawnNode));
                        }
                    }
                }

                NextWaveEntitySettings = entitySettings.ToArray();
                NextBoss = null;
                for (int i = 0; i < NextWaveEntitySettings.Length; i++)
                {
                    if (NextWaveEntitySettings[i].Item1.Flags.IsRealBoss())
                    {
                        NextBoss = NextWaveEntitySettings[i].Item1;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Creates one WaveState per entry and adds it to the given list. Only CheckDead entries
        /// get the wave attached, and their Counts are summed into the wave's counter. A wave with
        /// no checked entries gets a zero counter that UpdateDead never touches, so it never adds
        /// to KilledWavesCount. Dictionary.Add throws if the same SpawnWaves object is added twice.
        /// </summary>
        private void AddToSpawning(SpawnWaves sw, List<WaveState> destinationList)
        {
            int checkCount = 0;
            for (int i = 0; i < sw.settings.Length; i++)
            {
                var waveState = CreateWaveState(sw.settings[i]);
                if (sw.settings[i].CheckDead)
                {
                    waveState.SpawnWaves = sw;
                    checkCount += sw.settings[i].Count;
                }
                destinationList.Add(waveState);
            }

            _spawnedWavesEntityCount.Add(sw, new WaveCounter { Count = checkCount });
        }

        /// <summary>
        /// Without a path name, entities appear on the named spawn tile and get no waypoints. With
        /// one, the path's waypoints are cloned so that editing the first waypoint leaves PathDict
        /// unchanged. A spawn tile other than the first waypoint replaces it: directly if it is a
        /// path node, otherwise through its nearest neighbour that is a path node with a ground
        /// path to _mainWaypoint. The state starts at waypoint index 1, targeting the first
        /// waypoint.
        /// </summary>
        private WaveState CreateWaveState(SpawnEntitySettings spawnEntitySettings)
        {
            WaveState result;
            if (string.IsNullOrEmpty(spawnEntitySettings.PathName))
            {
                var spawnNode = GetNodeById(spawnEntitySettings.SpawnTileName);
                if (spawnNode == null)
                {
                    Log.Error(LogChannels.Core, "Spawn tile '{0}' not found!!!", spawnEntitySettings.SpawnTileName);
                }

                result = new WaveState(SpawnParams.Create(spawnEntitySettings), spawnNode);
            }
            else
            {
                var waypoints = PathDict[spawnEntitySettings.PathName].Clone() as Node[];

                var spawnNode = waypoints[0];
                var startTargetNode = waypoints[0];

                if (!string.IsNullOrEmpty(spawnEntitySettings.SpawnTileName) && spawnEntitySettings.SpawnTileName != spawnNode.Name)
                {
                    spawnNode = GetNodeById(spawnEntitySettings.SpawnTileName);
                    if (spawnNode.IsPathNode)
                    {
                        waypoints[0] = spawnNode;
                        startTargetNode = spawnNode;
                    }
                    else
                    {
                        waypoints[0] = spawnNode.Neighbors.Where(n => n.IsPathNode && PathManager.ExistsPath(n, _mainWaypoint, PathTypes.Ground)).OrderBy(n1 => (spawnNode.CenterPosition - n1.CenterPosition).magnitude).FirstOrDefault();
                        if (waypoints[0] == null)
                        {
                            // A spawn tile with no usable neighbour is rejected with an exception
                            // naming the tile and the entity.
                            throw new Exception(string.Format("Cant find path node! spawn node: {0} entity: {1}", spawnNode.Name, spawnEntitySettings.EntityName));
                        }
                        startTargetNode = waypoints[0];
                    }
                }
                var spawnParams = SpawnParams.Create(spawnEntitySettings);
                result = new WaveState(spawnParams, waypoints, 1, startTargetNode, spawnNode);
            }
            return result;
        }

        /// <summary>
        /// Maps each path used by the waves to the union of the path types of the entities on it,
        /// so that ground, air and underground routes can be drawn separately. Entities whose
        /// settings are not found are ignored.
        /// </summary>
        private Dictionary<string, PathTypes> GetSpawnPathesInfo()
        {
            var result = new Dictionary<string, PathTypes>();
            EntitySettings entitySettings = null;
            foreach (var wave in SpawnSettings.Waves)
            {
                foreach (var waveEntiy in wave.settings)
                {
                    entitySettings = SettingsStorage.GetEntitySettings(waveEntiy.EntityName);
                    if (entitySettings != null)
                    {
                        if (!result.ContainsKey(waveEntiy.PathName))
                        {
                            result.Add(waveEntiy.PathName, PathTypes.None);
                        }
                        result[waveEntiy.PathName] |= entitySettings.GetPathType(false);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds one segment per consecutive waypoint pair from the shortest path of the given
        /// type, each prefixed with its starting waypoint. For waypoints A, B, C there are two
        /// segments, one starting at A and one at B. If any segment is missing, the whole result
        /// becomes null.
        /// </summary>
        private void GetSpawnPath(Node[] waypoints, PathTypes pathType, out List<Node[]> path)
        {
            path = new List<Node[]>();
            // This one-element array is reused for every pair. Concat with ToArray copies it
            // straight away, so overwriting it on the next pair does not affect earlier segments.
            var buffer = new Node[1];
            for (int i = 0; i < waypoints.Length - 1; i++)
            {
                var segment = PathManager.ShortestPath(waypoints[i], waypoints[i + 1], pathType);
                if (segment != null && segment.Length > 0)
                {
                    buffer[0] = waypoints[i];
                    segment = buffer.Concat(segment).ToArray();
                    path.Add(segment);
                }
                else
                {
                    Log.Error(LogChannels.Core, "ShortestPath is null or empty");
                    path = null;
                    break;
                }
            }
        }

        /// <summary>
        /// Equal only when both lists exist and hold the same number of segments with the same
        /// nodes in order. A null side counts as different, so an air route is still drawn when
        /// there is no ground route.
        /// </summary>
        private bool IsPathesEquals(List<Node[]> first, List<Node[]> second)
        {
            if (first == null || second == null)
            {
                return false;
            }
            if (first.Count == second.Count)
            {
                for (int i = 0; i < first.Count; i++)
                {
                    if (first[i].Length != second[i].Length || !first[i].SequenceEqual(second[i]))
                    {
                        return false;
                    }
                }
                return true;
            }
            Log.Warning(LogChannels.Core, "Different segments count in pathes!");
            return false;
        }

        /// <summary>
        /// One hint per segment, carrying the segment's node centres and the path type.
        /// </summary>
        private IEnumerable<PathHint> GetPathHints(List<Node[]> path, PathTypes pathType)
        {
            foreach (var segment in path)
            {
                yield return new PathHint(pathType, segment.Select(node => node.CenterPosition).ToArray());
            }
        }

        /// <summary>
        /// Copies each waypoint array, so the hints are computed on arrays separate from PathDict.
        /// </summary>
        private Dictionary<string, Node[]> ClonePathes(IEnumerable<KeyValuePair<string, Node[]>> pathes)
        {
            Dictionary<string, Node[]> result = new Dictionary<string, Node[]>();
            foreach (var pathInfo in pathes)
            {
                result.Add(pathInfo.Key, pathInfo.Value.Clone() as Node[]);
            }

            return result;
        }

        /// <summary>
        /// Computes a route for each movement type the path is used with. It adds ground hints,
        /// then air and underground hints only when their routes differ from those already
        /// computed, so identical routes are drawn once.
        /// </summary>
        private void GetDefaultPathes(Dictionary<string, Node[]> pathes, Dictionary<string, PathTypes> pathesInfo, List<PathHint> result)
        {
            foreach (var path in pathes)
            {
                PathTypes pathTypes;
                if (pathesInfo.TryGetValue(path.Key, out pathTypes))
                {
                    var waypoints = path.Value;
                    List<Node[]> groundPath = null;
                    if (pathTypes.Is(PathTypes.Ground))
                    {
                        GetSpawnPath(waypoints, PathTypes.Ground, out groundPath);
                    }

                    List<Node[]> airPath = null;
                    if (pathTypes.Is(PathTypes.Air))
                    {
                        GetSpawnPath(waypoints, PathTypes.Air, out airPath);
                    }
                    List<Node[]> undergroundPath = null;
                    if (pathTypes.Is(PathTypes.Underground))
                    {
                        GetSpawnPath(waypoints, PathTypes.Underground, out undergroundPath);
                    }

                    if (groundPath != null)
                    {
                        result.AddRange(GetPathHints(groundPath, PathTypes.Ground));
                    }
                    if (airPath != null && !IsPathesEquals(airPath, groundPath))
                    {
                        result.AddRange(GetPathHints(airPath, PathTypes.Air));
                    }
                    if (undergroundPath != null && !IsPathesEquals(undergroundPath, groundPath) && !IsPathesEquals(undergroundPath, airPath))
                    {
                        result.AddRange(GetPathHints(undergroundPath, PathTypes.Underground));
                    }
                }
                else
                {
                    Log.Error(LogChannels.Core, "Failed to get PathTypes for path " + path.Key);
                }
            }
        }

        /// <summary>
        /// Adds hints for totems that have a path. Each route uses the path type of the entity the
        /// totem spawns and follows the totem's own waypoints. The totem hints are sorted with
        /// PathHintComparer and appended after the default hints.
        /// </summary>
        private void GetAdditionalPathes(IEnumerable<Node[]> pathes, List<PathHint> result)
        {
            var unsortedPathes = new List<PathHint>();
            var totems = EntityManager.Instance.GetAllTotems().Where(e => e.Path != null);
            foreach (var totem in totems)
            {
                var totemPath = totem.Path;
                var node = totemPath.CurrentTargetNode;
                if (node == null)
                {
                    Log.Error(LogChannels.Core, "Failed to get CurrentNodeVector");
                    continue;
                }
                PathTypes spawnEntityPathType = totem.GetComponent<SpawnerComponent>().Settings.GetSpawnEntityPathType();
                List<Node[]> path = null;
                GetSpawnPath(totemPath.Waypoints, spawnEntityPathType, out path);
                if (path != null)
                {
                    unsortedPathes.AddRange(GetPathHints(path, spawnEntityPathType));
                }
            }

            unsortedPathes.Sort(new PathHintComparer());
            result.AddRange(unsortedPathes);
        }

        /// <summary>
        /// Collects drawable route hints for the configured paths used by waves and for totems on
        /// the field. Returns null when there is no path table or no hint was produced.
        /// </summary>
        public List<PathHint> GetSpawningPathes()
        {
            if (PathDict != null)
            {
                List<PathHint> result = new List<PathHint>();
                var pathesInfo = GetSpawnPathesInfo();
                var pathes = ClonePathes(PathDict.Where(pair => pathesInfo.ContainsKey(pair.Key)));
                GetDefaultPathes(pathes, pathesInfo, result);
                GetAdditionalPathes(pathes.Values, result);

                return result.Count > 0 ? result : null;
            }

            return null;
        }

        /// <summary>
        /// Advances each state's own timer and spawns when due. A state is removed on the first
        /// update after its last spawn, when it can no longer spawn; the index steps back because
        /// RemoveAt shifts later entries.
        /// </summary>
        private void UpdateSpawning(List<WaveState> list, float deltaTime)
        {
            WaveState waveState;
            for (int i = 0; i < list.Count; i++)
            {
                waveState = list[i];

                waveState.Timer += deltaTime;

                if (waveState.CanSpawn())
                {
                    SpawnWaveEntity(waveState);
                }
                else if (waveState.AllSpawned)
                {
                    list.RemoveAt(i);
                    --i;
                }
            }
        }

        /// <summary>
        /// Emits up to Swarm + 1 entities in one call, stopping early if the state runs out of
        /// count. With a swarm, each entity's mesh is offset 25 units in a direction that starts at
        /// a random angle and turns by 360 / (Swarm + 1) degrees per entity. For Swarm 3, the four
        /// entities sit 90 degrees apart around the spawn point.
        /// </summary>
        private void SpawnWaveEntity(WaveState waveState)
        {
            float angleStep = 0f;
            float currAngle = 0f;
            if (waveState.Params.Swarm > 0)
            {
                angleStep = 360f / (waveState.Params.Swarm + 1);
                currAngle = UnityEngine.Random.Range(0, 360f);
            }

            for (int i = 0; i <= waveState.Params.Swarm && !waveState.AllSpawned; i++)
            {
                // SetSpawn runs before building, so the AllSpawned check in the loop condition
                // includes this spawn and the next spawn time is measured from now.
                waveState.SetSpawn();

                var entity = EntityBuilder.Build(waveState.Params.GetEntitySettings(), waveState.Params.AdditionalModifiers, waveState.Source);

                // Pathless states leave the entity without a PathComponent.
                if (waveState.Waypoints != null)
                {
                    var pathComponent = new PathComponent(waveState.Waypoints, waveState.StartWaypointIndex, waveState.StartTargetNode);
                    entity.AddComponent(pathComponent);
                }

                // Checked entities feed both the alive count and, through SpawnWaves, the per-wave
                // counter used by UpdateDead.
                if (waveState.Params.CheckDead)
                {
                    _checkDeadList.Add(entity);
                }
                if (waveState.SpawnWaves != null)
                {
                    _spawnedEntityInSpawnWaves.Add(entity, waveState.SpawnWaves);
                }

                if (waveState.Params.Swarm > 0)
                {
                    // The first swarm entity keeps the random starting angle; each later one turns
                    // by a further step.
                    if (i > 0)
                    {
                        currAngle += angleStep;
                    }

                    entity.View.MeshOffset += Quaternion.AngleAxis(currAngle, Vector3.up) * Vector3.forward * 25;
                }

                StartEntity(entity, waveState.SpawnNode, waveState.SpawnPosition);

                // The requesting spawner is told about each entity it produced.
                if (waveState.Source != null)
                {
                    waveState.Source.OnSpawnTarget(entity);
                }
            }
        }

        /// <summary>
        /// In preview mode the preview spawner handles the request. Otherwise the new entity takes
        /// the owner's rarity and foil level. It also gets a PathComponent set to the owner's
        /// current waypoint index and target, so it continues along the owner's route from
        /// startPos.
        /// </summary>
        public Entity SpawnFromGroup(EntitySettings entitySettings, GroupComponent group, Vector3 startPos)
        {
            if (_previewCreepSpawner != null)
            {
                return _previewCreepSpawner.SpawnFromGroup(entitySettings, group, startPos);
            }
            var owner = group.Owner;
            var entity = EntityBuilder.Build(entitySettings, group.Owner.Modifiers.Rarity, owner.Modifiers.FoilLevel, owner, null);
            var path = owner.Path;
            var pathComponent = new PathComponent(path.Waypoints, path.CurrentWaypointIndex, path.CurrentTargetNode);
            entity.AddComponent(pathComponent);
            StartEntity(entity, null, startPos);
            return entity;
        }

        /// <summary>
        /// Queues a wave that follows the spawner's route from its current waypoint, spawning at
        /// the current target node's centre when inNode is set and otherwise at the spawner's
        /// position. Returns false and queues nothing when the spawner has no path or no current
        /// target. The wave joins _spawningWaves, so it holds off the all-dead check until it
        /// finishes, but no wave counter tracks it.
        /// </summary>
        public bool SpawnCreepWave(SpawnParams spawnParams, Entity spawner, bool inNode = false)
        {
            var path = spawner.Path;
            if (path == null || path.CurrentTargetNode == null)
            {
                return false;
            }

            var waypoints = path.Waypoints.Clone() as Node[];
            var startIndex = path.CurrentWaypointIndex;
            var waveState = new WaveState(spawnParams, waypoints, startIndex, path.CurrentTargetNode, spawner.CurrentNode, inNode ? path.CurrentTargetNode.CenterPosition : spawner.View.MainTransform.position);
            waveState.Source = spawner;
            _spawningWaves.Add(waveState);

            return true;
        }

        /// <summary>
        /// Builds a placeholder_magic entity on the node. Its only added modifier copies the Range
        /// value from the given entity, or from modifiers built from the card when no entity is
        /// given.
        /// </summary>
        public Entity SpawnMagicPlaceholder(Node node, ICardInstance magicCard, Entity entity)
        {
            var modifiers = entity == null ? EntityBuilder.BuildEntityModifiers(magicCard) : entity.Modifiers;
            var rangeModifier = new ModifierSettings() { ModType = ModifierTypes.Range, Value = modifiers.GetValue(ModifierTypes.Range) };
            return SpawnEntity(SettingsStorage.GetEntitySettings("placeholder_magic"), new ModifierSettings[] { rangeModifier }, null, node);
        }

        /// <summary>
        /// Same as the node overload, but placed at a position with no current node.
        /// </summary>
        public Entity SpawnMagicPlaceholder(Vector3 position, ICardInstance magicCard, Entity entity)
        {
            var modifiers = entity == null ? EntityBuilder.BuildEntityModifiers(magicCard) : entity.Modifiers;
            var rangeModifier = new ModifierSettings() { ModType = ModifierTypes.Range, Value = modifiers.GetValue(ModifierTypes.Range) };
            return SpawnEntity(SettingsStorage.GetEntitySettings("placeholder_magic"), new ModifierSettings[] { rangeModifier }, null, position);
        }

        /// <summary>
        /// Builds a tower placeholder with the card's rarity, foil level and modifiers, and copies
        /// the EfficiencyAffectedByBuff and NoEffected flags onto it. When both exist, its upgrade
        /// component gets the start level and modifiers from the card type's upgrade settings.
        /// </summary>
        public Entity SpawnTowerBuildPlaceholder(Node node, ICardInstance towerCard)
        {
            var modifiers = EntityBuilder.BuildEntityModifiers(towerCard);
            var upgradeSettings = SettingsStorage.GetUpgradeComponentSettingsByCardTypeId(towerCard.CardType.Id);
            var entity = EntityBuilder.Build(SettingsStorage.GetEntitySettings("placeholder_build_tower"), (int)towerCard.Upgrades.Rarity, towerCard.CardType.BaseFoilLevel, null, modifiers);

            if (modifiers.Flags.Is(EntityFlags.EfficiencyAffectedByBuff))
            {
                entity.Modifiers.AddBaseFlags(EntityFlags.EfficiencyAffectedByBuff);
            }
            if (modifiers.Flags.Is(EntityFlags.NoEffected))
            {
                entity.Modifiers.AddBaseFlags(EntityFlags.NoEffected);
            }
            if (entity.Upgrade != null && upgradeSettings != null)
            {
                entity.Upgrade.StartLevel = upgradeSettings.StartLevel;
                entity.Upgrade.Modifiers = upgradeSettings.Modifiers;
            }

            StartEntity(entity, node, node.CenterPosition);
            return entity;
        }

        /// <summary>
        /// Placeholder on the tower's node with the tower's rarity and foil, marked NoEffected.
        /// </summary>
        public Entity SpawnTowerPlaceholder(Entity towerEntity)
        {
            var entity = EntityBuilder.Build(SettingsStorage.GetEntitySettings("placeholder_tower"), towerEntity.Modifiers.Rarity, towerEntity.Modifiers.FoilLevel, towerEntity, null);
            entity.Modifiers.AddBaseFlags(EntityFlags.NoEffected);
            StartEntity(entity, towerEntity.CurrentNode, towerEntity.CurrentNode.CenterPosition);
            return entity;
        }

        public Entity SpawnEntityFromCard(ICardInstance card, Node node)
        {
            var entity = EntityBuilder.Build(card);
            StartEntity(entity, node, node.CenterPosition);
            return entity;
        }

        /// <summary>
        /// A startLevel of zero or less, or an entity without an upgrade component, leaves the
        /// built start level unchanged.
        /// </summary>
        public Entity SpawnEntityFromCard(ICardInstance card, Node node, int startLevel)
        {
            var entity = EntityBuilder.Build(card);
            if (startLevel > 0 && entity.Upgrade != null)
            {
                entity.Upgrade.StartLevel = startLevel;
            }
            StartEntity(entity, node, node.CenterPosition);
            return entity;
        }

        public Entity SpawnEntity(EntitySettings entitySettings, ModifierSettings[] additionalModifiers, Entity source, Node node)
        {
            var entity = EntityBuilder.Build(entitySettings, additionalModifiers, source);
            StartEntity(entity, node, node.CenterPosition);

            return entity;
        }

        /// <summary>
        /// Position-only overload: the entity has no current node.
        /// </summary>
        public Entity SpawnEntity(EntitySettings entitySettings, ModifierSettings[] additionalModifiers, Entity source, Vector3 position)
        {
            var entity = EntityBuilder.Build(entitySettings, additionalModifiers, source);
            StartEntity(entity, null, position);

            return entity;
        }

        /// <summary>
        /// Picks a random node near the spawner from one of four candidate sets. With a filter, it
        /// takes nodes passing the filter. Otherwise build-only entities get free unlocked build
        /// nodes, occupiers get free unlocked path or build nodes, and the rest get any path or
        /// build node. The radius test in those three branches includes nodes exactly at the
        /// radius, while the filter branch excludes them. Returns null when no node qualifies.
        /// </summary>
        public Entity TrySpawnEntityInRadius(EntitySettings entitySettings, Entity spawner, NodeFilter nodeFilter, float radius)
        {
            Vector3 center = spawner.View.MainTransform.position;

            Node[] nodes;
            if (nodeFilter != null)
            {
                nodes = GetNodes(center, nodeFilter, 0, radius).ToArray();
            }
            else if (entitySettings.Flags.SpawnOnlyOnBuildNode())
            {
                nodes = _nodes.Where(n => n.IsBuildNode && n.OccupierType == PathTypes.None && !n.IsLockPath && (n.CenterPosition - center).magnitude <= radius).ToArray();
            }
            else if (entitySettings.Flags.IsOccupier())
            {
                nodes = _nodes.Where(n => (n.IsPathNode || n.IsBuildNode) && n.OccupierType == PathTypes.None && !n.IsLockPath && (n.CenterPosition - center).magnitude <= radius).ToArray();
            }
            else
            {
                nodes = _nodes.Where(n => (n.IsPathNode || n.IsBuildNode) && (n.CenterPosition - center).magnitude <= radius).ToArray();
            }

            if (nodes.Length > 0)
            {
                Node node = nodes[UnityEngine.Random.Range(0, nodes.Length)];

                // For these three keys, each start node's ground path from the chosen node is
                // measured with a temporary PathComponent, destroyed afterwards. The start node
                // with the shortest path length wins.
                if (entitySettings.Key == "boulder" || entitySettings.Key == "boulder_foil" || entitySettings.Key == "snowball")
                {
                    Node[] startNodes = GetStartNodes().ToArray();
                    Node startNode = null;
                    int shortest = 999999;
                    for (int i = 0; i < startNodes.Count(); i++)
                    {
                        var path = PathManager.ShortestPath(node, startNodes[i], PathTypes.Ground);
                        if (path == null)
                        {
                            continue;
                        }

                        var pathComponent = new PathComponent(path, 0, path[0]);
                        pathComponent.UpdatePathLength(PathTypes.Ground);
                        if (pathComponent.PathLength < shortest)
                        {
                            shortest = pathComponent.PathLength;
                            startNode = startNodes[i];
                        }
                        pathComponent.Destroy();
                    }

                    // The path from the chosen start to the node is reversed, so the entity runs
                    // from its spawn node toward that start. The path is attached after the entity
                    // has started, and no entity is spawned when no path is found.
                    var stubPath = PathManager.ShortestPath(startNode, node, PathTypes.Ground);
                    if (stubPath != null)
                    {
                        stubPath = stubPath.Reverse().ToArray();


                        var e = SpawnEntity(entitySettings, null, spawner, node);
                        spawner.OnSpawnTarget(e);

                        var stubPathComponent = new PathComponent(stubPath, 0, stubPath[0]);
                        e.AddComponent(stubPathComponent);
                        return e;
                    }
                    return null;
                }
                var entity = SpawnEntity(entitySettings, null, spawner, node);
                spawner.OnSpawnTarget(entity);
                return entity;
            }

            return null;
        }

        /// <summary>
        /// Adds level modifiers by the target's flags: fuse level and extra aura modifiers for
        /// level aura targets, the totem HP coefficient for totems, and FastDead for creeps when no
        /// entity needs dead bodies. A null target is ignored.
        /// </summary>
        public void ApplyAura(EntityModifiers target)
        {
            if (target == null)
            {
                return;
            }
            if ((target.Flags & EntityFlags.LevelAuraTarget) == EntityFlags.LevelAuraTarget)
            {
                target.Add(_fuseLevelModifier);
                if (_auraModifiers != null && _auraModifiers.Count > 0)
                {
                    for (int i = 0; i < _auraModifiers.Count; i++)
                    {
                        target.Add(_auraModifiers[i]);
                    }
                }
            }
            if ((target.Flags & EntityFlags.Totem) == EntityFlags.Totem && _totemModifier != null)
            {
                target.Add(_totemModifier);
            }
            if (_fastDead && (target.Flags & EntityFlags.Creep) == EntityFlags.Creep)
            {
                target.FastDead = true;
            }
        }

        /// <summary>
        /// Shared final step of every spawn. The node and aura modifiers are set before Start so
        /// the entity begins with them; the entity is then registered with EntityManager and
        /// OnStartEntity is raised.
        /// </summary>
        public void StartEntity(Entity entity, Node startNode, Vector3 startPosition)
        {
            entity.CurrentNode = startNode;
            ApplyAura(entity.Modifiers);

            entity.Start(startPosition);
            EntityManager.Instance.AddEntity(entity);

            if (OnStartEntity != null)
            {
                OnStartEntity(entity);
            }
        }

        /// <summary>
        /// Initialises pathing from the configured paths and raises UpdatedPaths, then spawns one
        /// batch of each start entity at once, ignoring wave delays. In preview mode it creates a
        /// preview spawner and defers wave timing to EndPreview; otherwise it fills the next-wave
        /// preview straight away.
        /// </summary>
        public void Start(bool previewMode)
        {
            PathManager.InitPaths(SpawnSettings.Paths);
            if (UpdatedPaths != null)
            {
                UpdatedPaths();
            }
            if (SpawnSettings.StartEntities != null && SpawnSettings.StartEntities.Length > 0)
            {
                foreach (var spawnEntitySettings in SpawnSettings.StartEntities)
                {
                    SpawnWaveEntity(CreateWaveState(spawnEntitySettings));
                }
            }
            if (previewMode)
            {
                _previewCreepSpawner = new PreviewCreepSpawner(this);
            }

            if (!previewMode)
            {
                UpdateStartWaves();
            }
        }

        /// <summary>
        /// Does nothing outside preview mode.
        /// </summary>
        public void SpawnBossPlaceholder(string bossName)
        {
            if (_previewCreepSpawner != null)
            {
                _previewCreepSpawner.SpawnBossPlaceholder(bossName);
            }
        }

        /// <summary>
        /// Leaves preview mode and fills the next-wave preview, as Start does outside preview mode.
        /// </summary>
        public void EndPreview()
        {
            if (_previewCreepSpawner != null)
            {
                _previewCreepSpawner.Dispose();
                _previewCreepSpawner = null;
            }
            UpdateStartWaves();
        }

        /// <summary>
        /// Adds one path_hint entry per path, spawning every 12 seconds with a count of one
        /// million, into the hint list rather than the wave list.
        /// </summary>
        private void InitPathHints()
        {
            SpawnWaves waves = new SpawnWaves();
            waves.settings = new WaveSettings[PathDict.Count];
            int i = 0;
            foreach (var key in PathDict.Keys)
            {
                waves.settings[i] = new WaveSettings
                {
                    PathName = key,
                    EntityName = "path_hint",
                    DelayBetween = 12,
                    Count = 1000000,
                    CheckDead = false,
                };
                i++;
            }
            AddToSpawning(waves, _spawningHints);
        }

        /// <summary>
        /// Charges dead, pending-destroy and despawned wave entities to their wave counters, then
        /// counts checked entities still alive or spawning. From that it decides whether to start
        /// the all-dead countdown or pull the next wave forward.
        /// </summary>
        private void UpdateDead()
        {
            Entity entity;
            if (_spawnedEntityInSpawnWaves.Count > 0)
            {
                // Dead entities are collected first, because removing keys while enumerating the
                // dictionary would throw.
                List<Entity> dead = null;
                foreach (var e in _spawnedEntityInSpawnWaves.Keys)
                {
                    if (e.State == EntityStates.Dead || e.State == EntityStates.PendingDestroy || e.State == EntityStates.Despawn)
                    {
                        if (dead == null)
                        {
                            dead = new List<Entity>();
                        }
                        dead.Add(e);
                    }
                }

                if (dead != null && dead.Count > 0)
                {
                    WaveCounter counter;
                    for (int i = 0; i < dead.Count; i++)
                    {
                        var sw = _spawnedEntityInSpawnWaves[dead[i]];
                        if (_spawnedWavesEntityCount.TryGetValue(sw, out counter))
                        {
                            counter.Count--;
                            // A wave counts as killed when at least one of its checked entities
                            // was killed. For three checked entities with two killed and one
                            // despawned, the count still rises by one.
                            if (dead[i].Health != null && dead[i].Health.Killed)
                            {
                                counter.ContainesKilled = true;
                            }
                            if (counter.Count <= 0)
                            {
                                if (counter.ContainesKilled)
                                {
                                    KilledWavesCount += 1;
                                }
                                _spawnedWavesEntityCount.Remove(sw);
                            }
                        }
                        _spawnedEntityInSpawnWaves.Remove(dead[i]);
                    }
                }
            }

            int aliveCount = 0;
            if(_checkDeadList.Count > 0)
            {
                for (int i = 0; i < _checkDeadList.Count; i++)
                {
                    entity = _checkDeadList[i];
                    // Only pending-destroy entries leave the list; dead or despawned ones stay but
                    // are not counted as alive.
                    if (entity.State == EntityStates.PendingDestroy)
                    {
                        _checkDeadList.RemoveAt(i);
                        --i;
                    }
                    else if (entity.State == EntityStates.Alive || entity.State == EntityStates.Spawn)
                    {
                        ++aliveCount;
                    }
                }
            }

            // Everything is released and nothing is alive. The first such update starts a
            // six-second countdown, and a later update past it raises OnAllWavesDead once, marked
            // by setting _allDeadTime to -1. Any new activity resets both fields.
            if (aliveCount == 0 && _notSpawnWaves.Count == 0 && _spawningWaves.Count == 0)
            {
                if (!_allWavesDead)
                {
                    _allWavesDead = true;
                    _allDeadTime = _timer + 6f;
                }
                else if (_allDeadTime >= 0 && _timer > _allDeadTime)
                {
                    _allDeadTime = -1;
                    UnityEngine.Debug.Log("Session: AllWavesDead");
                    if (OnAllWavesDead != null)
                    {
                        OnAllWavesDead();
                    }
                }
            }
            else
            {
                _allWavesDead = false;
                _allDeadTime = -1;
            }

            // With the field clear between waves, the timer jumps to two seconds before the next
            // wave; this path can also grant an early-call reward.
            if (aliveCount == 0 && _notSpawnWaves.Count > 0 && _spawningWaves.Count == 0)
            {
                StartSpawningNextWaves(2);
            }
        }

        /// <summary>
        /// Waves are released before spawning, so a wave with no delay can emit in the same frame.
        /// Deaths are checked after spawning, so the counts include this frame's spawns.
        /// </summary>
        public void Update(float deltaTime)
        {
            if (_previewCreepSpawner != null)
            {
                _previewCreepSpawner.Update(deltaTime);
            }

            if (Active)
            {
                _timer += deltaTime;

                UpdateNextWaves();

                // Warns about a boss once, within two seconds of its wave. Clearing NextBoss stops
                // the event being raised again until a new boss wave is previewed.
                if (NextBoss != null && NextWaveTime - _timer < 2f)
                {
                    BossComming(NextBoss);
                    NextBoss = null;
                }

                UpdateSpawning(_spawningWaves, deltaTime);

                UpdateDead();
            }

            // PathManager.Update runs even while inactive; UpdatedPaths is raised only when it
            // returns true.
            if (PathManager.Update())
            {
                if (UpdatedPaths != null)
                {
                    UpdatedPaths();
                }
            }
        }

        /// <summary>
        /// Moves the level timer to delay seconds before the next wave and releases whatever is
        /// then due. Nothing happens when no wave is pending or the target time is not ahead of the
        /// timer. When a previous wave time is known, the reward is 4 times the fraction of the
        /// wave interval skipped, rounded up at random by its fractional part and capped at 4.
        /// </summary>
        public int StartSpawningNextWaves(float delay = 0f)
        {
            int reward = 0;
            if (NextWaveTime >= 0f)
            {
                float newTimer = NextWaveTime - delay;
                if (newTimer > _timer)
                {
                    // There is no reward before a second wave time is known or when the interval
                    // is not positive. For a previous time of 20, next time 40 and timer 27 with
                    // no delay, 4 × 13 / 20 = 2.6 gives 3 with chance 0.6 and 2 otherwise.
                    if (_prevNextWaveTime >= 0 && (NextWaveTime - _prevNextWaveTime) > 0)
                    {
                        float reward2 = 4 * (NextWaveTime - _timer) / (NextWaveTime - _prevNextWaveTime);
                        if (reward2 < 0)
                        {
                            reward = 0;
                        }
                        else
                        {
                            reward = UnityEngine.Mathf.Min(4, (int)reward2 + (UnityEngine.Random.Range(0f, 1f) < reward2 - (int)reward2 ? 1 : 0));
                        }
                    }
                        // The extra 0.05 s puts the timer just past the target. With no delay, the
                        // due wave's halved time is then below the timer, and the UpdateNextWaves
                        // call below releases it at once.
                        _timer = newTimer + 0.05f;
                    if (CombatLogger.Enabled)
                    {
                        CombatLogger.Put("StartSpawningNextWaves", "SpawnManager", string.Empty, " with delay " + delay + ", reward: " + reward);
                    }
                    UpdateNextWaves();
                }
            }
            if (reward > 0)
            {
                // Any positive reward is passed to the session manager before being returned.
                Core.SessionManager.EarlyCallReward(reward);
            }
            return reward;
        }

        /// <summary>
        /// Replaces the pending waves and resets timing and wave counts. States already spawning
        /// and the death-tracking tables are left as they are.
        /// </summary>
        public void RestartWaves(SpawnSettings spawnSettings)
        {
            SpawnSettings = spawnSettings;

            _notSpawnWaves = SpawnSettings.Waves.ToList();
            TotalWaves = _notSpawnWaves.Count;
            _allWavesDead = false;
            _timer = 0;
            NextWaveTime = -1;
            _prevNextWaveTime = -1;
            NextWaveEntitySettings = null;
            NextBoss = null;
            SpawnedWavesCount = 0;
            KilledWavesCount = 0;

            UpdateStartWaves();

            UpdateAuraModifiers();
        }

        /// <summary>
        /// Builds the path manager and resolves each configured path's waypoint names into nodes,
        /// choosing _mainWaypoint as the paths are read. It then resets all wave and timing state.
        /// </summary>
        private void Init()
        {
            Towers = new HashSet<Entity>();
            PathManager = new PathManager(_nodes);

            _notSpawnWaves = SpawnSettings.Waves.ToList();
            TotalWaves = _notSpawnWaves.Count;
            _allWavesDead = false;
            _spawningWaves = new List<WaveState>();
            _spawningHints = new List<WaveState>();
            PathDict = new Dictionary<string, Node[]>();

            for (int i = 0; i < SpawnSettings.Paths.Length; i++)
            {
                var pathSetting = SpawnSettings.Paths[i];
                List<Node> pathNodes = new List<Node>();
                foreach (var nodeName in pathSetting.Waypoints)
                {
                    var node = PathManager.GetPathNodeByName(nodeName);
                    pathNodes.Add(node);
                    // A prime tile always takes over, so the last prime waypoint wins; a finish
                    // tile is used only while nothing has been chosen.
                    if (node.TileType.IsValidPrime())
                    {
                        _mainWaypoint = node;
                    }
                    else if (_mainWaypoint == null && node.TileType.IsValidFinish())
                    {
                        _mainWaypoint = node;
                    }
                }
                PathDict.Add(pathSetting.Name, pathNodes.ToArray());
            }
            _checkDeadList = new List<Entity>();
            _spawnedEntityInSpawnWaves = new Dictionary<Entity, SpawnWaves>();
            _spawnedWavesEntityCount = new Dictionary<SpawnWaves, WaveCounter>();
            _timer = 0;
            NextWaveTime = -1f;
            NextBoss = null;
            _prevNextWaveTime = -1;
            NextWaveEntitySettings = null;
            SpawnedWavesCount = 0;
            KilledWavesCount = 0;
        }

        /// <summary>
        /// Appends the new waves to those still pending rather than replacing them; with restart,
        /// the timer and released count go back to zero. TotalWaves and KilledWavesCount keep their
        /// values. The next wave time is cleared, so the next update recomputes it.
        /// </summary>
        public void SetWaves(SpawnSettings spawnSettings, bool restart)
        {
            SpawnSettings = spawnSettings;
            UpdateAuraModifiers();
            _notSpawnWaves.AddRange(SpawnSettings.Waves);
            if (restart)
            {
                _allWavesDead = false;
                _timer = 0;
                SpawnedWavesCount = 0;
            }
            NextWaveTime = -1;
            _prevNextWaveTime = -1;
            NextWaveEntitySettings = null;
            NextBoss = null;
        }

        /// <summary>
        /// Creates the single instance; a second call before Dispose throws.
        /// </summary>
        public static void Init(SpawnSettings spawnSettings, IEnumerable<Node> nodes, IEntityResourceLoader entityResourceLoader)
        {
            if (Instance != null)
            {
                throw new Exception("SpawnManager already created!");
            }
            Instance = new SpawnManager(spawnSettings, nodes, entityResourceLoader);
        }

        /// <summary>
        /// Disposes any preview spawner and clears the instance so that Init can run again; calling
        /// it with no instance throws.
        /// </summary>
        public static void Dispose()
        {
            if (Instance == null)
            {
                throw new Exception("SpawnManager already disposed!");
            }
            if (Instance._previewCreepSpawner != null)
            {
                Instance._previewCreepSpawner.Dispose();
            }
            Instance = null;
        }
    }
}
