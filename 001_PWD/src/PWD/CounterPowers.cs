/*
 * Levels No through Strong are 0 to 4, and Minor is an alias of Low, so both equal 1.
 */
namespace PWD
{
    public enum CounterPowers
    {
        No,
        Low,
        NoNorm,
        Norm,
        Strong,
        Minor = Low
    }
}
