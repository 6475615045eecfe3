/*
 * Named integer code for the origin of a rune sale commit.
 */
namespace PWD
{
    public static class CommitOrigin
    {
        public const int RuneSell = 10;
    }
}
