/*
 * Health settings: a starting HP coefficient, a health bar duration of 3 by default, and a bar
 * display mode that defaults to SetFromTimer. Create builds a HealthComponent from them.
 */
namespace PWD
{ 
    public class HealthComponentSettings : EntityComponentSettings
    {
        public float StartHPCoef = 1f;
        public float HealthBarDuration = 3f;
        private HealthBarDisplayMode _healthBarMode = HealthBarDisplayMode.SetFromTimer;

        public HealthComponentSettings()     {
        }

        public HealthBarDisplayMode HealthBarMode
        {
            get { return _healthBarMode; }
            set { _healthBarMode = value; }
        }

        public override IEntityComponent Create()
        {
            return new HealthComponent(this);
        }
    }
}
