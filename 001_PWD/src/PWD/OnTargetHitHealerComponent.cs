/*
 * Heals a validated hit target, or resurrects it when Resurrect is set and the target is dead.
 */
namespace PWD
{
	public class OnTargetHitHealerSettings : OnTargetHitComponentSettings
	{
		public Heal Heal;

		public bool	Resurrect;

		public OnTargetHitHealerSettings() : base()
		{
		}

		public override IEntityComponent Create()
		{
			return new OnTargetHitHealer(this);
		}
	}

	public class OnTargetHitHealer : OnTargetHitComponent<OnTargetHitHealerSettings>
	{
		public OnTargetHitHealer(OnTargetHitHealerSettings settings) : base(settings)
		{
		}

		protected override void OnTargetHitAfterValidation(Entity target, UnityEngine.Vector3 targetPosition)
		{
			// Resurrection takes priority. A live target with Resurrect set falls through to the
			// heal, while a dead one with Resurrect set is never healed.
			if (Settings.Resurrect && target.State == EntityStates.Dead)
			{
				var proceeded = target.Health.Resurrect();

				if (CombatLogger.Enabled)
				{
					CombatLogger.PutResurrect(string.IsNullOrEmpty(Settings.RequiredSource) ? "OnTargetHit" : "OnTargetHit(" + Settings.RequiredSource + ")", Owner, target, proceeded);
				}
			}
			else if (Settings.Heal != null)
			{ 
				// The amount is computed with the owner as healer and the target as receiver.
				float healValue = DamageCalculator.CalcHeal(Settings.Heal, Owner, target);
				target.Health.Heal(healValue);

				if (CombatLogger.Enabled)
				{
					CombatLogger.PutHeal(string.IsNullOrEmpty(Settings.RequiredSource) ? "OnTargetHit" : "OnTargetHit(" + Settings.RequiredSource + ")", Owner, target, healValue);
				}
			}
		}
	}
}
