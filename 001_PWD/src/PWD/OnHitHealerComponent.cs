/*
 * When the owner is hit and not silenced, heals it by an amount computed from the Heal settings,
 * with the owner as both healer and target, limited by an optional cooldown.
 */
namespace PWD
{
	public class OnHitHealerSettings : EntityComponentSettings
	{
		public Heal Heal;

		public ModifierGetter Cooldown;

		public OnHitHealerSettings() : base()
		{
		}

		public override IEntityComponent Create()
		{
			return new OnHitHealer(this);
		}
	}

	public class OnHitHealer : EntityComponent<OnHitHealerSettings>
	{
		float _nextCastTime;

		public OnHitHealer(OnHitHealerSettings settings) : base(settings)
		{
		}

		protected override void OnStart()
		{
			if (Settings.Cooldown != null)
			{
				_nextCastTime = -1000f;
			}
		}

		public override void OnHit(float damageDone)
		{
			if (Owner.Modifiers.Silence)
			{
				return;
			}

			if (Settings.Cooldown != null)
			{
				if (_nextCastTime > Timer)
				{ 
					return;
				}
				// The cooldown starts before the heal is computed, whatever amount the heal turns
				// out to be.
				_nextCastTime = Timer + Settings.Cooldown.GetValue(Owner.Modifiers);
			}

			float healValue = DamageCalculator.CalcHeal(Settings.Heal, Owner, Owner);
			Owner.Health.Heal(healValue);

			if (CombatLogger.Enabled)
			{
				CombatLogger.PutHeal("OnHit", Owner, Owner, healValue);
			}
		}
	}
}
