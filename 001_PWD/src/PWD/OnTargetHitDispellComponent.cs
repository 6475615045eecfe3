/*
 * Strips removable buffs, removable debuffs, or both from a hit target; each kind has its own
 * optional to-hit roll and its own log entry. The total removed then drives follow-up hits: for
 * every removed ability, the owner's OnTargetHit fires again with ShooterName as the source.
 * Components that require that source therefore react once per removal.
 */
using UnityEngine;

namespace PWD
{
	public class OnTargetHitDispellSettings : OnTargetHitComponentSettings
	{
		public ToHitChance ToHitChance;
		public bool	DispellBuffs;
		public bool	DispellDebuffs;
		public string ShooterName;

		public OnTargetHitDispellSettings() : base()
		{
		}

		public override IEntityComponent Create()
		{
			return new OnTargetHitDispell(this);
		}
	}

	public class OnTargetHitDispell : OnTargetHitComponent<OnTargetHitDispellSettings>
	{ 
		public OnTargetHitDispell(OnTargetHitDispellSettings settings) : base(settings)
		{
		}

		protected override void OnTargetHitAfterValidation(Entity target, Vector3 targetPosition)
		{
			int removedCount = 0;
			if (Settings.DispellBuffs)
			{ 
				DamageCalculator.RollResult? rollResult = null;

				if (Settings.ToHitChance != null)
				{
					rollResult = DamageCalculator.Hitted(Settings.ToHitChance, Owner, target);
				}

				// Without a to-hit chance there is no roll, and removal always happens.
				if (!rollResult.HasValue || rollResult.Value.Proceeded)
				{
					removedCount += target.RemoveAbilities(AbilityTypes.Buff | AbilityTypes.Removable);
				}

				if (CombatLogger.Enabled)
				{
					CombatLogger.Put(string.IsNullOrEmpty(Settings.RequiredSource) ? "OnTargetHitDispell" : "OnTargetHitDispell(" + Settings.RequiredSource + ")", 
						Owner, target, string.Format("dispell buffs {0} {1} {2}", removedCount, !rollResult.HasValue || rollResult.Value.Proceeded, !rollResult.HasValue ? string.Empty : rollResult.Value.ToString()));
				}
			}

			if (Settings.DispellDebuffs)
			{
				DamageCalculator.RollResult ? rollResult = null;

				if (Settings.ToHitChance != null)
				{
					rollResult = DamageCalculator.Hitted(Settings.ToHitChance, Owner, target);
				}

				// The roll is made again here, independent of the buff roll. The count logged
				// below includes any buffs already removed.
				if (!rollResult.HasValue || rollResult.Value.Proceeded)
				{
					removedCount += target.RemoveAbilities(AbilityTypes.Removable | AbilityTypes.Debuff);
				}

				if (CombatLogger.Enabled)
				{
					CombatLogger.Put(string.IsNullOrEmpty(Settings.RequiredSource) ? "OnTargetHitDispell" : "OnTargetHitDispell(" + Settings.RequiredSource + ")", 
						Owner, target, string.Format("dispell debuffs {0} {1} {2}", removedCount, !rollResult.HasValue || rollResult.Value.Proceeded, !rollResult.HasValue ? string.Empty : rollResult.Value.ToString()));
				}
			}

			if (removedCount > 0 && !string.IsNullOrEmpty(Settings.ShooterName))
			{
				// For example, two buffs and one debuff removed give three follow-up hits, each
				// with the same target and position.
				for (int i = 0; i < removedCount; i++)
				{
					Owner.OnTargetHit(target, targetPosition, Settings.ShooterName);
				}
			}
		}
	}
}
