/*
 * Makes the map dark except around light entities, and applies a night ability to entities outside
 * every light. On its first update it spawns light entities on light tiles, or on prime mines or
 * finish nodes when there are none. Then, on each Alive update (optionally throttled by Cooldown),
 * it finds lights in range and casts the tower ability on tower lights. It casts or removes the
 * night ability on filtered targets depending on whether any light covers them. It redraws the
 * night texture only when light positions or ranges change, and marks each build node as in night
 * or not. NightComponentScript, attached to the owner's view, swaps map mesh shaders for night
 * shaders, feeds them a distance-field texture of light circles, and on Disable restores the
 * original shaders and clears night on the nodes. When the owner leaves Alive, the view is
 * disabled once, tracked by the enabled field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PWD
{
    public class NightComponentSettings : EntityComponentSettings, IWithFilterSettings, IWithAbilitySettings
    {
        /// <summary>
        /// Selects which entities count as lights; without it the light filter is null.
        /// </summary>
        public EntityFilterSettings LightFilterSettings;
        /// <summary>
        /// Entity spawned on each light node; also returned by GetEntitySettings.
        /// </summary>
        public EntitySettings LightEntitySettings;
        /// <summary>
        /// Seconds between night updates; when null the update runs every frame.
        /// </summary>
        public ModifierGetter Cooldown;
        public EntityFilterSettings FilterSettings { get; set; }

        // методы
        public override IEntityComponent Create()
        {
            return new NightComponent(this);
        }

        // поля IWithAbilitySettings
        public AbilitySettings AbilitySettings { get; set; }
        /// <summary>
        /// Ability cast on lights that are flagged as towers.
        /// </summary>
        public AbilitySettings AbilityForTowersSettings { get; set; }

        /// <summary>
        /// Returns null rather than an empty array when no light entity is configured.
        /// </summary>
        public override EntitySettings[] GetEntitySettings()
        {
            if (LightEntitySettings != null)
            {
                return new EntitySettings[] { LightEntitySettings };
            }

            return null;
        }
    }

    public class NightComponent : EntityComponent<NightComponentSettings>
    {
        // конструктор
        public NightComponent(NightComponentSettings settings)
            : base(settings)
        {
            _lightFilter = settings.LightFilterSettings != null ? settings.LightFilterSettings.GetFilter() : null;
            _abilitySettings = settings.AbilityForTowersSettings;
            // One id is generated per component, so every tower cast from this component uses the
            // same ability id.
            _abilityID = Entity.GenerateAbilityId(_abilitySettings);
        }

        protected override void OnStart()
        {
            if (Settings.Cooldown != null)
            {
                // Puts the next allowed tick far in the past, so the first Alive update with Timer
                // above -1000 runs at once.
                _nextUpdateTime = -1000;
            }

            // Reuses a NightComponentScript already on the view, or adds one.
            _view = Owner.View.GetComponent<NightComponentScript>();
            if (_view == null)
            {
                _view = Owner.View.gameObject.AddComponent<NightComponentScript>();
            }
        }

        /// <summary>
        /// True while the night view is active; it keeps Disable to a single call when the owner
        /// leaves Alive and stops OnDestroy from calling it again.
        /// </summary>
        private bool enabled = true;
        protected override void OnUpdate(float deltaTime)
        {
            // Lights are spawned on the first update in any state, not in OnStart, and only once.
            if (!_spawnedLights)
            {
                SpawnLightComponents();
            }
            if (Owner.State != EntityStates.Alive)
            {
                if (enabled)
                {
                    enabled = false;
                    _view.Disable();
                    // Emptying the cache means the next Alive update sees every light as new and
                    // redraws.
                    _cachedLights.Clear();
                }

                return;
            }

            enabled = true;

            if (Settings.Cooldown != null)
            {
                if (_nextUpdateTime > Timer)
                {
                    return;
                }
                // Example: Timer 10 and cooldown 0.5 set the next tick to 10.5, and updates before
                // that return here.
                _nextUpdateTime = Timer + Settings.Cooldown.GetValue(Owner.Modifiers);
            }

            // Copied to a list so placeholders can be removed while iterating.
            var lights = EntityManager.Instance.GetEntitiesInRadius(Owner, Owner.Modifiers.Range, _lightFilter).ToList();
            Entity placeholder = null;
            for (var i = 0; i < lights.Count; i++)
            {
                // Tower lights get the tower ability on every tick.
                if (lights[i].Modifiers.Flags.Is(EntityFlags.Tower))
                {
                    Owner.CastAbility(lights[i], _abilityID, _abilitySettings, "NightOnTowerApplay");
                }
                if (lights[i].Modifiers.Flags.Is(EntityFlags.Placeholder))
                {
                    // Only the last placeholder is kept; it is taken out of the list used for
                    // night tests and redraw, and i-- revisits the element shifted into slot i.
                    placeholder = lights[i];
                    lights.RemoveAt(i);
                    i--;
                }
            }
            var targets = EntityManager.Instance.GetEntitiesInRadius(Owner, Owner.Modifiers.Range, Filter);
            foreach (var entity in targets)
            {
                var inLight = false;
                for (var i = 0; i < lights.Count; i++)
                {
                    // The first light covering the entity removes the night ability and ends the
                    // search.
                    if (EntityManager.InRange(lights[i], entity, -1f))
                    {
                        // Night uses the component's own AbilityId, separate from the tower
                        // ability id.
                        entity.RemoveAbility(AbilityId);
                        inLight = true;
                        break;
                    }
                }

                if (!inLight)
                {
                    // Cast again on each tick for every target outside all lights.
                    Owner.CastAbility(entity, AbilityId, Settings.AbilitySettings, "NightApplay");
                }
            }
            // Redraw uses the lights without the placeholder, so it lights tile marking but not
            // the texture.
            RedrawIfNeeded(lights);
            if (placeholder != null)
            {
                lights.Add(placeholder);
            }
            MarkTileViewsIfNeeded(lights);
        }

        /// <summary>
        /// True if any light's range covers the point; linear in the number of lights.
        /// </summary>
        private bool InLight(Vector3 position, List<Entity> lights)
        {
            var inLocalLight = false;

            for (var i = 0; i < lights.Count; i++)
            {
                if (EntityManager.InRange(lights[i], position, -1f))
                {
                    inLocalLight = true;
                    break;
                }
            }

            return inLocalLight;
        }

        protected override void OnDestroy()
        {
            if (enabled)
            {
                _view.Disable();
            }

            base.OnDestroy();
        }

        /// <summary>
        /// A node's view is updated only when its InNight flag actually flips.
        /// </summary>
        private void MarkTileViewsIfNeeded(List<Entity> lights)
        {
            foreach (var node in SpawnManager.Instance.GetBuildNodes())
            {
                var inLight = InLight(node.CenterPosition, lights);

                if (inLight)
                {
                    if (node.InNight)
                    {
                        node.InNight = false;
                        node.UpdateView();
                    }
                }
                else
                {
                    if (!node.InNight)
                    {
                        node.InNight = true;
                        node.UpdateView();
                    }
                }
            }
        }

        /// <summary>
        /// Keeps a cache of light id to (x, y, z, range) and redraws only when something differs.
        /// New lights are added, changed ones are replaced, and ids missing from this tick are
        /// dropped. Example: cache {1,2} and lights {1} unchanged leaves counts 1 and 2, so id 2 is
        /// removed and a redraw happens.
        /// </summary>
        private void RedrawIfNeeded(List<Entity> lights)
        {
            bool redrawNeeded = false;
            for (int i = 0; i < lights.Count; i++)
            {
                var light = lights[i];
                Vector4 lightParam;
                if (_cachedLights.TryGetValue(light.Id, out lightParam))
                {
                    if (!EqualPair(light, lightParam))
                    {
                        redrawNeeded = true;
                        _cachedLights.Remove(light.Id);
                        var position = light.View.MainTransform.position;
                        lightParam = new Vector4(position.x, position.y, position.z, light.Modifiers.Range);
                        _cachedLights.Add(light.Id, lightParam);
                    }
                }
                else
                {
                    var position = light.View.MainTransform.position;
                    lightParam = new Vector4(position.x, position.y, position.z, light.Modifiers.Range);
                    _cachedLights.Add(light.Id, lightParam);
                    redrawNeeded = true;
                }
            }

            // After the first loop every current light is cached, so with distinct ids equal
            // counts mean there are no stale entries.
            if (lights.Count != _cachedLights.Count)
            {
                var lightsSet = new HashSet<long>(lights.Select(l => l.Id));
                foreach (var key in _cachedLights.Keys.ToArray())
                {
                    if (!lightsSet.Contains(key))
                    {
                        _cachedLights.Remove(key);
                        redrawNeeded = true;
                    }
                }
            }

            if (redrawNeeded)
            {
                _view.DrawCircles(_cachedLights.Values);
            }
        }

        private bool EqualPair(Entity entity, Vector4 entityParam)
        {
            // Positions match within 0.01 units, since the squared distance must be below 0.0001.
            var posEquals = (entity.View.MainTransform.position - (Vector3)entityParam).sqrMagnitude < 0.0001;
            var rangeEquals = Mathf.Abs(entity.Modifiers.Range - entityParam.w) <= Mathf.Epsilon;
            return posEquals && rangeEquals;
        }

        /// <summary>
        /// Marks lights as spawned even when no nodes are found, so spawning is never retried.
        /// </summary>
        private void SpawnLightComponents()
        {
            var nodes = new List<Node>();
            foreach (var node in Core.SessionManager.Nodes)
            {
                if ((node.TileType & TileTypes.Light) == TileTypes.Light)
                    nodes.Add(node);
            }

            //if no find light-nodes, search for dynamic nodes
            if (nodes.Count == 0)
            {
                if (SpawnManager.Instance.WithPrimeMine)
                {
                    foreach (var primeMine in EntityManager.Instance.GetEntitiesWithKey("prime_mine"))
                        nodes.Add(primeMine.CurrentNode);
                }
                else
                {
                    var finishNodes = SpawnManager.Instance.GetFinishNodes();
                    foreach (var finishNode in finishNodes)
                        nodes.Add(finishNode);
                }
            }

            for (int i = 0; i < nodes.Count; i++)
            {
                // One light entity per chosen node, with the owner passed along.
                SpawnManager.Instance.SpawnEntity(Settings.LightEntitySettings, null, Owner, nodes[i]);
            }

            _spawnedLights = true;
        }


        // поля
        private float _nextUpdateTime;
        private NightComponentScript _view;
        private EntityFilter _lightFilter;
        private AbilitySettings _abilitySettings;
        private long _abilityID;
        private Dictionary<long, Vector4> _cachedLights = new Dictionary<long, Vector4>();
        private bool _spawnedLights;
    }

    public class NightComponentScript : MonoBehaviour
    {
        /// <summary>
        /// Both colours are written to every converted material in UpdateMaterials.
        /// </summary>
        public Color nightColor = new Color(0, 0, 0, 0);
        public Color lightColor = new Color(0, 0, 0, 1);
        public NightComponentScript() { }

        // методы
        private void Start()
        {
            _nightShader = Library.Instance.nightShader;
            _nightShaderAlpha = Library.Instance.nightShaderAlpha;
            _nightShaderLightmap = Library.Instance.nightShaderLightmap;
            _nightShaderLightmapBlend = Library.Instance.nightShaderLightmapBlend;

            // Maps world units to texels: 64/3000 ≈ 0.0213 per unit, and 31.5 centres the world
            // origin, so x=0 maps to texel 31.5, x=1500 to 63.5, and a 300-unit radius to 6.4
            // texels.
            _coef = (float)TEXTURE_SIZE / MAP_SIZE;
            _posCoef = (TEXTURE_SIZE - 1) / 2.0f;
            _rootGameObject = Core.SessionManager.MapArtInstance.gameObject;

            if (_rootGameObject != null)
            {
                // A single-channel texture with no mipmaps; clamping stops sampling past the map
                // edge from wrapping around.
                _nightTexture = new Texture2D(TEXTURE_SIZE, TEXTURE_SIZE, TextureFormat.Alpha8, false);
                _nightTexture.wrapMode = TextureWrapMode.Clamp;

                UpdateMaterials();

                // Every build node starts in night until the component's first tile marking.
                foreach (Node node in SpawnManager.Instance.GetBuildNodes())
                {
                    node.InNight = true;
                    node.UpdateView();
                }
            }
        }

        /// <summary>
        /// Uses only x, z and w (range) of each light; y is ignored. The converted circles are
        /// passed with the texture to _sdf.DFCalculate, which writes into _nightTexture.
        /// </summary>
        public void DrawCircles(IEnumerable<Vector4> targets)
        {
            var circles = new List<SDF.Circle>();
            foreach (var target in targets)
            {
                circles.Add(new SDF.Circle
                {
                    X = target.x * _coef + _posCoef,
                    Y = target.z * _coef + _posCoef,
                    Radius = target.w * _coef
                });
            }

            _sdf.DFCalculate(_nightTexture, circles.ToArray(), TEXTURE_SIZE, TEXTURE_SIZE);
        }

        /// <summary>
        /// Original shaders are recorded only when the map is empty, keyed by renderer instance id
        /// and material index, so Disable can restore them. Renderer.materials returns per-renderer
        /// instances, so shared assets are left untouched.
        /// </summary>
        private void UpdateMaterials()
        {
            var renders = _rootGameObject.GetComponentsInChildren<MeshRenderer>();
            var generateShaders = _shaders.Count == 0;
            foreach (var render in renders)
            {
                var index = 0;
                foreach (var mat in render.materials)
                {
                    var key = render.GetInstanceID() + "_" + index++;
                    if (generateShaders && !_shaders.ContainsKey(key))
                    {
                        _shaders.Add(key, mat.shader);
                    }

                    var newShader = GetShader(mat.shader.name);
                    // A null shader (additive materials) leaves the material unchanged.
                    if (newShader == null)
                        continue;

                    mat.shader = newShader;
                    mat.SetColor("_NightColor", nightColor);
                    mat.SetColor("_LightColor", lightColor);
                    mat.SetTexture("_Nightmap", _nightTexture);
                    mat.SetFloat("_Size", MAP_SIZE);
                }
            }
        }
        /// <summary>
        /// Order matters: alpha-like names win first, additive is skipped, and blend names are
        /// checked before plain "lightmap" because "lightmapped_blend" also contains it. For
        /// example, "lightmapped_blend" gives the blend shader and "lightmap" alone gives the
        /// lightmap shader.
        /// </summary>
        private Shader GetShader(string matName)
        {
            if (matName.ToLower().Contains("lightmap + wind") || matName.ToLower().Contains("flora") ||
                matName.ToLower().Contains("alpha") || matName.ToLower().Contains("texture") || matName.ToLower().Contains("transparent"))
                return _nightShaderAlpha;

            if (matName.ToLower().Contains("additive"))
                return null;

            if (matName.ToLower().Contains("lightmapped_blend") || matName.ToLower().Contains("lightmapblend"))
                return _nightShaderLightmapBlend;

            if (matName.ToLower().Contains("lightmap"))
                return _nightShaderLightmap;

            return _nightShader;
        }

        /// <summary>
        /// Clears night on all build nodes, puts back each recorded shader by the same key, and
        /// empties the record so a later UpdateMaterials captures originals again.
        /// </summary>
        public void Disable()
        {
            if (SpawnManager.Instance != null)
            {
                foreach (var node in SpawnManager.Instance.GetBuildNodes())
                {
                    node.InNight = false;
                    node.UpdateView();
                }
            }

            var renders = _rootGameObject.GetComponentsInChildren<MeshRenderer>();
            foreach (var render in renders)
            {
                var mats = render.materials;
                for (var i = 0; i < mats.Length; i++)
                {
                    Shader shader = null;
                    if (_shaders.TryGetValue(render.GetInstanceID() + "_" + i, out shader))
                    {
                        mats[i].shader = shader;
                    }
                }
            }

            _shaders.Clear();
        }

        // поля
        private Texture2D _nightTexture;
        private Shader _nightShader;
        private Shader _nightShaderAlpha;
        private Shader _nightShaderLightmap;
        private Shader _nightShaderLightmapBlend;
        private GameObject _rootGameObject;
        private float _coef = 1;
        private float _posCoef = 1;
        private Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

        private SDF _sdf = new SDF(1, 4);

        /// <summary>
        /// World span mapped onto the texture; also sent to materials as _Size.
        /// </summary>
        private const int MAP_SIZE = 3000;
        private const int TEXTURE_SIZE = 64;
    }
}
