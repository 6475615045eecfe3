/*
 * While the owner is dead, each update either stops the component for good when the owner is not
 * resurrectable, paying an optional kill reward, or resurrects the owner after an optional delay.
 */
using UnityEngine;

namespace PWD
{
	public class ResurrectComponent : EntityComponent<ResurrectComponentSettings>
	{
		public ResurrectComponent(ResurrectComponentSettings settings) :
			base(settings) {}

		private float? _resurrectTimer;
		private bool _dead;

		protected override void OnUpdate(float deltaTime)
		{
			if (_dead) return;

			var entity = Owner;
			if (Owner.State == EntityStates.Dead)
			{
				if (!Owner.Modifiers.Resurrectable)
				{
					_dead = true;
					//Получаем награду только при смерти
					if (Settings.RewardOnDead && Core.SessionManager != null)
					{
						Core.SessionManager.KillReward(Owner, (int)Owner.Modifiers.PrimeReward);
					}
					return;
				}

				if (_resurrectTimer == null)
				{
					// Example: if Timer is 10 and the delay evaluates to 3, resurrection happens
					// on the first update where Timer exceeds 13.
					_resurrectTimer = Timer;

					if (Settings.DelayBeforeResurrect != null)
					{
						_resurrectTimer += Settings.DelayBeforeResurrect.GetValue(entity.Modifiers);
					}
				}

				if (_resurrectTimer != null && Timer > _resurrectTimer.Value)
				{
					// Cleared so that a later death schedules a new delay.
					_resurrectTimer = null;
					Owner.Health.Resurrect();
				}
			}
		}
	}
}
