/*
 * Deals damage on each validated hit that grows with the number of consecutive hits on the same
 * target. A hit on a different target resets the count to 0; each repeat on the same target adds
 * one, capped at MaxSuckCount unless that is negative. The base damage plus DamagePerStuck times
 * the count goes through DamageCalculator and is credited to the owner's Source when it has one.
 */
using UnityEngine;

namespace PWD
{
	public class VoidRayComponentSettings : OnTargetHitComponentSettings
	{
		public Damage Damage;

		public int MaxSuckCount;

		public ModifierGetter DamagePerStuck;

		public override IEntityComponent Create()
		{
			return new VoidRayComponent(this);
		}
	}

	public class VoidRayComponent : OnTargetHitComponent<VoidRayComponentSettings>
	{
		private int _stucks;

		/// <summary>
		/// -1 before the first hit.
		/// </summary>
		private long _lastTargetId = -1;

		public VoidRayComponent(VoidRayComponentSettings settings) : base(settings)
		{
		}

		protected override void OnTargetHitAfterValidation(Entity target, Vector3 targetPosition)
		{
			if (_lastTargetId != target.Id)
			{
				_stucks = 0;
				_lastTargetId = target.Id;
			}
			else
			{
				if (Settings.MaxSuckCount < 0 || _stucks < Settings.MaxSuckCount)
				{
					_stucks++;
				}
			}
			float calcDamage = Settings.Damage.FromTarget ? Settings.Damage.GetValue(target.Modifiers) : Settings.Damage.GetValue(Owner.Modifiers);
			// Base 10, per-stuck 2, third straight hit on one target: _stucks is 2, so value is
			// 14.
			float value = calcDamage + Settings.DamagePerStuck.GetValue(Owner.Modifiers) * _stucks;

			var damageResult = DamageCalculator.CalcDamage(value, Settings.Damage.DamageType, Owner, target);

			target.Health.DealDamage(damageResult.Value, Owner.Source != null? Owner.Source : Owner);

			if (CombatLogger.Enabled)
			{
				CombatLogger.PutDamage("VoidRay", Owner, target, damageResult, _stucks);
			}
		}
	}
}
