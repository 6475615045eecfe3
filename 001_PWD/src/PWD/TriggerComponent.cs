/*
 * Fires the owner's target-hit on a repeating cooldown while the owner is alive and its modifiers
 * allow acting, optionally only when some filtered entity lies within a radius. Each firing plays
 * the configured view animation and then either calls the hit at once or schedules it
 * TargetHitDelay seconds later, for a later update to deliver. Negative times mean nothing is
 * scheduled, and leaving the alive state clears the cooldown so it starts again from the next
 * alive update.
 */
using System;
using System.Xml.Serialization;

using UnityEngine;
using System.Linq;

namespace PWD
{
	public class TriggerComponent : EntityComponent<TriggerComponentSettings>
	{
		/// <summary>
		/// Time on the component Timer of the next trigger; a negative value means the cooldown has
		/// not been started yet.
		/// </summary>
		private float _nextTime = -1;

		/// <summary>
		/// Time at which a delayed hit is due; a negative value means no hit is pending.
		/// </summary>
		private float _nextTimeTargetHit = -1;

		public TriggerComponent(TriggerComponentSettings settings) : base(settings)
		{
		}

		protected override void OnUpdate(float deltaTime)
		{
			// Returning here leaves both timers untouched, so a pending delayed hit waits until
			// acting is allowed again.
			if (!Owner.Modifiers.CanDo)
			{
				return;
			}
            if (Owner.State == EntityStates.Alive)
            {
                if (_nextTimeTargetHit > 0 && _nextTimeTargetHit <= Timer)
                {
                    // The owner is both shooter and target, and the hit position is its own main
                    // transform.
                    Owner.OnTargetHit(Owner, Owner.View.MainTransform.position, Settings.ShooterName);
                    _nextTimeTargetHit = -1;
                }

                // The first alive update with a cooldown starts the wait, so the first trigger
                // comes one full cooldown after spawn or revival: cooldown 2 at Timer 10 fires at
                // 12. Without a cooldown _nextTime stays -1, which is always at or below Timer, so
                // it triggers on every update.
                if (_nextTime < 0 && Settings.Cooldown != null)
                {
                    if (Settings.Cooldown != null)
                    {
                        _nextTime = Timer + Settings.Cooldown.GetValue(Owner.Modifiers);
                    }
                    else
                    {
                        _nextTime = Timer;
                    }
                }

                if (_nextTime <= Timer)
                {
                    if (Settings.Radius == null)
                    {
                        Owner.View.Play(Settings.PlayType, false);
                        if (Settings.TargetHitDelay > 0)
                        {
                            _nextTimeTargetHit = Timer + Settings.TargetHitDelay;
                        }
                        else
                        {
                            Owner.OnTargetHit(Owner, Owner.View.MainTransform.position, Settings.ShooterName);
                            _nextTimeTargetHit = -1;
                        }
                    }
                    else if (EntityManager.Instance.GetEntitiesInRadius(Owner, Settings.Radius.GetValue(Owner.Modifiers), Filter).Count() > 0)
                    {
                        // In radius mode the trigger fires only if at least one entity passing the
                        // component Filter is within the radius; otherwise the cooldown below
                        // still restarts, so the next check waits a full cooldown.
                        Owner.View.Play(Settings.PlayType, false);
                        if (Settings.TargetHitDelay > 0)
                        {
                            _nextTimeTargetHit = Timer + Settings.TargetHitDelay;
                        }
                        else
                        {
                            Owner.OnTargetHit(Owner, Owner.View.MainTransform.position, Settings.ShooterName);
                            _nextTimeTargetHit = -1;
                        }
                    }

                    // Restarted whether or not anything fired this time.
                    if (Settings.Cooldown != null)
                    {
                        _nextTime = Timer + Settings.Cooldown.GetValue(Owner.Modifiers);
                    }
                }
            }
            else
            {
                // Cleared so the cooldown begins afresh on the next alive update.
                _nextTime = -1;
            }
		}
	}
}
