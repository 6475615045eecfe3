/*
 * Calls Liquidate on the hit target. Only when that returns true does it heal the owner by the
 * HealSelf amount, if one is configured.
 */
namespace PWD
{
	public class OnTargetHitLiquidatorSettings : OnTargetHitComponentSettings
	{
		public Heal HealSelf;

		public OnTargetHitLiquidatorSettings() : base()
		{
		}

		public override IEntityComponent Create()
		{
			return new OnTargetHitLiquidator(this);
		}
	}

	public class OnTargetHitLiquidator : OnTargetHitComponent<OnTargetHitLiquidatorSettings>
	{ 
		public OnTargetHitLiquidator(OnTargetHitLiquidatorSettings settings) : base(settings)
		{
		}

		protected override void OnTargetHitAfterValidation(Entity target, UnityEngine.Vector3 targetPosition)
		{
			if (target.Health.Liquidate() && Settings.HealSelf != null)
			{
				// The heal is computed with the target as the second entity, although the owner is
				// the one who receives it.
				float healValue = DamageCalculator.CalcHeal(Settings.HealSelf, Owner, target);
				Owner.Health.Heal(healValue);

				if (CombatLogger.Enabled)
				{
					CombatLogger.PutHeal("OnTargetHitLiquidator", Owner, Owner, healValue);
				}
			}
		}
	}
}
