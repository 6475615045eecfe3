/*
 * Extends Heal's value settings with the type of damage dealt.
 */
namespace PWD
{
    public class Damage : Heal
    {
        public DamageTypes DamageType;
    }
}
