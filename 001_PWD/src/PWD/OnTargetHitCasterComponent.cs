/*
 * Casts the configured ability on the hit target after the base class has validated the hit;
 * without ability settings, nothing happens.
 */
namespace PWD
{
	public class OnTargetHitCasterSettings : OnTargetHitComponentSettings, IWithAbilitySettings
	{
		public AbilitySettings AbilitySettings { get; set; }

		public OnTargetHitCasterSettings() : base()
		{
		}

		public override IEntityComponent Create()
		{
		    return new OnTargetHitCaster(this);
		}
	}

	public class OnTargetHitCaster : OnTargetHitComponent<OnTargetHitCasterSettings>
	{
		public OnTargetHitCaster(OnTargetHitCasterSettings settings) : base(settings)
		{
		}
			
		protected override void OnTargetHitAfterValidation(Entity target, UnityEngine.Vector3 targetPosition)
		{
			if (Settings.AbilitySettings != null)
			{
				// The cast is tagged with the required source when one is set, so a source X gives
				// OnTargetHit(X).
				bool proceeded = Owner.CastAbility(target, AbilityId, Settings.AbilitySettings, string.IsNullOrEmpty(Settings.RequiredSource) ? "OnTargetHit" : "OnTargetHit(" + Settings.RequiredSource + ")");
			}
		}
	}
}
