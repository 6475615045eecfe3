/*
 * A runtime game object that owns a list of components and a slotted list of abilities, and passes
 * lifecycle and combat events to them, components first. Start activates the view, starts the
 * components and applies the abilities; anything added later is started or applied at once. Update
 * is gated by State and Paused, and while paused only components flagged ActiveAlways tick. Event
 * loops stop as soon as the state becomes PendingDestroy, because a handler may destroy the entity
 * mid-iteration.
 */
using System;
using System.Collections.Generic;
using PWD.Utils;
using UnityEngine;

namespace PWD
{
	public class Entity
	{
		public long Id { get; private set; }
		public string Key{ get; private set;}
		public string Name{ get; set;}

		public EntityActiveModes ActiveModes { get; set; }

	    public Node CurrentNode { get; set; }

		public HealthComponent Health { get; private set; }

		public IMove Mover { get; private set; }

		public PathComponent Path { get; private set; }
        
        public IShooter CurrentActiveShooter { get; set; }

		public EntityModifiers Modifiers { get; private set; }

		public EntityView View { get; private set; }

		public float Timer { get; private set; }

		public EntityActiveModes CurrentActiveMode { get; set; }

		public EntitySettings Settings { get; private set; }
	    public Entity Source { get; set; }



	    public UpgradeComponent Upgrade { get; private set; }
	    public RepairComponent Repair { get; private set; }
		
		private EntityStates _state;
		/// <summary>
		/// The subset of _components whose ActiveAlways is set. It is the only set that ticks while
		/// Paused.
		/// </summary>
		private List<IEntityComponent> _components;
		private List<IEntityComponent> _activeAlwaysComponents;

		/// <summary>
		/// Slots can read as null, so every loop checks before use. AddAbility fills a slot through
		/// SetOnEmpty, and removals clear by instance or by index.
		/// </summary>
		private FragmentedList<Ability> _abilities;


		/// <summary>
		/// True only when a mode is set, the entity is Alive or Dead, and ActiveModes lacks a bit
		/// of CurrentActiveMode. Example: ActiveModes A with current mode A|B gives A &amp; (A|B) =
		/// A, which is not A|B, so the entity is paused. A current mode of None never pauses.
		/// </summary>
		public bool Paused
		{
			get
			{
				return CurrentActiveMode != EntityActiveModes.None
				        && (State == EntityStates.Alive || State == EntityStates.Dead)
				        && (ActiveModes & CurrentActiveMode) != CurrentActiveMode;
			}
		}

		public EntityStates State
		{
			get { return _state; }
			// Components are notified only on a real change and receive the previous state.
			// Abilities are not told.
			set
			{
				if (_state != value)
				{
					var prevState = _state;
					_state = value;
                    
					OnStateChanged(prevState);
				}
			}
		}

        
        public Entity (string key, EntityView view, EntityModifiers entityModifiers, EntitySettings settings)
		{
			Id = IdIncrementor.Next();
			Key = key;
		    Settings = settings;

		    Modifiers = entityModifiers;

			// _activeAlwaysComponents stays null until AddComponent meets an ActiveAlways
			// component, so later readers check it for null.
			_components = new List<IEntityComponent>();
			_abilities = new FragmentedList<Ability>();

			View = view;
			// Links the view back to this entity; GetEntityFromTransform reads the view's Owner to
			// map a transform to its entity.
			View.SetOwner (this);
		}


		/// <summary>
		/// Check order decides conflicts: the underground flag or state beats Ground, and Ground
		/// beats Fly. Ground plus Adventurer gives GroundAgro, and no matching flag falls back to
		/// Ground.
		/// </summary>
		public PathTypes GetPathType()
		{
			if ((Modifiers.Flags & EntityFlags.UndergroundPath) == EntityFlags.UndergroundPath ||
			    Modifiers.Underground)
			{
				return PathTypes.Underground;
			}

			if ((Modifiers.Flags & EntityFlags.Ground) == EntityFlags.Ground)
			{
				if ((Modifiers.Flags & EntityFlags.Adventurer) == EntityFlags.Adventurer)
				{
					return PathTypes.GroundAgro;
				}
				return PathTypes.Ground;
			}
			if ((Modifiers.Flags & EntityFlags.Fly) == EntityFlags.Fly)
			{
				return PathTypes.Air;
			}

			//fallback
		    return PathTypes.Ground;
		}



