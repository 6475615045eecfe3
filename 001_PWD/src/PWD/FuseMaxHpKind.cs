/*
 * Holds one integer kind constant, Standard, equal to 1.
 */
namespace PWD
{
    public static class FuseMaxHpKind
    {
        public const int Standard = 1;
    }
}
