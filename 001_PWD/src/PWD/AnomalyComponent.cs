/*
 * Holds one target at a time. When free, it takes the first filtered entity in the owner's node,
 * or within radius 30 if the owner has no node. It then casts the configured ability on that
 * target and adds an Active modifier to the owner. Everything is released once the target goes
 * PendingDestroy, leaves the owner's node or stops passing the filter. An optional second ability
 * and filter run alongside the main pair, with their own ability id made in the constructor.
 */
using System.Collections.Generic;
using System.Linq;

namespace PWD {
    public class AnomalyComponentSettings : EntityComponentSettings, IWithFilterSettings, IWithAbilitySettings {
        public EntityFilterSettings FilterSettings { get; set; }
        public AbilitySettings AbilitySettings { get; set; }

        /// <summary>
        /// Optional pair: with AltAbilitySettings null, no second ability is ever cast or removed.
        /// With AltFilterSettings null, the alt ability goes on every target the main one reaches.
        /// </summary>
        public EntityFilterSettings AltFilterSettings { get; set; }
        public AbilitySettings AltAbilitySettings { get; set; }
        public override IEntityComponent Create() {
            return new AnomalyComponent(this);
        }
    }
    public class AnomalyComponent : EntityComponent<AnomalyComponentSettings> {
        private Entity _currentTarget;
        /// <summary>
        /// One shared instance is added on each acquire and removed on each release, so the owner
        /// is marked Active while a target is held.
        /// </summary>
        private Modifier _activeModifier;

        private EntityFilter _altFilter;
        /// <summary>
        /// Stays -1 when AltAbilitySettings is null; every use is guarded by that same null check.
        /// </summary>
        private long _altAbilityId = -1;

        public AnomalyComponent(AnomalyComponentSettings settings) : base(settings) {
            _activeModifier = new Modifier(ModifierTypes.Active, 1, ModifierGroups.None);
            if (settings.AltFilterSettings != null) {
                _altFilter = settings.AltFilterSettings.GetFilter();
            }
            if (settings.AltAbilitySettings != null) {
                _altAbilityId = Entity.GenerateAbilityId(settings.AltAbilitySettings);
            }
        }

        protected override void OnUpdate(float deltaTime) {
            // A non-alive owner leaves the held target and its abilities untouched until
            // OnDestroy.
            if (Owner.State != EntityStates.Alive) {
                return;
            }
            if (_currentTarget == null) {
                if (Owner.CurrentNode != null) {
                    _currentTarget = EntityManager.Instance.GetEntitiesInNode(Owner, Owner.CurrentNode, Filter).FirstOrDefault();
                } else {
                    _currentTarget = EntityManager.Instance.GetEntitiesInRadius(Owner, 30, Filter).FirstOrDefault();
                }

                if (_currentTarget != null) {
                    if (Owner.CurrentNode != null) {
                        // The node is tagged with the owner's key only when the owner stands on a
                        // node.
                        Owner.CurrentNode.AnomalyAura = Owner.Key;
                    }
                    Owner.CastAbility(_currentTarget, AbilityId, Settings.AbilitySettings, "AnomalyApply");
                    Owner.Modifiers.Add(_activeModifier);
                    if (Settings.AltAbilitySettings != null) {
                        if (_altFilter == null || _altFilter.IsTargetForEntity(_currentTarget, Owner)) {
                            Owner.CastAbility(_currentTarget, _altAbilityId, Settings.AltAbilitySettings, "AnomalyApply_Alt");
                        }
                    }
                }
            } else {
                // The node test compares references. A target found by radius while the owner has
                // no node is kept only while its own CurrentNode is null too.
                if (_currentTarget.State == EntityStates.PendingDestroy
                    || _currentTarget.CurrentNode != Owner.CurrentNode
                    || (Filter != null && !Filter.IsTargetForEntity(_currentTarget, Owner))) {
                    _currentTarget.RemoveAbility(AbilityId);
                    if (Settings.AltAbilitySettings != null) {
                        _currentTarget.RemoveAbility(_altAbilityId);
                    }
                    _currentTarget = null;

                    Owner.Modifiers.Remove(_activeModifier);
                }
            }
        }

        protected override void OnDestroy() {
            if (_currentTarget != null) {
                // Strips both abilities from a target still held, so they don't outlive this
                // component.
                _currentTarget.RemoveAbility(AbilityId);
                if (Settings.AltAbilitySettings != null) {
                    _currentTarget.RemoveAbility(_altAbilityId);
                }
            }
            _currentTarget = null;
        }

    }
}
