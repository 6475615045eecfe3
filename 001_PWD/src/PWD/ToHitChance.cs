/*
 * Scales a base hit chance by the entity's percentage to-hit bonus.
 */
namespace PWD
{
    public class ToHitChance
    {
        public float BaseChance;

        /// <summary>
        /// Example: base 0.6 with a bonus of 50 gives 0.9.
        /// </summary>
        public float GetChance(EntityModifiers entityModifiers)
        {
            return BaseChance * (1 + entityModifiers.ToHitChanceBonus / 100);
        }
    }
}
