/*
 * Loads and builds a level session's scene. Map art, tile data and tile decorations are loaded
 * first, then the art, an entity root and one tile view per node are created, and level art pieces
 * are switched on or off from group settings and connector-node masks. Entity prefabs for start
 * entities, the boss, decks and waves go through StartLoadPrefabs. That method adds each prefab to
 * the Library and calls back when the last name returns. Init must run first, and each StartLoad
 * step comes before its Instantiate step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using PWD.Utils;
using Random = UnityEngine.Random;
using BELVANEX;

namespace PWD
{
    public class SessionResourceManager : IEntityResourceLoader
    {
        public const string TILE_CONTAINER_NAME = "TileContainer";

        public const string BUILD_PREFAB_NAME = "Prefabs/Field_quad";
        public const string PATH_ONLY_PREFAB_NAME = "Prefabs/Field_dot_empty";
        public const string BUILD_PATH_PREFAB_NAME = "Prefabs/Field_dot";
        public const string NONE_BUILD_PREFAB_NAME = "Prefabs/Field_arrow";
        
        private MapLevel _mapLevel;
        private TileMap _tileMap;
        private List<TileGroupSettings> _groupSettings;

        /// <summary>
        /// Every name requested through the loader, never removed here; it stops StartLoadTileMap
        /// from queueing a decoration twice, and Dispose and UnloadResources walk it to release
        /// everything.
        /// </summary>
        private HashSet<string> _loadingPrefabNames;
        /// <summary>
        /// Prefab names some wave still needs; WaitingWave fills it and the Library's OnAddPrefab
        /// event empties it one name at a time.
        /// </summary>
        private HashSet<string> _waitingPrefabNames;
        /// <summary>
        /// Decoration prefabs keyed by file name without extension, taken from the Library or
        /// loaded in StartLoadTileMap and read by InstantiateTileMap; a failed load stores null.
        /// </summary>
        private Dictionary<string, GameObject> _mapTileDecorates;

        private bool _disposed = false;

        public SessionResourceManager()
        {
            _waitingPrefabNames = new HashSet<string>();
            _loadingPrefabNames = new HashSet<string>();
            _mapTileDecorates = new Dictionary<string, GameObject>();
        }
        /// <summary>
        /// Инстанс модели MapArtPrefab
        /// </summary>
        public GameObject MapArtPrefab { get; private set; }
        /// <summary>
        /// Компонент с камерой и точками прил-я
        /// </summary>
        public MapArt MapArt { get; private set; }
        /// <summary>
        /// Сущности в артекте создаются как дочерки этого
        /// </summary>
        public Transform EntityRoot { get; private set; }
        /// <summary>
        /// Декорации (предметы расставленые в сецене)
        /// </summary>
        public GameObject Static { get; private set; }
        /// <summary>
        /// Камера артекта
        /// </summary>
        public Camera SessionCamera { get; private set; }
        /// <summary>
        /// контейнер для "душ" нодов из которых строится путь
        /// </summary>
        public GameObject TileContainer { get; private set; }
        /// <summary>
        /// Все ноды карты в словаре
        /// </summary>
        public Dictionary<string, Node> Nodes { get; private set; }

        /// <summary>
        /// True while any prefab recorded by WaitingWave has not yet been reported through the
        /// Library's OnAddPrefab event.
        /// </summary>
        public bool Waiting => _waitingPrefabNames.Count > 0;
        public IEnumerable<string> GetWaitingPrefabNames() => _waitingPrefabNames;

        /// <summary>
        /// Removing a name that is not in the waiting set has no effect.
        /// </summary>
        private void HandleOnAddEntityPrefab(string prefabName)
        {
            if (_waitingPrefabNames.Count > 0)
            {
                _waitingPrefabNames.Remove(prefabName);
            }
        }

        /// <summary>
        /// Returns the distinct prefab names the wave's entities need that the Library lacks; the
        /// same HashSet goes to the collector for every entry, and a wave without settings yields
        /// an empty array.
        /// </summary>
        public string[] GetWaitingWavePrefabs(SpawnWaves wave)
        {
            HashSet<EntitySettings> _loadedEntitySettingsList = new HashSet<EntitySettings>();
            HashSet<string> names = new HashSet<string>();
            if (wave.settings != null)
            {
                for (int ii = 0; ii < wave.settings.Length; ii++)
                {
                    var prefabNames = EntityPrefabsCollector.GetPrefabsFromEntitySettings(
                        SettingsStorage.GetEntitySettings(wave.settings[ii].EntityName), _loadedEntitySettingsList);
                    foreach (var prefabName in prefabNames)
                    {
                        if (!Library.IsEntityPrefabLoaded(prefabName))
                        {
                            Log.Warning(LogChannels.Game,$"Need wait {prefabName} for {wave.settings[ii].EntityName}");
                            names.Add(prefabName);
                        }
                    }
                }
            }
            return names.ToArray();
        }
        /// <summary>
        /// Adds this wave's missing prefabs to the waiting set and reports whether anything, from
        /// this wave or an earlier one, is still waiting.
        /// </summary>
        public bool WaitingWave(SpawnWaves wave)
        {
            foreach (var s in GetWaitingWavePrefabs(wave))
                _waitingPrefabNames.Add(s);
            return _waitingPrefabNames.Count > 0;
        }


        /// <summary>
        /// The load methods below all read _mapLevel, so this must be called first.
        /// </summary>
        public void Init(MapLevel mapLevel)
        {
            _mapLevel = mapLevel;
        }

        //Start load assets
        /// <summary>
        /// Загрузка ассетов арт сцены
        /// </summary>
        /// <param name="callback"></param>
        public void StartLoadMapPrefab(Action callback)
        {
            // When Library.Instance is null, the Library prefab is instantiated from Resources;
            // everything below then uses Library.Instance.
            if(Library.Instance == null)
                MonoBehaviour.Instantiate((Resources.Load("Library") as GameObject));

            // Removing the handler before adding it keeps a single subscription across repeated
            // calls.
            Library.Instance.OnAddPrefab -= HandleOnAddEntityPrefab;
            Library.Instance.OnAddPrefab += HandleOnAddEntityPrefab;

            if (MapArtPrefab == null)
            {
                // The loader receives the file name without folder or extension, e.g.
                // "Maps/Level1.prefab" becomes "Level1", and the name is recorded for later
                // unloading.
                string fileName = Path.GetFileNameWithoutExtension(_mapLevel.PrefabName);
                _loadingPrefabNames.Add(fileName);
                Core.Loader.LoadAsyncAsset<GameObject>(fileName,
                    resource =>
                    {
                        MapArtPrefab = resource;
                        callback?.Invoke();
                    });
            }
            else
            {
                // The prefab is already held, so the callback runs synchronously.
                callback?.Invoke();
            }
        }

        /// <summary>
        /// Needs MapArtPrefab from StartLoadMapPrefab; each part is created once, so repeated calls
        /// do nothing while MapArt and EntityRoot exist.
        /// </summary>
        public void InstantiateMap()
        {
            if (MapArt == null)
            {
                MapArt = MonoBehaviour.Instantiate(MapArtPrefab).GetComponent<MapArt>();

                SessionCamera = MapArt.MainCamera;
                if (SessionCamera == null)
                {
                    // A session cannot run without the art's camera, so its absence aborts with an
                    // exception.
                    throw new Exception("Camera object in map art does not have Camera component");
                }

                Static = MapArt.gameObject.GetChildWithName("Static");
            }

            if (EntityRoot == null)
            {
                // A new root object for spawned entities, shared with the Library;
                // DestroyEntityRoot clears both references.
                EntityRoot = new GameObject("Entities").transform;
                Library.Instance.EntityRoot = EntityRoot;
            }
        }

        /// <summary>
        /// Загрузка основных данных о карте
        /// </summary>
        /// <param name="callback"></param>
        public void StartLoadTileMap(Action callback)
        {
            // TileContainer is set synchronously here, so every later call just invokes the
            // callback.
            if (TileContainer == null)
            {
                TileContainer = new GameObject(TILE_CONTAINER_NAME);

                #region Logic data
                UpdateStateManager.StartState("MapLoader.LoadMap");
                // Tile data comes from the map name, plus one settings object for each group the
                // level lists.
                _tileMap = MapLoader.LoadMap(_mapLevel.MapName);
                _groupSettings = new List<TileGroupSettings>();

                List<string> prefabNames = new List<string>();

                UpdateStateManager.StartState("InitGroupSettings");
                foreach (var group in _mapLevel.Groups)
                {
                    var settings = MapLoader.LoadGroupSettings(_mapLevel.MapName, group.Name, group.SettingName);
                    _groupSettings.Add(settings);

                    foreach (var ts in settings.tileList)
                    {
                        if (ts.TileDecorate != null)
                        {
                            // The key is the file name without extension, the same key
                            // InstantiateTileMap looks up later.
                            string path = Path.GetFileNameWithoutExtension(ts.TileDecorate.Path);
                            GameObject prefab =
                                Library.Instance.GetResource(path) as GameObject;
                            if (prefab == null)
                            {
                                // Add returns false for a name requested before, here or by any
                                // other load, so each decoration is queued at most once.
                                if (_loadingPrefabNames.Add(path))
                                {
                                    prefabNames.Add(path);
                                }
                            }
                            else
                            {
                                _mapTileDecorates[path] = prefab;
                            }
                        }
                    }
                }

                // The callback fires when the last queued decoration returns, or at once when none
                // were queued.
                if (prefabNames.Count > 0)
                {
                    UpdateStateManager.StartState("StartLoadMapTileDecorates");
                    // A copy is iterated because each load callback removes its own name from
                    // prefabNames, possibly before this loop ends.
                    foreach (string prefabName in prefabNames.ToArray())
                    {
                        Core.Loader.Load<GameObject>(prefabName,
                            resource =>
                            {
                                // A null resource is only logged; it is still stored, and
                                // InstantiateTileMap skips null decorations.
                                if (resource == null)
                                {
                                    Log.Error(LogChannels.Resources,$"Core.Loader returned null while loading prefab {prefabName}");
                                }

                                // A late result after Dispose is released instead of stored, and
                                // the callback never fires.
                                if (_disposed)
                                {
                                    Core.Loader.Unload(prefabName);
                                    return;
                                }

                                prefabNames.Remove(prefabName);

                                _mapTileDecorates[prefabName] = resource;

                                if (prefabNames.Count == 0)
                                {
                                    callback?.Invoke();
                                }
                            });
                    }
                }
                else
                {
                    callback?.Invoke();
                }
                #endregion
            }
            else
            {
                callback?.Invoke();
            }
        }

        /// <summary>
        /// Создание ноды и расстановка плиток, устанока декораторов
        /// </summary>
        public void InstantiateTileMap()
        {
            // Needs _tileMap and _groupSettings from StartLoadTileMap and MapArt from
            // InstantiateMap; Nodes stays set until Dispose, so later calls do nothing.
            if (Nodes == null)
            {
                // ToDictionary throws if two nodes share a name; tiles are matched to nodes by
                // their ID as text, e.g. ID 17 looks up key "17".
                Nodes = _tileMap.GetNodes().ToDictionary(n => n.Name, n => n);
                Dictionary<string, Node> groupConnectorNodes = new Dictionary<string, Node>();
                if (Nodes.Count == 0)
                {
                    Log.Warning(LogChannels.Game,$"No pathfinding nodes on map");
                }

                Node node;
                foreach (var group in _groupSettings)
                {
                    foreach (var ts in group.tileList)
                    {
                        string tileKey = ts.ID.ToString();
                        if (Nodes.TryGetValue(tileKey, out node) == false)
                        {
                            Log.Warning(LogChannels.Game,$"Group refers to non-existent tile {tileKey}");
                            continue;
                        }

                        var tile = _tileMap.FindTileById(ts.ID);
                        node.CenterPosition = tile.Position.GetPosition();
                        node.TileType = ts.Type;
                        // Each node starts unoccupied, with its tile type taken from the group's
                        // tile settings.
                        node.OccupierType = PathTypes.None;
                        node.View = InstantiateTileView(node, ts.ID);

                        if (ts.TileDecorate != null)
                        {
                            var tileDescriptor = ts.TileDecorate;
                            string key = Path.GetFileNameWithoutExtension(tileDescriptor.Path);
                            // Looked up by the same extension-less name used while loading; a
                            // decoration whose load returned null is skipped.
                            var prefab = _mapTileDecorates[key];
                            if (prefab != null)
                            {
                                var obj = UnityEngine.GameObject.Instantiate(prefab);
                                // Parented to the tile view, so the descriptor's position and
                                // rotation are local to the tile.
                                obj.transform.parent = node.View.transform;
                                obj.transform.localPosition = tileDescriptor.Position.GetPosition();
                                obj.transform.localRotation = tileDescriptor.Rotation.GetRotation();
                            }
                        }

                        node.UpdateView();
                        //enable some artview when group connected
                        if (tile.IsGroupConnector)
                        {
                            // Connector tiles that are also path nodes are gathered for the road
                            // art pass below.
                            if (node.IsPathNode)
                            {
                                groupConnectorNodes[node.Name] = node;
                            }
                        }
                    }
                }
                
                // Without a LevelArtCombineParent, art toggling and static batching are both
                // skipped.
                var levelArtCombineParent = MapArt.transform.GetComponentInChildren<LevelArtCombineParent>();
                if (levelArtCombineParent == null)
                {
                    return;
                }

                // Every child of the combine parent is parsed from its name and hidden first;
                // groups and connector nodes then switch the needed ones back on. Dictionary.Add
                // throws if two children share a name.
                var allArtViews = new Dictionary<string, ArtView>();
                //disable all artviews
                foreach (var child in levelArtCombineParent.transform.GetAllChildren())
                {
                    var item = new ArtView(child.gameObject);
                    allArtViews.Add(item.FullName, item);
                    item.View.SetActive(false);
                }

                //from itemlist find which views need to display
                foreach (var group in _groupSettings)
                {
                    // Each group may list art object names to show, and names with no matching
                    // object are ignored.
                    if (group.enableLevelViews != null)
                    {
                        foreach (var viewName in group.enableLevelViews)
                        {
                            if (allArtViews.ContainsKey(viewName))
                            {
                                allArtViews[viewName].View.SetActive(true);
                            }
                        }
                    }
                }
                //enable roadview
                if (groupConnectorNodes.Count > 0)
                {
                    //make group path
                    foreach (var groupConnectorNode in groupConnectorNodes.Values)
                    {
                        // For each connector node, road pieces of that tile are shown only when
                        // their mask equals the node's mask. A matching buildable piece is kept on
                        // build nodes and hidden elsewhere.
                        var mask = groupConnectorNode.GetMask();
                        ArtView buildView = null;
                        foreach (var artView in allArtViews.Values)
                        {
                            if (artView.TileId == groupConnectorNode.Name && artView.TypeName == ArtView.ROAD)
                            {
                                if (mask == artView.Mask)
                                {
                                    // Example: on a build node with mask "0101", "road12_0101" may
                                    // be shown first, but once "road12_0101_B" matches, the loop
                                    // stops and the pass below hides every other art piece of tile
                                    // 12.
                                    if (artView.Flag == ArtView.FLAG_BUILDABLE)
                                    {
                                        if (groupConnectorNode.IsBuildNode)
                                        {
                                            artView.View.SetActive(true);
                                            buildView = artView;
                                            break;
                                        }
                                        else
                                        {
                                            artView.View.SetActive(false);
                                        }
                                    }
                                    else
                                    {
                                        artView.View.SetActive(true);
                                    }
                                }
                                else
                                {
                                    artView.View.SetActive(false);
                                }
                            }
                        }
                        if (buildView != null)
                        {
                            foreach (var artView in allArtViews.Values)
                            {
                                if (artView.TileId == groupConnectorNode.Name && buildView != artView)
                                {
                                    artView.View.SetActive(false);
                                }
                            }
                        }
                    }
                }
                // Batching runs only after visibility is final, on the objects MapArt lists for
                // combining.
                CombineMapArtWithBatchingUtility(MapArt);
            }
        }
        
        /// <summary>
        /// Parses an art object's name into a type, tile ID, mask and flag for the connector road
        /// pass.
        /// </summary>
        private class ArtView
        {
            public string FullName;
            public string TypeName;
            public string TileId;
            public string Mask;
            public string Flag;
            public GameObject View;

            public ArtView(GameObject view)
            {
                View = view;
                FullName = view.name;
                string type = ROAD;
                // The search is ordinal, "road" first and then "tower"; a name with neither gets
                // an empty TypeName and no tile ID.
                int index = FullName.IndexOf(type, StringComparison.Ordinal);
                if (index < 0)
                {
                    type = TOWER;
                    index = FullName.IndexOf(type, StringComparison.Ordinal);
                    if (index < 0)
                    {
                        TypeName = string.Empty;
                    }
                    else
                    {
                        TypeName = type;
                    }
                }
                else
                {
                    // A name containing "separateroad" has already matched "road" inside it, so
                    // index still points at that word and the digits after "separateroad" become
                    // the tile ID.
                    if (FullName.Contains("separateroad"))
                    {
                        TypeName = SEPARATE_ROAD;
                    }
                    else
                    {
                        TypeName = type;
                    }
                }
                if (!string.IsNullOrEmpty(TypeName))
                {
                    // Reads the digits right after the matched word, e.g. "road012_0101" gives
                    // TileId "12"; with no digits the parse fails, is logged, and TileId stays
                    // null.
                    index += type.Length;
                    string value = string.Empty;
                    for (int ii = index; ii < FullName.Length; ii++)
                    {
                        if (char.IsDigit(FullName[ii]))
                        {
                            value += FullName[ii];
                        }
                        else
                        {
                            break;
                        }

                    }
                    if (int.TryParse(value, out int tileId) == false)
                    {
                        Debug.Log("Cant parse " + value + " to int");
                    }
                    else
                    {
                        TileId = tileId.ToString();
                    }
                }
                // A road mask is the last four characters, or the four before a trailing "_B":
                // "road12_0101_B" gives Mask "0101" and Flag "_B".
                if (TypeName == ROAD)
                {
                    if (FullName.EndsWith(FLAG_BUILDABLE))
                    {
                        Mask = FullName.Substring(FullName.Length - 6, 4);
                        Flag = FLAG_BUILDABLE;
                    }
                    else
                    {
                        Mask = FullName.Substring(FullName.Length - 4, 4);
                    }
                }
                else if (TypeName == TOWER)
                {
                    // Tower and separate-road flags are set when the marker appears anywhere in
                    // the name, not only at its end.
                    if (FullName.Contains("_O"))
                    {
                        Flag = FLAG_BUILD_INDICATION;
                    }
                }
                else if (TypeName == SEPARATE_ROAD)
                {
                    if (FullName.Contains("_R"))
                    {
                        Flag = FLAG_ROTATABLE;
                    }
                }

            }
            public const string ROAD = "road";
            public const string SEPARATE_ROAD = "separateroad";
            public const string TOWER = "tower";
            public const string FLAG_ROTATABLE = "_R";
            public const string FLAG_BUILDABLE = "_B";
            public const string FLAG_BUILD_INDICATION = "_O";

        }

        /// <summary>
        /// Returns at once without map art; otherwise it passes each listed entry to
        /// StaticBatchingUtility.Combine.
        /// </summary>
        private void CombineMapArtWithBatchingUtility(MapArt art)
        {
            if (art == null)
            {
                return;
            }

            foreach (var item in art.BatchingUtilityCombine)
            {
                StaticBatchingUtility.Combine(item);
            }
        }

        /// <summary>
        /// Загрузка префабов, которые могут потребоваться после инита
        /// </summary>
        /// <param name="sessionProgress"></param>
        /// <param name="callback"></param>
        public void StartLoadPreviewEntities(SessionProgress sessionProgress, Action callback)
        {

            // Gathers missing prefabs for the level's start entities, skipping entries without a
            // name, and for its boss; StartLoadPrefabs removes duplicates across entities.
            List<string> prefabNames = new List<string>();

            SpawnSettings spawnSettings = _mapLevel.SpawnSettings;
            if (spawnSettings.StartEntities != null)
            {
                foreach (SpawnEntitySettings e in spawnSettings.StartEntities)
                {
                    if (string.IsNullOrEmpty(e.EntityName)) continue;

                    prefabNames.AddRange(
                        GetNotLoadedEntityPrefabs(SettingsStorage.GetEntitySettings(e.EntityName)));
                }
            }

            // The boss is loaded only when a boss key is set.
            if (!string.IsNullOrEmpty(spawnSettings.BossAura.BossKey))
            {
                prefabNames.AddRange(
                    GetNotLoadedEntityPrefabs(SettingsStorage.GetEntitySettings(spawnSettings.BossAura.BossKey)));
            }

            StartLoadPrefabs(prefabNames, true, callback);
        }

        /// <summary>
        /// Collects missing prefabs for every tower and magic card, each non-null active rune's
        /// entity, and the entities of waves 0 and 1, then loads them as one batch.
        /// </summary>
        public void StartLoadDeckAndStartWaves(ICardCollection cardCollection, Action callback)
        {
            List<string> prefabNames = new List<string>();

            foreach (ICardInstance cardInstance in cardCollection.TowerDeck)
            {
                EntityCardType entityCardType = cardInstance.CardType as EntityCardType;
                prefabNames.AddRange(GetNotLoadedEntityPrefabs(entityCardType.EntitySettings));
                if (cardInstance.Upgrades.ActiveRunes != null)
                {
                    foreach (ActiveRune runeInstance in cardInstance.Upgrades.ActiveRunes)
                    {
                        if (runeInstance == null)
                        {
                            continue;
                        }
                        EntitySettings settings = SettingsStorage.GetEntitySettingsByCardTypeId(runeInstance.CardTypeId);
                        prefabNames.AddRange(GetNotLoadedEntityPrefabs(settings));
                    }
                }
            }

            foreach (ICardInstance cardInstance in cardCollection.MagicDeck)
            {
                EntityCardType entityCardType = cardInstance.CardType as EntityCardType;
                prefabNames.AddRange(GetNotLoadedEntityPrefabs(entityCardType.EntitySettings));
                if (cardInstance.Upgrades.ActiveRunes != null)
                {
                    foreach (ActiveRune runeInstance in cardInstance.Upgrades.ActiveRunes)
                    {
                        if (runeInstance == null)
                        {
                            continue;
                        }
                        EntitySettings settings = SettingsStorage.GetEntitySettingsByCardTypeId(runeInstance.CardTypeId);
                        prefabNames.AddRange(GetNotLoadedEntityPrefabs(settings));
                    }
                }
            }

            SpawnSettings spawnSettings = _mapLevel.SpawnSettings;

            if (spawnSettings.Waves != null)
            {
                // Only the first two waves; StartLoadAllWaves starts at index 2, so the two calls
                // together cover every wave.
                for (int ii = 0; ii < spawnSettings.Waves.Length && ii < 2; ii++)
                {
                    var wave = spawnSettings.Waves[ii];
                    if (wave.settings != null)
                    {
                        foreach (var settings in wave.settings)
                        {
                            if (string.IsNullOrEmpty(settings.EntityName))
                                continue;
                            prefabNames.AddRange(GetNotLoadedEntityPrefabs(SettingsStorage.GetEntitySettings(settings.EntityName)));
                        }
                    }

                }
            }

            StartLoadPrefabs(prefabNames, true, callback);
        }

        /// <summary>
        /// Loads waves from index 2 onward; with two or fewer waves the list stays empty and the
        /// callback runs at once.
        /// </summary>
        public void StartLoadAllWaves(Action callback)
        {
            List<string> prefabNames = new List<string>();

            SpawnSettings spawnSettings = _mapLevel.SpawnSettings;

            if (spawnSettings.Waves != null)
            {
                for (int ii = 2; ii < spawnSettings.Waves.Length; ii++)
                {
                    var wave = spawnSettings.Waves[ii];
                    if (wave.settings != null)
                    {
                        foreach (var settings in wave.settings)
                        {
                            if (string.IsNullOrEmpty(settings.EntityName))
                                continue;
                            prefabNames.AddRange(GetNotLoadedEntityPrefabs(SettingsStorage.GetEntitySettings(settings.EntityName)));
                        }
                    }
                }
            }
            StartLoadPrefabs(prefabNames, true, callback);
        }
        /// <summary>
        /// The same first-two-wave pass as in StartLoadDeckAndStartWaves, without the decks.
        /// </summary>
        public void StartLoadNewWaves(Action callback)
        {
            List<string> prefabNames = new List<string>();

            SpawnSettings spawnSettings = _mapLevel.SpawnSettings;

            if (spawnSettings.Waves != null)
            {
                for (int ii = 0; ii < spawnSettings.Waves.Length && ii < 2; ii++)
                {
                    var wave = spawnSettings.Waves[ii];
                    if (wave.settings != null)
                    {
                        foreach (var settings in wave.settings)
                        {
                            if (string.IsNullOrEmpty(settings.EntityName))
                                continue;
                            prefabNames.AddRange(GetNotLoadedEntityPrefabs(SettingsStorage.GetEntitySettings(settings.EntityName)));
                        }
                    }
                }
            }
            StartLoadPrefabs(prefabNames, true, callback);
        }

        /// <summary>
        /// Loads whatever the entity still lacks, then hands the same settings back; when nothing
        /// is missing, the callback runs synchronously before this method returns.
        /// </summary>
        public void LoadEntityResources(EntitySettings entitySettings, Action<EntitySettings> callback)
        {
            List<string> prefabNames = new List<string>();
            prefabNames.AddRange(GetNotLoadedEntityPrefabs(entitySettings));
            Log.Info(LogChannels.Resources,$"Start load entity {entitySettings.Key}, prefabs: {string.Join(",", prefabNames.ToArray())}");
            if (prefabNames.Count > 0)
            {
                StartLoadPrefabs(prefabNames, true, () => callback(entitySettings));
            } else
            {
                callback(entitySettings);
            }
        }

        /// <summary>
        /// Gathers missing prefabs for every named entity into one batch with a single callback;
        /// StartLoadPrefabs removes duplicates across entities.
        /// </summary>
        public void LoadEntityResources(string[] entityNames, Action callback)
        {
            List<string> prefabNames = new List<string>();
            for (var i = 0; i < entityNames.Length; i++)
            {
                prefabNames.AddRange(GetNotLoadedEntityPrefabs(SettingsStorage.GetEntitySettings(entityNames[i])));
            }
            Log.Info(LogChannels.Resources,$"Start load prefabs: {string.Join(",", prefabNames.ToArray())}");
            if (prefabNames.Count > 0)
            {
                StartLoadPrefabs(prefabNames, true, () => callback());
            } else
            {
                callback();
            }
        }

        /// <summary>
        /// A fresh set is handed to the collector on each call, so nothing is shared between
        /// entities; the result keeps only names the Library does not report as loaded.
        /// </summary>
        private string[] GetNotLoadedEntityPrefabs(EntitySettings entitySettings)
        {
            HashSet<EntitySettings> _loadedEntitySettingsList = new HashSet<EntitySettings>();
            string[] prefabNames = EntityPrefabsCollector.GetPrefabsFromEntitySettings(entitySettings,
                _loadedEntitySettingsList);
            return GetNotLoadedPrefabs(prefabNames);
        }

        /// <summary>
        /// Keeps the input order and drops names the Library reports as loaded; an empty input
        /// gives an empty array.
        /// </summary>
        private string[] GetNotLoadedPrefabs(string[] prefabNames)
        {
            if (prefabNames.Length > 0)
            {
                List<string> names = new List<string>();
                for (int ii = 0; ii < prefabNames.Length; ii++)
                {
                    if (Library.IsEntityPrefabLoaded(prefabNames[ii]))
                    {
                        continue;
                    }
                    names.Add(prefabNames[ii]);
                }
                return names.ToArray();
            }
            return new string[0];
        }

        /// <summary>
        /// Loads each distinct name, adds it to the Library when addToLibrary is set, and calls
        /// back after the last one returns; an empty list calls back at once.
        /// </summary>
        private void StartLoadPrefabs(List<string> prefabNames, bool addToLibrary, Action callback = null)
        {
            if (prefabNames.Count > 0)
            {
                //clear dupes
                prefabNames = prefabNames.Distinct().ToList();
                // сразу конпируем, т.к PrefabAddFunc может закончиться моментально
                foreach (string prefabName in prefabNames.ToArray())
                {
                    // Recorded before the request, so Dispose and UnloadResources see it even
                    // while the load is in flight.
                    this._loadingPrefabNames.Add(prefabName);
                    // The closures share the deduplicated list as the pending set: each completion
                    // removes its name, and the one that empties the list fires the callback, e.g.
                    // three names finishing in any order call back on the third.
                    Core.Loader.Load<GameObject>(prefabName,
                        resource =>
                        {
                            // After Dispose the asset is released and the pending list is left
                            // alone, so the callback never fires.
                            if (_disposed)
                            {
                                Core.Loader.Unload(prefabName);
                                return;
                            }

                            prefabNames.Remove(prefabName);

                            // The name has already left the pending list when a null resource
                            // throws here.
                            if (resource == null)
                            {
                                throw new Exception($"StartLoadPrefabs: Prefab {prefabName} not loaded!!");
                            }

                            if (addToLibrary)
                            {
                                Library.AddPrefab(resource);
                            }

                            if (prefabNames.Count == 0)
                            {
                                callback?.Invoke();
                            }
                        });
                }
            }
            else
            {
                callback?.Invoke();
            }
        }

        /// <summary>
        /// Creates a view from the Library's tile prefab, named "Tile_" plus the ID and placed at
        /// the node center under TileContainer, which StartLoadTileMap must have created.
        /// </summary>
        private TileView InstantiateTileView(Node node, int tileId)
        {
            TileView view = UnityEngine.GameObject.Instantiate(Library.Instance.tileViewPrefab).GetComponent<TileView>();
            view.name = "Tile_" + tileId;
            view.transform.parent = TileContainer.transform;
            view.transform.position = node.CenterPosition;
            view.TileId = tileId;
            view.Node = node;

            return view;
        }

        /// <summary>
        /// Unloads every name recorded in _loadingPrefabNames, whatever state its load is in.
        /// </summary>
        public void UnloadResources()
        {
            foreach (string prefabName in _loadingPrefabNames)
            {
                Core.Loader.Unload(prefabName);
            }
        }

        /// <summary>
        /// Detaches the root from the Library and clears the Library's pool before destroying the
        /// root object; without a root it does nothing.
        /// </summary>
        public void DestroyEntityRoot()
        {
            if (EntityRoot != null)
            {
                if (Library.Instance != null)
                {
                    Library.Instance.EntityRoot = null;
                    Library.Instance.ClearPool();
                }

                DeadFxController.ClearSet();

                UnityEngine.GameObject.Destroy(EntityRoot.gameObject);
                this.EntityRoot = null;
            }
        }
        
        /// <summary>
        /// The disposed flag is set first so loads still in flight release their asset instead of
        /// touching cleared state. Scene objects are then destroyed and tracked prefabs removed
        /// from the Library, and with unload they are also released from the loader.
        /// </summary>
        public void Dispose(bool unload)
        {
            _disposed = true;
            _mapTileDecorates = null;

            // Needs Library.Instance to exist; once detached, a disposed manager no longer edits
            // the waiting set.
            Library.Instance.OnAddPrefab -= HandleOnAddEntityPrefab;

            Static = null;
            SessionCamera = null;
            MapArtPrefab = null;
            Nodes = null;
            if (MapArt != null)
            {
                UnityEngine.GameObject.Destroy(MapArt.gameObject);
                MapArt = null;
            }

            DestroyEntityRoot();
            if (TileContainer != null)
            {
                UnityEngine.GameObject.Destroy(TileContainer);
                TileContainer = null;
            }

            foreach (string prefabName in _loadingPrefabNames)
            {
                Library.RemoveEntityPrefab(prefabName);
            }

            if (unload)
            {
                UnloadResources();
            }
        }
    }
}
