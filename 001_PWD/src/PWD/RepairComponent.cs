/*
 * Heals its owner on a timer and manages a recovery phase. OnStart schedules the first tick for
 * immediately and, with Recovering, applies the recover modifiers while marking the owner new.
 * Each update heals at most one tick while the owner is alive and hurt, then ends recovery once
 * health is full. OnDestroy removes any recover modifiers still applied.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PWD
{
	/// <summary>
	/// Heals the live owner by HealPerTick every TickCooldown seconds while it is hurt. With
	/// Recovering the owner starts new, under RecoverModifiers, until its health is first full.
	/// </summary>
	public class RepairComponent : EntityComponent<RepairComponentSettings>
	{
		private float _nextTickTime;
		/// <summary>
		/// Modifiers added at start, kept so they can be removed again; null once recovery has
		/// ended.
		/// </summary>
		private List<Modifier> _recoverModifiers;

		public RepairComponent(RepairComponentSettings settings) : base(settings)
		{
		}

		/// <summary>
		/// True only with Recovering, from start until health is first full or the component is
		/// destroyed.
		/// </summary>
		public bool IsNew { get; private set; }

		protected override void OnStart()
		{
			// Setting the first tick to now lets a hurt owner heal on the first update.
			_nextTickTime = Timer;
			if (Settings.Recovering)
			{
				IsNew = true;
				_recoverModifiers = new List<Modifier>();
				if (Settings.RecoverModifiers != null)
				{
					foreach (var modSettings in Settings.RecoverModifiers)
					{
						_recoverModifiers.Add(Owner.Modifiers.Add(modSettings));
					}
				}
			}
		}

		protected override void OnUpdate(float deltaTime)
		{
			if (Owner.State != EntityStates.Alive || Owner.Health == null)
			{
				return;
			}

			if (!Owner.Health.FullHealth && Settings.HealPerTick != null && _nextTickTime <= Timer)
			{
				// The next tick is scheduled before healing. Without TickCooldown the cooldown is
				// 0, so a hurt owner heals on every update.
				_nextTickTime = Timer + (Settings.TickCooldown != null ? Settings.TickCooldown.GetValue(Owner.Modifiers) : 0f);
				float healValue = DamageCalculator.CalcHeal(Settings.HealPerTick, Owner, Owner);
				// Zero or negative heal values are neither applied nor logged.
				if (healValue > 0f)
				{
					Owner.Health.Heal(healValue);
					if (CombatLogger.Enabled)
					{
						CombatLogger.PutHeal("Repair", Owner, Owner, healValue);
					}
				}
			}

			// Checked after the heal, so a tick that fills health ends recovery in the same
			// update. An owner already at full health ends it on its first live update.
			if (IsNew && Owner.Health.FullHealth)
			{
				FinishRecovering();
			}
		}

		private void FinishRecovering()
		{
			IsNew = false;
			// The null guard lets FinishRecovering run twice, once on full health and again on
			// destroy, without removing modifiers a second time.
			if (_recoverModifiers != null)
			{
				foreach (var modifier in _recoverModifiers)
				{
					Owner.Modifiers.Remove(modifier);
				}
				_recoverModifiers = null;
			}
		}

		protected override void OnDestroy()
		{
			if (Owner != null)
			{
				FinishRecovering();
			}
		}
	}
}
