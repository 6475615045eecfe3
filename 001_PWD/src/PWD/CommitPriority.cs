/*
 * Named integer code for the commit priority Immediate.
 */
namespace PWD
{
    public static class CommitPriority
    {
        public const int Immediate = 0;
    }
}
