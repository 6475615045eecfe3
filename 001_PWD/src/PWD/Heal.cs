/*
 * Adds a FromTarget switch to a ModifierGetter-based healing amount.
 */
namespace PWD
{
    public class Heal : ModifierGetter
    {
        public bool FromTarget;
    }
}