		/// <summary>
		/// Yields the non-null slots lazily, reading the list by index on each step.
		/// </summary>
		public IEnumerable<Ability> GetAbilities()
		{
			for (int i = 0; i < _abilities.Count; i++)
			{
				if (_abilities[i] != null)
				{
					yield return _abilities[i];
				}
			}
		}

		public void OnStateChanged(EntityStates prevState)
		{
			for (int i = 0; i < _components.Count; i++)
			{
				_components[i].OnStateChanged(prevState);
			}
		}

        /// <summary>
        /// The view is activated and spawned before components start, then every stored ability is
        /// applied to this entity.
        /// </summary>
        public void Start(Vector3 startPosition)
		{
			View.gameObject.SetActive(true);
			View.Spawn(startPosition);
            
			for (int i = 0; i < _components.Count; i++)
			{
				_components[i].Start(this);
			}

			for (int i = 0; i < _abilities.Count; i++)
			{
				if (_abilities[i] != null)
				{
					_abilities [i].Apply(this);
				}
			}

		    // Set only after both loops. A component added from inside a Start call is appended,
		    // and the running loop starts it, so it is not started twice.
		    _started = true;
            
			if (CombatLogger.Enabled)
			{
				CombatLogger.PutStartEntity(this);
			}
		}


		private bool _started;

		/// <summary>
		/// Nothing runs once PendingDestroy is set. Paused is re-read inside the loops because a
		/// component or ability can change the mode mid-tick. From then on, only ActiveAlways
		/// components tick and the ability pass is skipped or cut short. Timer advances only if the
		/// entity was unpaused when the tick began.
		/// </summary>
		public void Update(float deltaTime)
		{
			if (_state == EntityStates.PendingDestroy)
				return;

			if (!Paused)
			{
				Timer += deltaTime;
				for (int i = 0; i < _components.Count; i++)
				{
					if (!Paused)
					{
						_components[i].Update(deltaTime);
					}
					else if (_components[i].ActiveAlways)
					{
						_components[i].Update(deltaTime);
					}

					if (_state == EntityStates.PendingDestroy)
						return;
				}

				if (!Paused)
				{
					for (int i = 0; i < _abilities.Count; i++)
					{
						if (_abilities[i] != null)
						{
							_abilities[i].Update(deltaTime);

							if (_state == EntityStates.PendingDestroy)
								return;

							if (Paused)
								return;
						}
					}
				}
			}
			else//Component active
			{
				// Paused path: Timer and abilities are frozen, and only ActiveAlways components
				// receive the delta.
				if (_activeAlwaysComponents != null && _activeAlwaysComponents.Count > 0)
				{ 
					for (int i = 0; i < _activeAlwaysComponents.Count; i++)
					{

						_activeAlwaysComponents[i].Update(deltaTime);

						if (_state == EntityStates.PendingDestroy)
							return;
					}
				}
			}
		}


		/// <summary>
		/// Any listener may destroy the entity, so the state is checked after every call and the
		/// remaining listeners are skipped. The other event methods follow the same pattern.
		/// </summary>
		public void OnReachedTarget()
		{
			if (_state == EntityStates.PendingDestroy)
				return;

			for (int i = 0; i < _components.Count; i++)
			{
				_components[i].OnReachedTarget();
				if (_state == EntityStates.PendingDestroy)
					return;
			}

			for (int i = 0; i < _abilities.Count; i++)
			{
				if (_abilities[i] != null)
				{
					_abilities[i].OnReachedTarget();
					if (_state == EntityStates.PendingDestroy)
						return;
				}
			}
		}

		public void OnTargetHit(Entity target, Vector3 targetPosition, string sourceName)
		{
			if (_state == EntityStates.PendingDestroy)
				return;

			for (int i = 0; i < _components.Count; i++)
			{
				_components[i].OnTargetHit(target, targetPosition, sourceName);
				if (_state == EntityStates.PendingDestroy)
					return;
			}

			for (int i = 0; i < _abilities.Count; i++)
			{
				if (_abilities[i] != null)
				{
					_abilities [i].OnTargetHit(target, targetPosition, sourceName);
					if (_state == EntityStates.PendingDestroy)
						return;
				}
			}
		}

