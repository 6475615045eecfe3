/*
 * Acts on each entity once per stay in the owner's area. When an entity is first seen, the ability
 * is removed from it, or cast on it if that removal fails. _inArea remembers which entities have
 * been handled. Entries are dropped when they are pending destruction or have moved far away, so
 * those entities trigger again when they come back. While the owner is not Alive the set is
 * emptied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace PWD
{
    public class HoleComponentSettings : EntityComponentSettings, IWithFilterSettings, IWithAbilitySettings
    {
        public AbilitySettings AbilitySettings { get; set; }
        public EntityFilterSettings FilterSettings { get; set; }

        public override IEntityComponent Create()
        {
            return new HoleComponent(this);
        }
    }

    public class HoleComponent : EntityComponent<HoleComponentSettings>
    {
        /// <summary>
        /// Entities already handled during their current stay.
        /// </summary>
        private HashSet<Entity> _inArea;

        public HoleComponent(HoleComponentSettings settings) : base(settings)
        {
            _inArea = new HashSet<Entity>();
        }

        protected override void OnStart()
        {
            Owner.Modifiers.Add(ModifierTypes.Active, 1f, ModifierGroups.None);
        }

        /// <summary>
        /// With a SpawnManager the area is the owner's current node; without one it is a radius of
        /// 40 around the owner.
        /// </summary>
        private IEnumerable<Entity> GetTargets()
        {
            if(SpawnManager.Instance != null)
            {
                var node = Owner.CurrentNode;
                return EntityManager.Instance.GetEntitiesInNode(Owner, node, Filter);
            }
            else
            {
                return EntityManager.Instance.GetEntitiesInRadius(Owner, 40f, Filter);
            }            
        }

        private void UpdateInArea()
        {
            if(_inArea.Count > 0)
            {
                // Removals are gathered first because a HashSet cannot be changed while it is
                // being enumerated.
                List<Entity> destroyed = null;
                foreach (var item in _inArea)
                {
                    // 6400 is a squared distance, so an entry is kept until its entity is more
                    // than 80 away, twice the 40 search radius.
                    if (item.State == EntityStates.PendingDestroy || EntityManager.GetSqrDistance(item, Owner) > 6400f)
                    {
                        if (destroyed == null)
                        {
                            destroyed = new List<Entity>();
                        }
                        destroyed.Add(item);
                    }
                }

                if (destroyed != null)
                {
                    if (destroyed.Count == _inArea.Count)
                    {
                        _inArea.Clear();
                    }
                    else
                    {
                        for (int i = 0; i < destroyed.Count; i++)
                        {
                            _inArea.Remove(destroyed[i]);
                        }
                    }
                }
            }
        }

        protected override void OnUpdate(float deltaTime)
        {
            if(Owner.State == EntityStates.Alive)
            {
                var targets = GetTargets();
                foreach (var item in targets)
                {
                    if (!_inArea.Contains(item))
                    {
                        // If RemoveAbility returns false, the ability is cast. Either way the
                        // entity is recorded, so it is not handled again during this stay.
                        if (!item.RemoveAbility(AbilityId))
                        {
							Owner.CastAbility(item, AbilityId, Settings.AbilitySettings, "EnterInHole");
                        }
                        _inArea.Add(item);
                    }
                }

                UpdateInArea();
            }
            else if(_inArea.Count > 0)
            {
                _inArea.Clear();
            }
        }

        protected override void OnDestroy()
        {
            if(_inArea.Count > 0)
            {
                _inArea.Clear();
            }
        }
    }
}
