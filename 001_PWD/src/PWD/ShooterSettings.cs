/*
 * Holds the tuning that ShooterComponent reads; Create builds a new component bound to this
 * settings object.
 */
namespace PWD
{
    public class ShooterSettings : EntityComponentSettings, IWithFilterSettings, IWithSorter
    {
        public UpdateCondition UpdateCondition;
        public string ShooterName;
        public PlayTypes PlayType;
        /// <summary>
        /// Zero or less means no limit on targets per volley.
        /// </summary>
        public int TargetsCount;
        public int Priority;
        public bool ActiveInFog;
        public ModifierGetter ConeAngle;
        public AimingTypes AimingType;
        public float StopAimingDelay;
        public float BlindRange;
        public float Chance;
        public float FailChanceCooldownCoef;
        /// <summary>
        /// Null means shots are never counted or recharged.
        /// </summary>
        public Ammunition Ammunition;
        /// <summary>
        /// Null makes each volley hit its targets directly instead of spawning bullets.
        /// </summary>
        public BulletEntitySettings BulletEntitySettings;

        public EntityFilterSettings FilterSettings { get; set; }
        public EntityComparers[] SortSettings { get; set; }

        public override IEntityComponent Create()
        {
            return new ShooterComponent(this);
        }
    }
}
