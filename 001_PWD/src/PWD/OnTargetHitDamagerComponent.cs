/*
 * Deals damage to a validated hit target. The damage is a base value taken from the owner's or the
 * target's modifiers, plus a per-hit ramp and a bonus that grows with distance. The total then
 * goes through the damage calculator and is credited to the owner's Source when it has one.
 */
using UnityEngine;

namespace PWD
{
	public class OnTargetHitDamagerSettings : OnTargetHitComponentSettings
	{
		public Damage	Damage;

		public ModifierGetter DamagePerHit;

		public ModifierGetter BonusRangeDamage;

		public bool PlayTargetHit;

		public OnTargetHitDamagerSettings() : base()
		{
		}

		public override IEntityComponent Create()
		{
			return new OnTargetHitDamager(this);
		}
	}

	public class OnTargetHitDamager : OnTargetHitComponent<OnTargetHitDamagerSettings>
	{
		int _hitsCount;

		public OnTargetHitDamager(OnTargetHitDamagerSettings settings) : base(settings)
		{
		}
			
		protected override void OnTargetHitAfterValidation(Entity target, Vector3 targetPosition)
		{
			float damage = Settings.Damage.FromTarget ? Settings.Damage.GetValue(target.Modifiers) : Settings.Damage.GetValue(Owner.Modifiers);

			if (Settings.DamagePerHit != null)
			{
				// The ramp uses the hit count from before the increment: with a base of 10 and 2
				// per hit, hits deal 10, 12 and 14 before calculation.
				damage += Settings.DamagePerHit.GetValue(Owner.Modifiers) * _hitsCount;
				_hitsCount++;
			}

			if (Settings.BonusRangeDamage != null)
			{
				float range = Owner.Modifiers.Range;
				float currentDistance = Mathf.Sqrt(EntityManager.GetSqrDistance(Owner.View.transform.position, targetPosition));

				float	distanceCoef = 1;

				// A target closer than range scales the bonus down: range 100 and distance 50 give
				// a coefficient of 0.5, so a bonus of 20 adds 10. At or beyond range, the full
				// bonus applies.
				if (range > currentDistance)
				{
					distanceCoef = currentDistance / range;
				}

				damage += Settings.BonusRangeDamage.GetValue(Owner.Modifiers) * distanceCoef;
			}

			var damageResult = DamageCalculator.CalcDamage(damage, Settings.Damage.DamageType, Owner, target);

			if (target.Health == null)
			{
				Log.Error(LogChannels.StaticData, "Dont has health!!! target = " + target.Name);
			}
			else
			{
				if (Settings.PlayTargetHit)
				{
					Owner.View.PlayTargetHit(target);
				}

				target.Health.DealDamage(damageResult.Value, Owner.Source != null ? Owner.Source : Owner);
			}

			if (CombatLogger.Enabled)
			{
				CombatLogger.PutOnTargetHitDamage(this, target, damageResult, _hitsCount);
			}
		}
	}
}
