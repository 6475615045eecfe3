/*
 * EntityFilterSettings holds the rules for choosing targets and creates and caches one
 * EntityFilter for itself. The filter's constructor turns every setting that is set into a check
 * delegate and stores it in a list, so only those checks run. IsTargetForEntity first applies
 * fixed gates for state, self-targeting and AntiFog, then runs the list, and rejects the target at
 * the first check that fails. The list is built only once, so a setting switched on after
 * GetFilter adds no check; the checks still read the current array and flag values.
 */
namespace PWD {
using System.Linq;
using System.Collections.Generic;

    public class EntityFilterSettings
    {                                        
        /// <summary>
        /// Entity flags that must be contains in the target entity.
        /// </summary>
        public EntityFlags ContainsFlags;

        /// <summary>
        /// Entity flags of which at least one must be contained in the target entity.
        /// </summary>
        public EntityFlags AnyFlags;

        /// <summary>
        /// Entity flags that must not be contained in the target entity.
        /// </summary>
        public EntityFlags NotContainsFlags;

        /// <summary>
        /// If true, then target can be the entity.
        /// </summary>
        public bool WithSelf;

        /// <summary>
        /// When set, a target passes if it has no Repair component or its Repair is not new.
        /// </summary>
        public bool NotNew;
        
        /// <summary>
        /// User defined entity states.
        /// </summary>
        public EntityStates[] States;

        /// <summary>
        /// When set, the target must have a Health component.
        /// </summary>
        public bool WithHealth;

        public bool WithPathComponent;

        /// <summary>
        /// When set, the target needs Health that is not full.
        /// </summary>
        public bool NotFullHealth;         

        public bool WithMover;                        

        /// <summary>
        /// Any listed modifier type with a value above zero rejects the target. An owner with
        /// TrueVision skips the Stealth, InFog and InNight entries.
        /// </summary>
        public ModifierTypes[] Ignore;

        /// <summary>
        /// Check "any" modifiers or check all otherwise.
        /// </summary>
        public bool RequireAny;

        /// <summary>
        /// Modifier types that must be above zero; RequireAny decides whether one is enough or all
        /// are needed.
        /// </summary>
        public ModifierTypes[] Require;
        
        public bool CanResurrect;
               
        /// <summary>
        /// When set, the target's settings must define TornadoSettings.
        /// </summary>
        public bool TornadoDependent;  

        /// <summary>
        /// When set, the target's settings must define WindSettings.
        /// </summary>
        public bool WindDependent;                        

        /// <summary>
        /// When set, the target must have a positive MaxPlayerDamage that is greater than its
        /// current PlayerDamage.
        /// </summary>
        public bool CanCarryPrime;

        /// <summary>
        /// Compared with the target's Key, ignoring case; one match is enough.
        /// </summary>
        public string[] EntityTypeIds;

        EntityFilter _filter;
                
        /// <summary>
        /// Creates the filter on first call and returns the same instance afterwards, so settings
        /// changed later do not rebuild its check list.
        /// </summary>
        public EntityFilter GetFilter()
        {
            if (_filter == null)
                _filter = new EntityFilter(this);

            return _filter;
        }

        public EntityFilterSettings Clone()
        {
            // MemberwiseClone copies array references, so the clone shares States, Ignore, Require
            // and EntityTypeIds with the original. Clearing _filter makes the clone build its own
            // filter from its own flags.
            var clone = MemberwiseClone() as EntityFilterSettings;
            clone._filter = null;
            return clone;
        }                
    }

    /// <summary>
    /// Used for track the entities and check it for type of target    
    /// </summary>
    public class EntityFilter
    {        
        public delegate bool CheckFilterDelegate(Entity target, Entity owner);
        
        // List of checks, filled in the ctor when specific settings of the filter are not empty
        List<CheckFilterDelegate> _checkList;
        