		public void OnHit(float damage)
		{
			if (_state == EntityStates.PendingDestroy)
				return;

			for (int i = 0; i < _components.Count; i++)
			{
				_components[i].OnHit(damage);
				if (_state == EntityStates.PendingDestroy)
					return;
			}

			for (int i = 0; i < _abilities.Count; i++)
			{
				if (_abilities[i] != null)
				{
					_abilities[i].OnHit(damage);
					if (_state == EntityStates.PendingDestroy)
						return;
				}
			}
		}

	    public void OnSpawnTarget(Entity target)
	    {
            if (_state == EntityStates.PendingDestroy)
                return;

            for (int i = 0; i < _components.Count; i++)
            {
                _components[i].OnSpawnTarget(target);
                if (_state == EntityStates.PendingDestroy)
                    return;
            }

            for (int i = 0; i < _abilities.Count; i++)
            {
                if (_abilities[i] != null)
                {
                    _abilities[i].OnSpawn(target);
                    if (_state == EntityStates.PendingDestroy)
                        return;
                }
            }
        }

		public void UnderSilenceCast()
	    {
            if (_state == EntityStates.PendingDestroy)
                return;

            for (int i = 0; i < _components.Count; i++)
            {
                _components[i].UnderSilenceCast();
                if (_state == EntityStates.PendingDestroy)
                    return;
            }

            for (int i = 0; i < _abilities.Count; i++)
            {
                if (_abilities[i] != null)
                {
                    _abilities[i].UnderSilenceCast();
                    if (_state == EntityStates.PendingDestroy)
                        return;
                }
            }
        }

		/// <summary>
		/// Only components receive shoot events; abilities are not told.
		/// </summary>
		public void OnShoot()
	    {
            if (_state == EntityStates.PendingDestroy)
                return;

            for (int i = 0; i < _components.Count; i++)
            {
                _components[i].OnShoot();
                if (_state == EntityStates.PendingDestroy)
                    return;
            }
        }

		/// <summary>
		/// There is no PendingDestroy guard here. Components are destroyed but stay in _components,
		/// while abilities are removed and both the ability list and the active-always list are
		/// cleared.
		/// </summary>
		public void OnDestroy()
		{
			for (int i = 0; i < _components.Count; i++)
			{
				_components [i].Destroy ();
			}
			for (int i = 0; i < _abilities.Count; i++)
			{
				if (_abilities[i] != null)
				{
					_abilities[i].Remove();
				}
			}
			_abilities.Clear ();
			_activeAlwaysComponents?.Clear();

			if (CombatLogger.Enabled)
			{
				CombatLogger.PutDestroyEntity(this);
			}
        }


		/// <summary>
		/// The typed shortcut is set through an else-if chain, so a component matching several
		/// types binds only the first, with HealthComponent checked first. A later component of the
		/// same type replaces the shortcut. After Start, the component is started at once.
		/// </summary>
		public void AddComponent(IEntityComponent component)
		{
			_components.Add(component);
			if (component.ActiveAlways)
			{
				if (_activeAlwaysComponents == null)
				{
					_activeAlwaysComponents = new List<IEntityComponent>();
				}
				_activeAlwaysComponents.Add(component);
			}

			if (component is HealthComponent)
			{
				Health = component as HealthComponent;
			}
			else if (component is IMove)
			{
				Mover = component as IMove;
			}
			else if (component is PathComponent)
			{
				Path = component as PathComponent;
			}
		    else if (component is UpgradeComponent)
		    {
		        Upgrade = component as UpgradeComponent;
		    }
		    else if (component is RepairComponent)
		    {
		        Repair = component as RepairComponent;
		    }

            if (_started)
            {
                component.Start(this);
            }
        }

		/// <summary>
		/// Returns the first match in insertion order, or null.
		/// </summary>
		public T GetComponent<T>() where T : class
		{
			foreach (var component in _components)
			{
				if (component is T)
				{
					return component as T;
				}
			}
			return null;
		}


		/// <summary>
		/// Before Start the ability is only stored, and Start applies it. After Start it is applied
		/// at once.
		/// </summary>
		public void AddAbility(Ability ability)
		{
			_abilities.SetOnEmpty(ability);
			
			if (_started)
			{
				ability.Apply(this);
			}
		}


