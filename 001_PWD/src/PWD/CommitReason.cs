/*
 * Named integer code for the reason of a rune sell commit.
 */
namespace PWD
{
    public static class CommitReason
    {
        public const int ReasonProfileMagicRuneSell = 10;
    }
}