        public EntityFilter(EntityFilterSettings settings)
        {            
            Settings = settings;
            
            _checkList = new List<CheckFilterDelegate>();
            if (settings.ContainsFlags != EntityFlags.None)
                _checkList.Add(CheckContainsFlags);

            if (settings.AnyFlags != EntityFlags.None)                            
                _checkList.Add(CheckContainsAnyFlags);
            
            if (settings.NotContainsFlags != EntityFlags.None)
                _checkList.Add(CheckNotContainsFlags);

            if (settings.States != null && settings.States.Length > 0)
            {
                // One state is compared directly, which skips the loop; several states pass on any
                // match.
                if (settings.States.Length == 1)
                    _checkList.Add(CheckState);
                else
                    _checkList.Add(CheckStates);
            }

            if (settings.EntityTypeIds != null && settings.EntityTypeIds.Length > 0)            
                _checkList.Add(CheckTypeIds);                                  

            if (settings.WithMover)
                _checkList.Add(CheckMover);

            if (settings.WithHealth)
                _checkList.Add(CheckHealth);

            if (settings.WithPathComponent)
                _checkList.Add(CheckPathComponent);

            if (settings.NotFullHealth)
                _checkList.Add(CheckNotFullHealth);
            
            if (settings.CanResurrect)
                _checkList.Add(CheckCanResurrect);
            
            if (settings.TornadoDependent)
                _checkList.Add(CheckTornadoDependent);

            if (settings.WindDependent)
                _checkList.Add(CheckWindDependent);                        

            if (settings.CanCarryPrime)
                _checkList.Add(CheckCanCarryPrime);

            if (settings.NotNew)
                _checkList.Add(CheckNotNew);
            
            if (settings.Ignore != null && settings.Ignore.Length > 0)
                _checkList.Add(CheckNotIgnore);            

            if (settings.Require != null && settings.Require.Length > 0)
                _checkList.Add(CheckRequire);                        
        }

        /// <summary>
        /// Filter parameters
        /// </summary>
        public EntityFilterSettings Settings { get; private set; }
        
        /// <summary>
        /// If true, only entities with a positive AntiFog modifier pass the filter.
        /// </summary>
        public bool OnlyAntiFog; 

                
        #region Checks

        public bool CheckContainsFlags(Entity target, Entity owner)
        {
            // Every flag in ContainsFlags is needed. For example, with A|B a target with only A
            // fails.
            if ((target.Modifiers.Flags & Settings.ContainsFlags) == Settings.ContainsFlags)
                return true;            

            return false;
        }

        public bool CheckNotContainsFlags(Entity target, Entity owner)
        {
            // The target fails if it carries any of NotContainsFlags.
            if ((target.Modifiers.Flags & Settings.NotContainsFlags) == 0)
                return true;

            return false;
        }

        public bool CheckContainsAnyFlags(Entity target, Entity owner)
        {
            // At least one shared flag passes.
            if ((target.Modifiers.Flags & Settings.AnyFlags) != 0)
                return true;

            return false;
        }

        public bool CheckState(Entity target, Entity owner)
        {
            return Settings.States[0] == target.State;
        }

        public bool CheckStates(Entity target, Entity owner)
        {
            for (int i = 0; i < Settings.States.Length; i++)
            {
                if (target.State == Settings.States[i])
                    return true;
            }

            return false;
        }

        private bool CheckTypeIds(Entity target, Entity owner)
        {
            var anyTypesThatPass = Settings.EntityTypeIds.Any(id => 
            {
                var passId = id.Equals(target.Key, System.StringComparison.OrdinalIgnoreCase);
                return passId;
            });
            return anyTypesThatPass;
        }
           

        public bool CheckMover(Entity target, Entity owner)
        {
            return target.Mover != null && target.Mover.MoveType != MoveTypes.None;
        }

        public bool CheckHealth(Entity target, Entity owner)
        {
            return target.Health != null;
        }

        public bool CheckPathComponent(Entity target, Entity owner)
        {
            return target.Path != null;
        }

        public bool CheckNotFullHealth(Entity target, Entity owner)
        {            
            return target.Health != null && !target.Health.FullHealth;
        }

        public bool CheckCanResurrect(Entity target, Entity owner)
        {
            return target.Health != null && target.Health.CanResurrect;
        }

        //Modifiers -------------------

        public bool CheckNotInvisible(Entity target, Entity owner)
        {
            return !target.Modifiers.Invisible;
        }

        public bool CheckNotUnderground(Entity target, Entity owner)
        {
            return !target.Modifiers.Underground;
        }
        
