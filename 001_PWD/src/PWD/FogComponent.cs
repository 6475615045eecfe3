/*
 * Fog cloud attached to an entity. FogComponentSettings creates the FogComponent. On start the
 * component makes sure a global fog manager is current, spawning one from DefaultManagerEntityName
 * when none exists, then attaches to it. It then lays a centre part and two circles of parts
 * around the owner. Each update, optionally throttled by Cooldown, it despawns the owner once no
 * part is active and casts its ability on every filtered entity within Range that stands inside an
 * active part. PartOfFog keeps an offset from the owner's transform, so the parts move with the
 * owner.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PWD
{
    public class FogComponentSettings : EntityComponentSettings, IWithFilterSettings, IWithAbilitySettings
    {
        public string DefaultManagerEntityName;

		public EntityFilterSettings FilterSettings { get; set; }

		public override IEntityComponent Create() {
			return new FogComponent(this);
		}

        public ModifierGetter Cooldown { get; set; }

        public int PartsCount { get; set; }

        public AbilitySettings AbilitySettings { get; set; }

        /// <summary>
        /// Returns a one-element array with the manager's entity settings when a name is set, and
        /// null otherwise.
        /// </summary>
        public override EntitySettings[] GetEntitySettings()
        {
            if (!string.IsNullOrEmpty(DefaultManagerEntityName))
                return new[] { SettingsStorage.GetEntitySettings(DefaultManagerEntityName) };

            return null;
        }
    }

    public class PartOfFog
    {
        private FogComponent _owner;

        public PartOfFog(FogComponent owner)
        {
            _owner = owner;
        }

        public Vector3 Position { 
            // The world position is the stored offset plus the owner view's current transform
            // position, so it is recomputed on every read.
            get { return LocalPosition + _owner.Owner.View.MainTransform.position;
            } 
        }

        public Vector3 LocalPosition { get; set; }

        public float Range { get; set; }

        public bool Active { get; set; }
    }

    public class FogComponent : EntityComponent<FogComponentSettings>
    {
        public FogComponent(FogComponentSettings settings) : base(settings)
        {
        }

        public GlobalFogComponent Manager { get; set; }

        private float _nextUpdateTime;

        private PartOfFog[] _parts;

        protected override void OnStart()
        {
            // Starting far in the past lets the first throttled update pass the cooldown check at
            // once.
            if (Settings.Cooldown != null)
                _nextUpdateTime = -1000;

            if (Manager == null)
            {
                if (GlobalFogComponent.CurrentGlobalFog == null)
                {
                    // When a SpawnManager exists it spawns the manager. Otherwise the manager is
                    // built directly with the owner's rarity and foil level, started at the origin
                    // and registered with EntityManager. The lines after this block read
                    // CurrentGlobalFog, so either path must leave it set.
                    if (SpawnManager.Instance != null)
                        SpawnManager.Instance.SpawnEntity(SettingsStorage.GetEntitySettings(Settings.DefaultManagerEntityName), null, null, Vector3.zero);
                    else
                    {
                        var mng = EntityBuilder.Build(SettingsStorage.GetEntitySettings(Settings.DefaultManagerEntityName), Owner.Modifiers.Rarity, Owner.Modifiers.FoilLevel, Owner, null);
                        mng.Start(Vector3.zero);
                        EntityManager.Instance.AddEntity(mng);
                    }
                }

                Manager = GlobalFogComponent.CurrentGlobalFog;
                GlobalFogComponent.CurrentGlobalFog.AttachFogCloud(this);
            }

            // Parts are generated even when Manager was assigned before Start.
            this.GenerateParts();
        }

        private void GenerateParts()
        {
            // Example: a Range of 90 gives radius 30, so the centre part covers 60 and every other
            // part covers 30.
            var radius = Owner.Modifiers.Range / 3.0f;
            // Layout: indices 0 to PartsCount-1 form the first circle, PartsCount to
            // 3*PartsCount-1 the second circle, and the last index is the centre part.
            _parts = new PartOfFog[Settings.PartsCount * 3 + 1];

            _parts[Settings.PartsCount * 3] = new PartOfFog(this) { Active = true, LocalPosition = Vector3.zero, Range = radius * 2 };

            var partAngle = (float)(2 * System.Math.PI) / Settings.PartsCount;
            for (int i = 0; i < Settings.PartsCount; i++)
            {
                // Random.Range with int arguments returns an integer from -20 to 19. That jitter
                // is added to a point at distance 2*radius, and the sum is truncated toward zero.
                int x = (int)(Random.Range(-20, 20) + radius * 2 * Mathf.Cos(i * partAngle));
                int z = (int)(Random.Range(-20, 20) + radius * 2 * Mathf.Sin(i * partAngle));

                _parts[i] = new PartOfFog(this) { LocalPosition = new Vector3(x, 1, z), Range = radius, Active = true };
            }

            // The second circle halves the angle step and continues the index from PartsCount. Its
            // 2*PartsCount parts therefore go once around, starting at 180 degrees. Example: with
            // PartsCount 4 the step is 45 degrees and i runs from 4 to 11, giving 180 to 495
            // degrees.
            partAngle = (float)(2 * System.Math.PI) / (Settings.PartsCount * 2);
            for (int i = Settings.PartsCount; i < Settings.PartsCount * 3; i++)
            {
                int x = (int)(Random.Range(-20, 20) + radius * 2 * Mathf.Cos(i * partAngle));
                int z = (int)(Random.Range(-20, 20) + radius * 2 * Mathf.Sin(i * partAngle));

                _parts[i] = new PartOfFog(this) { LocalPosition = new Vector3(x, 0, z), Range = radius, Active = true };
            }
        }

	    /// <summary>
	    /// A lazy query that rechecks Active each time it is enumerated.
	    /// </summary>
	    public IEnumerable<PartOfFog> GetActiveParts()
	    {
			return _parts.Where(fog => fog.Active);
	    }
        
        protected override void OnUpdate(float deltaTime)
        {
            // Fog acts only while its owner is Alive.
            if (Owner.State != EntityStates.Alive)
                return;

            if (Settings.Cooldown != null)
            {
                // When the cooldown has passed, the next allowed time becomes the current timer
                // plus the Cooldown value evaluated against the owner's modifiers.
                if (_nextUpdateTime > Timer)
                    return;

                _nextUpdateTime = Timer + Settings.Cooldown.GetValue(Owner.Modifiers);
            }
            // The rest of this update still runs, but with no active parts InPart returns false,
            // so nothing is cast.
            if (!GetActiveParts().Any())
                Owner.State = EntityStates.Despawn;

            // Candidates are narrowed by the owner's range and the filter, then copied to a list
            // before any cast.
            var list = EntityManager.Instance.GetEntitiesInRadius(Owner, Owner.Modifiers.Range, Filter).ToList();
            foreach (var entity in list)
            {
                if (InPart(entity))
                    Owner.CastAbility(entity, AbilityId, Settings.AbilitySettings, "FogApplay");
            }
        }

        /// <summary>
        /// Compares squared distances to avoid a square root. Example: a part range of 30 accepts a
        /// squared distance below 900. An entity exactly on the edge is outside.
        /// </summary>
        private bool InPart(Entity entity)
        {
            bool result = false;
            foreach (var part in _parts.Where(fog => fog.Active))
            {
                if (EntityManager.GetSqrDistance(part.Position, entity.View.MainTransform.position) < part.Range * part.Range)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }
    }
}
