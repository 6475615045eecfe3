/*
 * Holds plain tuning values for tornado, wind and carrier behaviour. None of these classes
 * contains logic; other code reads their fields.
 */
namespace PWD
{
    public class TornadoSettings
    {
        public float AffectChance;
        public float AffectMinTime;
        public float AffectMaxTime;
        public float ThrowMaxRange;
        public float InPathHitChance;
    }

    public class WindSettings
    {
        public float MissChance;
    }

    public class CarrierSettings
    {
        public float StopTimeAfterDropPrime;
    }


}
