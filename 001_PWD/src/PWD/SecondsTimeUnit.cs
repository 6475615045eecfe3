/*
 * Whole number of seconds wrapped as its own struct type.
 */
namespace PWD
{
    public struct SecondsTimeUnit
    {
        public readonly int Seconds;

        public SecondsTimeUnit(int seconds)
        {
            Seconds = seconds;
        }
    }
}