        public bool CheckNotInFog(Entity target, Entity owner)
        {
            return !target.Modifiers.InFog;
        }

        public bool CheckNotBuffImmune(Entity target, Entity owner)
        {
            return !target.Modifiers.BuffImmune;
        }

        public bool CheckNotImmune(Entity target, Entity owner)
        {            
            return !target.Modifiers.MagicImmune;
        }

        public bool CheckTornadoDependent(Entity target, Entity owner)
        {
            return target.Settings != null && target.Settings.TornadoSettings != null;
        }
        
        public bool CheckWindDependent(Entity target, Entity owner)
        {
            return target.Settings != null && target.Settings.WindSettings != null;
        }

        public bool CheckNotTornadoAffected(Entity target, Entity owner)
        {
            return !target.Modifiers.TornadoAffected;
        }
                
        public bool CheckCanCarryPrime(Entity target, Entity owner)
        {
            // For example MaxPlayerDamage 3 with PlayerDamage 1 passes, 3 with 3 fails, and 0
            // always fails.
            return target.Modifiers.MaxPlayerDamage > 0 && target.Modifiers.MaxPlayerDamage > target.Modifiers.PlayerDamage;
        }

        public bool CheckNotNew (Entity target, Entity owner)
        {
            return target.Repair == null || !target.Repair.IsNew;
        }

        public bool CheckWithPrime(Entity target, Entity owner)
        {
            return target.Modifiers.PrimeCarrier;
        }

        public bool CheckUnderground (Entity target, Entity owner)
        {
            return target.Modifiers.Underground;
        }
                
        public bool CheckNotPrimeAttracted(Entity target, Entity owner)
        {
            return !target.Modifiers.PrimeAttracted;
        }
        
        public bool CheckNotIgnore(Entity target, Entity owner)
        {            
            // Without an owner there is no TrueVision, so every Ignore entry is checked.
            bool ownerHasTrueVision = owner != null ? owner.Modifiers.TrueVision : false;
            for (int i = 0; i < Settings.Ignore.Length; i++)
            {
                var ignore = Settings.Ignore[i];
                if (ownerHasTrueVision && (ignore == ModifierTypes.Stealth || ignore == ModifierTypes.InFog || ignore == ModifierTypes.InNight))
                    continue;
                if (target.Modifiers.GetValue(ignore) > 0)
                    return false;
            }

            return true;
        }

        public bool CheckRequire(Entity target, Entity owner)
        {            
            // In any mode a value above zero passes at once. In all mode only a value of exactly 0
            // fails, so a negative value counts as present there but not in any mode.
            if (Settings.RequireAny)
            {
                for (int i = 0; i < Settings.Require.Length; i++)
                {
                    if (target.Modifiers.GetValue(Settings.Require[i]) > 0)
                        return true;                    
                }
                return false;
            }
            else
            {
                for (int i = 0; i < Settings.Require.Length; i++)
                {
                    if (target.Modifiers.GetValue(Settings.Require[i]) == 0)
                        return false;                    
                }
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Gates run in a fixed order: state, self, AntiFog, then the listed checks, and the first
        /// one that fails rejects the target.
        /// </summary>
        public bool IsTargetForEntity(Entity target, Entity owner)
        {                                                                                    
            // New and PendingDestroy targets are rejected whatever the settings say; NotNew is a
            // separate test on the Repair component.
            if (target.State == EntityStates.PendingDestroy || target.State == EntityStates.New)
                return false;

            // With WithSelf the owner may target itself; otherwise the owner is rejected by
            // reference equality.
            if (Settings.WithSelf)
            {
            }
            else
            {
                if (target == owner)
                {
                    return false;
                }
            }

            if (OnlyAntiFog)
            {
                // OnlyAntiFog is a public field and is not set by the constructor. When set, a
                // target passes only with an AntiFog value above zero.
                if (target.Modifiers.GetValue(ModifierTypes.AntiFog) <= 0)
                {
                    return false;
                }
            }

            for (int i = 0; i < _checkList.Count; i++)
            {
                if (!_checkList[i](target, owner))
                {
                    return false;
                }
            }

            return true;
        }                
    }   
}
