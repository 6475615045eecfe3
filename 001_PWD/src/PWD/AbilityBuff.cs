/*
 * Timed buff that applies its modifiers on init and removes itself once the owner's timer passes
 * expiry; owner death is handled first, by Settings.OnDeadBehavior, and subclasses add per-frame
 * logic in OnUpdate.
 */
namespace PWD
{
    public class AbilityBuff : Ability
    {
        private float _removeTime;
        private OnDeadBehaviors _onDead;

        public AbilityBuff(AbilitySettings settings, Entity caster) : base(settings, caster)
        {
        }

        protected override void OnInit()
        {
            var du = GetDuration();
            // Expiry is absolute on the owner's timer: duration 3 at Timer 10 gives 13, while a
            // duration of 0 or less gives -1, meaning no timed removal.
            _removeTime = du > 0f ? Owner.Timer + du : -1f;

            UpdateModifiers(Settings.Modifiers, Settings.DependentModifiers);

            _onDead = Settings.OnDeadBehavior;
        }

        public override void Update(float deltaTime)
        {
            if (Owner.State == EntityStates.Dead)
            {
                if (_onDead == OnDeadBehaviors.None)
                {
                    Owner.RemoveAbility(this);
                    return;
                }
                // Stay returns before the expiry check, so a dead owner keeps the buff and
                // OnUpdate stops running.
                if (_onDead == OnDeadBehaviors.Stay)
                    return;
                if (_onDead == OnDeadBehaviors.CallTargetHit)
                {
                    if (Caster != null && Caster.State != EntityStates.PendingDestroy)
                        Caster.OnTargetHit(Owner, Owner.View.MainTransform.position, Settings.SourceName);

                    Owner.RemoveAbility(this);
                    return;
                }
            }
            if (_removeTime >= 0f && _removeTime <= Owner.Timer)
            {
                // When the setting asks, expiry waits while the owner is silenced or stunned and
                // is retried each update.
                if (!(Settings.DontRemoveUnderSilenceOrStun && (Owner.Modifiers.Silence || Owner.Modifiers.Stun)))
                {
                    Owner.RemoveAbility(this);
                    return;
                }
            }
            
            OnUpdate(deltaTime);
        }

        protected virtual void OnUpdate(float deltaTime)
        {
        }
    }
}
