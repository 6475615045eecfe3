namespace PWD
{
    /// <summary>
    /// Base settings from which each entity component is built through Create;
    /// OnTargetHitComponentSettings adds a target filter and a required source string.
    /// </summary>
    public abstract class EntityComponentSettings
    {
        public bool UsePrivateTimer;
        public bool ActiveAlways;
        public abstract IEntityComponent Create();
        public bool Exists = true;

        /// <summary>
        /// Returns null unless a subclass that holds nested entity settings overrides it.
        /// </summary>
        public virtual EntitySettings[] GetEntitySettings() { return null; }
    }

    public abstract class OnTargetHitComponentSettings : EntityComponentSettings, IWithFilterSettings, IWithRequiredSource
    {
        public EntityFilterSettings FilterSettings { get; set; }
        public string RequiredSource { get; set; }
    }
}
