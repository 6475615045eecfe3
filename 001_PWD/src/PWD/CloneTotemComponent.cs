/*
 * Makes totems copy themselves. Each live totem waits a cooldown, then asks SpawnManager for an
 * entity with its owner's settings, placed within a radius on a node that passes the filter. All
 * totems share one static list. A larger list shortens every cooldown from MaxCooldown toward
 * MinCooldown, and after each successful clone every listed totem reschedules.
 */
using System.Collections.Generic;
using UnityEngine;
using BELVANEX;

namespace PWD {
    public class CloneTotemComponentSettings : EntityComponentSettings {
        public int TotemHalfCount;
        public ModifierGetter MaxCooldown;
        public ModifierGetter MinCooldown;
        public ModifierGetter Radius;
        public NodeFilterSettings NodeFilterSettings;
        public PlayTypes PlayTypeOnSpawn;

        public override IEntityComponent Create() {
            return new CloneTotemComponent(this);
        }
    }
    public class CloneTotemComponent : EntityComponent<CloneTotemComponentSettings> {
        /// <summary>
        /// Static and shared by all instances. Entries join in OnStart and leave on death, despawn,
        /// a null owner or destroy. List.Remove on an absent entry does nothing, so repeated
        /// removals are harmless.
        /// </summary>
        private static List<CloneTotemComponent> _currentTotems = new List<CloneTotemComponent>();

        private NodeFilter _nodeFilter;
        /// <summary>
        /// Negative means not scheduled yet; the first Alive update only schedules.
        /// </summary>
        private float _nextCloneTime = -1;
        public CloneTotemComponent(CloneTotemComponentSettings settings) : base(settings) {
            if (settings.NodeFilterSettings != null) {
                _nodeFilter = new NodeFilter(settings.NodeFilterSettings);
            }
        }
        protected override void OnStart() {
            _currentTotems.Add(this);
        }

        private void UpdateCloneTime() {
            var minCooldown = Settings.MinCooldown.GetValue(Owner.Modifiers);
            var maxCooldown = Settings.MaxCooldown.GetValue(Owner.Modifiers);
            // Example: Min 10, Max 30 and TotemHalfCount 2 give 10 + 20*3/(1+2) = 30 with one
            // totem, and 10 + 20*3/(4+2) = 20 with four. The floor of 1 keeps the denominator
            // positive even with an empty list.
            var tHalf = Mathf.Max(1, Settings.TotemHalfCount);
            _nextCloneTime = Timer + minCooldown + (maxCooldown - minCooldown) * (tHalf + 1) / (_currentTotems.Count + tHalf);
        }

        protected override void OnUpdate(float deltaTime) {
            if (Owner.State == EntityStates.Alive) {
                if (_nextCloneTime < 0) {
                    UpdateCloneTime();
                    return;
                } else if (_nextCloneTime < Timer) {
                    var radius = Settings.Radius.GetValue(Owner.Modifiers);
                    if (SpawnManager.Instance != null) {
                        var clone = SpawnManager.Instance.TrySpawnEntityInRadius(Owner.Settings, Owner, _nodeFilter, radius);
                        if (clone != null) {
                            // Moves this totem to the end of the list; then every listed totem
                            // recomputes its time against the current count.
                            _currentTotems.Remove(this);
                            _currentTotems.Add(this);
                            for (int i = 0; i < _currentTotems.Count; i++) {
                                _currentTotems[i].UpdateCloneTime();
                            }
                            Owner.View.Play(Settings.PlayTypeOnSpawn, false);
                        } else {
                            // A failed spawn retries after only MinCooldown.
                            _nextCloneTime = Timer + Settings.MinCooldown.GetValue(Owner.Modifiers);
                        }
                    }
                }
            }
        }

        public override void OnStateChanged(EntityStates prevState) {
            if (Owner != null) {
                if (Owner.State == EntityStates.Dead || Owner.State == EntityStates.Despawn) {
                    _currentTotems.Remove(this);
                }
            } else {
                _currentTotems.Remove(this);
            }
        }

        protected override void OnDestroy() {
            _currentTotems.Remove(this);
        }
    }
}
