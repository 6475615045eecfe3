/*
 * Applies death effects once per death, found by polling the owner's state on each update. The
 * effects are a kill reward based on the PrimeReward modifier, a reset of the session's magic
 * cooldowns, and modifiers for anti-stealth and underground. When the owner leaves the Dead state,
 * the added modifiers are removed and the death flag clears, so these effects can fire again on a
 * later death.
 */
namespace PWD
{
	public class OnDeadComponentSettings : EntityComponentSettings
	{
		public bool	Reward;
		public bool	AntiStealth;
		public bool	AntiUnderground;
		public bool	ResetMagicCooldown;

		public OnDeadComponentSettings() : base()
		{
		}

		public override IEntityComponent Create()
		{
		    return new OnDeadComponent(this);
		}
	}

	public class OnDeadComponent : EntityComponent<OnDeadComponentSettings>
	{ 
		bool _dead;


		Modifier _antiStealthModifier;
		Modifier _antiUndergroundModifier;

		/// <summary>
		/// This flag is never cleared, so the reward is paid at most once per component, even if
		/// the owner dies again after leaving the Dead state.
		/// </summary>
		bool _rewardGiven;

		public OnDeadComponent(OnDeadComponentSettings settings) : base(settings)
		{
		}

		protected override void OnUpdate(float deltaTime)
		{
			if (!_dead && Owner.State == EntityStates.Dead)
			{
				_dead = true;

				if (Settings.Reward && !_rewardGiven)
				{
					_rewardGiven = true;

					if (Core.SessionManager != null)
					{
						Core.SessionManager.KillReward(Owner, (int)Owner.Modifiers.PrimeReward);
					}

					if (CombatLogger.Enabled)
					{
						CombatLogger.Put("OnDead", Owner, null, "kill reward " + Owner.Modifiers.PrimeReward);
					}
				}

				if (Settings.ResetMagicCooldown)
				{
					if (Core.SessionManager != null)
					{
						Core.SessionManager.ResetMagicCooldowns();
					}

					if (CombatLogger.Enabled)
					{
						CombatLogger.Put("OnDead", Owner, null, "reset magic cooldown");
					}
				}

				if (Settings.AntiStealth)
				{
					_antiStealthModifier = Owner.Modifiers.Add(ModifierTypes.AntiStealth, 1f, ModifierGroups.None);
					if (CombatLogger.Enabled)
					{
						CombatLogger.Put("OnDead", Owner, null, "antistealth");
					}
				}

				if (Settings.AntiUnderground)
				{
					// Adds a -1 Underground value while the owner is dead. It is kept so that
					// exactly this modifier can be removed when the owner leaves the Dead state.
					_antiUndergroundModifier = Owner.Modifiers.Add(ModifierTypes.Underground, -1f, ModifierGroups.None);
					if (CombatLogger.Enabled)
					{
						CombatLogger.Put("OnDead", Owner, null, "antiUnderground");
					}
				}
			}
			else if (Owner.State != EntityStates.Dead && _dead)
			{
				if (_antiStealthModifier != null)
				{
					Owner.Modifiers.Remove(_antiStealthModifier);
					_antiStealthModifier = null;
				}

				if (_antiUndergroundModifier != null)
				{
					Owner.Modifiers.Remove(_antiUndergroundModifier);
					_antiUndergroundModifier = null;
				}

				_dead = false;
			}

		}
	}
}
