/*
 * Holds one integer kind constant, Medium, equal to 2.
 */
namespace PWD
{
    public static class MaxHpKind
    {
        public const int Medium = 2;
    }
}
