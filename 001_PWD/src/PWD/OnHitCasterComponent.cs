/*
 * When the owner is hit and not silenced, casts the configured ability on the owner itself,
 * limited by an optional cooldown read from modifiers.
 */
namespace PWD
{
	public class OnHitCasterSettings : EntityComponentSettings, IWithAbilitySettings
	{
		public AbilitySettings AbilitySettings { get; set; }
		public ModifierGetter Cooldown;	

		public OnHitCasterSettings() : base()
		{
		}

		public override IEntityComponent Create()
		{
		    return new OnHitCaster(this);
		}
	}

	public class OnHitCaster : EntityComponent<OnHitCasterSettings>
	{ 
		float _nextCastTime;

		public OnHitCaster(OnHitCasterSettings settings) : base(settings)
		{
		}

		protected override void OnStart()
		{
			if (Settings.Cooldown != null)
			{
				// Starting far in the past lets the first hit pass the cooldown check.
				_nextCastTime = -1000f;
			}
		}

		public override void OnHit(float damageDone)
		{
			if (Owner.Modifiers.Silence)
			{
				return;
			}

			if (Settings.Cooldown != null && _nextCastTime > Timer)
			{ 
				return;
			}

			bool proceeded = Owner.CastAbility(Owner, AbilityId, Settings.AbilitySettings, "OnHitCaster");

			if (proceeded)
			{ 
				// The cooldown starts only when the cast proceeded, so a failed cast can be
				// retried on the next hit.
				if (Settings.Cooldown != null)
				{
					_nextCastTime = Timer + Settings.Cooldown.GetValue(Owner.Modifiers);
				}
			}
		}
	}
}
