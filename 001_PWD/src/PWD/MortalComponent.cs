/*
 * Drives an entity through a timed lifecycle and writes each new state into Owner.State: Spawn
 * goes to Alive, Alive goes to Dead or Despawn, both of those go to PendingDestroy, and Cinematic
 * goes to Alive. The settings object holds the durations for each state; they are copied into
 * properties the component can change, and the settings object also creates the component. On each
 * update the component compares a deadline against Timer. When the deadline has passed, NextState
 * picks the next state and GetNextStateTime sets a new deadline. While the entity is in Cinematic,
 * two modifiers are added, and they are removed when it leaves.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PWD
{
	public class StateSwitcherSettings : EntityComponentSettings
	{
		public bool DeadAfterAlive;

		public float CinematicDuration;
		public float SpawnDuration;
		public float AliveDuration;
		public float DeadDuration;
		public float DespawnDuration;

		/// <summary>
		/// When set, this replaces AliveDuration and is read again on every update while Alive, so
		/// a modifier change lengthens or shortens the life that is left.
		/// </summary>
		public ModifierGetter LiveTime;
		/// <summary>
		/// Used as the Dead duration only when it has a value and Owner.Modifiers.FastDead is true;
		/// otherwise DeadDuration is used.
		/// </summary>
		public float? DeadAnimationDuration;
		public StateSwitcherSettings()
		{
		}

		public override IEntityComponent Create()
		{
			return new StateSwitcherComponent(this);
		}
	}

	public class StateSwitcherComponent : EntityComponent<StateSwitcherSettings>
	{
		private EntityStates _currentState;
		private float _nextStateTime;
		/// <summary>
		/// The alive length last added into _nextStateTime, kept so OnUpdate can shift the deadline
		/// by only the change.
		/// </summary>
		private float _currentLiveTime;

		private Modifier _antiStealth;
		private Modifier _antiUnderground;
		public StateSwitcherComponent(StateSwitcherSettings settings):base(settings)
		{
			CinematicDuration = settings.CinematicDuration;
			SpawnDuration = settings.SpawnDuration;
			AliveDuration = settings.AliveDuration;
			DeadDuration = settings.DeadDuration;
			DespawnDuration = settings.DespawnDuration;
		}

	    public float CinematicDuration { get; set; }
	    public float SpawnDuration { get; set; }
	    public float AliveDuration { get; set; }
	    public float DeadDuration { get; set; }
	    public float DespawnDuration { get; set; }

		/// <summary>
		/// The absolute Dead deadline, or -1 while the current state is anything but Dead.
		/// </summary>
		public float DestroyTime { get; private set; }
	    

		protected override void OnStart()
		{
			_currentState = EntityStates.Spawn;
			Owner.State = _currentState;
			_nextStateTime = GetNextStateTime(_currentState);

            if (CombatLogger.Enabled) {
                 CombatLogger.PutEntityState(Owner, _nextStateTime - Timer);
            }
            
		}

		protected override void OnUpdate(float deltaTime)
		{
			if (_currentState == EntityStates.Alive && Settings.LiveTime != null)
			{
				float liveTime = Settings.LiveTime.GetValue(Owner.Modifiers);
				if (liveTime != _currentLiveTime)
				{
					// Example: with a deadline of 20 and a live time that rises from 10 to 15, the
					// deadline moves to 25.
					_nextStateTime += liveTime - _currentLiveTime;
					_currentLiveTime = liveTime;
				}
			}

			// Picks up a state set directly on Owner by other code and starts that state's timer
			// from now.
			if (_currentState != Owner.State)
			{
				_currentState = Owner.State;
				_nextStateTime = GetNextStateTime(_currentState);

                if (CombatLogger.Enabled)
                {
                    CombatLogger.PutEntityState(Owner, _nextStateTime - Timer);
                }
            }

			// A deadline of float.MaxValue never passes, so states whose duration is negative or
			// that have no duration stay put.
			if (_nextStateTime < Timer)
			{
				_currentState = NextState(_currentState);
				_nextStateTime = GetNextStateTime(_currentState);
				Owner.State = _currentState;
                if (CombatLogger.Enabled)
                {
                    CombatLogger.PutEntityState(Owner, _nextStateTime - Timer);
                }
            }

		}

		public override void OnStateChanged(EntityStates prevState)
		{
			if (Owner.State == EntityStates.Cinematic)
			{
				// The null checks stop the modifiers from being added twice if Cinematic is
				// entered again before it is left.
				if (_antiStealth == null)
				{
					_antiStealth = Owner.Modifiers.Add(ModifierTypes.AntiStealth, 1, ModifierGroups.None);
				}
				if (_antiUnderground == null)
				{
					_antiUnderground = Owner.Modifiers.Add(ModifierTypes.Underground, -1, ModifierGroups.None);
				}
			}
			else if (prevState == EntityStates.Cinematic)
			{
				if (_antiStealth != null)
				{
					Owner.Modifiers.Remove(_antiStealth);
					_antiStealth = null;
				}
				if (_antiUnderground != null)
				{
					Owner.Modifiers.Remove(_antiUnderground);
					_antiUnderground = null;
				}
			}
		}

		private EntityStates NextState(EntityStates state)
		{
			switch (state)
			{
				case EntityStates.Spawn:
					return EntityStates.Alive;

				case EntityStates.Alive:
					if (Settings.DeadAfterAlive)
					{
						return EntityStates.Dead;
					}
					return EntityStates.Despawn;

				case EntityStates.Dead:
					return EntityStates.PendingDestroy;

				case EntityStates.Despawn:
					return EntityStates.PendingDestroy;

				case EntityStates.Cinematic:
					return EntityStates.Alive;
			}

			// PendingDestroy and any other unlisted state map to themselves; GetNextStateTime
			// gives them no deadline.
			return state;
		}

		public void SetState(EntityStates state)
		{
			Owner.State = state;
			_currentState = state;
			_nextStateTime = GetNextStateTime(_currentState);

            if (CombatLogger.Enabled)
            {
                CombatLogger.PutEntityState(Owner, _nextStateTime - Timer);
            }
        }

		/// <summary>
		/// A negative duration keeps the state with no timeout; otherwise the state ends duration
		/// seconds from now.
		/// </summary>
		public void SetState(EntityStates state, float duration)
		{
			Owner.State = state;
			_currentState = state;
			if (duration < 0)
			{
				_nextStateTime = float.MaxValue;
			}
			else
			{
				_nextStateTime = Timer + duration;
			}

            if (CombatLogger.Enabled)
            {
                CombatLogger.PutEntityState(Owner, _nextStateTime - Timer);
            }
        }

		private float GetNextStateTime(EntityStates state)
		{
			float time;

			switch (state)
			{
				case EntityStates.Spawn:
					time = SpawnDuration;
					break;

				case EntityStates.Alive:
					if (Settings.LiveTime != null)
					{
						_currentLiveTime = Settings.LiveTime.GetValue(Owner.Modifiers);
						time = _currentLiveTime;
					}
					else
					{
						_currentLiveTime = AliveDuration;
						time = _currentLiveTime;
					}
					break;

				case EntityStates.Dead:
					if (Settings.DeadAnimationDuration != null)
					{
						if (!Owner.Modifiers.FastDead)
						{
							time = DeadDuration;
						}
						else
						{
							time = Settings.DeadAnimationDuration.Value;
						}
					}
					else
					{
						time = DeadDuration;
					}
					break;

				case EntityStates.Despawn:
					time = DespawnDuration;
					break;

				case EntityStates.Cinematic:
					time = CinematicDuration;
					break;

				default:
					time = -1;
					break;
			}

			// Example: with Timer at 3 and SpawnDuration at 2, the deadline is 5; with a duration
			// of -1, the deadline becomes float.MaxValue.
			if (time < 0)
			{
				time = float.MaxValue;
			}
			else
			{
				time += Timer;
			}

			if (state == EntityStates.Dead)
			{
				DestroyTime = time;
			}
			else
			{
				DestroyTime = -1;
			}

			return time;
		}
	}
}