		public bool RemoveAbility(Ability ability)
		{
			// Remove is called only when the instance was found in the list; otherwise nothing
			// changes and the method returns false.
			if (_abilities.Clear(ability))
			{
				ability.Remove();
				return true;
			}
			return false;
		}


		/// <summary>
		/// Removes every slot holding this id, not just the first, calling Remove on each.
		/// </summary>
		public bool RemoveAbility(long id)
	    { 
			var removedTotal = false;
            IAbility ability;
			for (int j = 0; j < _abilities.Count; j++)
			{
				ability = _abilities[j];
				if (ability != null && ability.Id == id)
				{
					ability.Remove();
					_abilities.ClearAt(j);
					removedTotal = true;
				}
			}

			return removedTotal;
	    }

	    public int RemoveAbilities(AbilityTypes abilityTypes)
	    {
	        var removedCount = 0;
	        IAbility ability;
	        for (int j = 0; j < _abilities.Count; j++)
	        {
	            ability = _abilities[j];
	            // Matches only abilities whose type contains all the requested bits. Asking for
	            // A|B removes an ability typed A|B|C but not one typed A.
	            if (ability != null && (ability.AbilityType & abilityTypes) == abilityTypes)
	            {
	                ability.Remove();
	                _abilities.ClearAt(j);
	                removedCount++;
	            }
	        }

	        return removedCount;
	    }

		public Ability GetAbility(long id)
		{
			Ability ability;
			for (int j = 0; j < _abilities.Count; j++)
			{
				ability = _abilities[j];
				if (ability != null && ability.Id == id)
				{ 
					return ability;
				}
			}
			return null;
		}



        /// <summary>
        /// Checks run in order: a null target, buff immunity for removable buffs, then the to-hit
        /// roll, with failures logged when CombatLogger is enabled. On success, an ability the
        /// target already holds under this id is refreshed; otherwise a new one is created with
        /// that id.
        /// </summary>
        public bool CastAbility(Entity target,  long abilityId, AbilitySettings abilitySettings,
		    string eventName)
		{
			if (target == null)
				return false;

			//check immunity
		    if (abilitySettings.AbilityType.IsRemovableBuff() && target.Modifiers.BuffImmune)
			{
                if (CombatLogger.Enabled)
                {
                    CombatLogger.Put(eventName, this, target, " fail cast ability_" + abilityId + "! target is BuffImmune");
                }
                return false;
			}
			//check hit chance
		    if (abilitySettings.ToHitChance != null)
		    {
		        var hitResult = DamageCalculator.Hitted(abilitySettings.ToHitChance, this, target);
		        if (!hitResult.Proceeded)
		        {
		            if (CombatLogger.Enabled)
		            {
		                CombatLogger.Put(eventName, this, target,
		                    $" fail cast ability_{abilityId}! base chance: {abilitySettings.ToHitChance.GetChance(Modifiers)}, result: {hitResult}");
		            }
                    return false;
		        }
		    }
            
            //pass immunity proof.
            var oldAbility = target.GetAbility(abilityId);
			// Because the id is shared, a recast refreshes the existing ability instead of
			// stacking a second one.
			if (oldAbility == null)
			{
                var ability = Ability.Create(abilitySettings, this);
                ability.Id = abilityId;
				target.AddAbility (ability);
			}
			else
			{
				oldAbility.Refresh(abilitySettings, this);
			}
            return true;
		}


		public static  Entity GetEntityFromTransform(Transform target)
		{
			var entityView = target.GetComponent<EntityView>();
			if(entityView != null)
				return entityView.Owner;
			return null;
		}


        /// <summary>
        /// Grouped abilities take their id from the group name through GetGroupId, while ungrouped
        /// ones get a fresh Next value. CastAbility refreshes instead of adding when the target
        /// already holds that id.
        /// </summary>
        public static long GenerateAbilityId(AbilitySettings abilitySettings)
		{
			return string.IsNullOrEmpty(abilitySettings.AbilityGroup)
				? IdIncrementor.Next()
				: IdIncrementor.GetGroupId(abilitySettings.AbilityGroup);
		}
	}
}
