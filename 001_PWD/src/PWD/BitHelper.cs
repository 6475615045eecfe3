/*
 * Swaps the high and low halves of a long or int; the mask removes sign bits copied in by the
 * arithmetic shift.
 */
namespace PWD
{
    public static class BitHelper
    {
        public static long RotatingLong(long l)
        {
            return ((l >> 32) & 0x00000000FFFFFFFF) | (l << 32);
        }

        public static int RotatingInt(int i)
        {
            return ((i >> 16) & 0x0000FFFF) | (i << 16);
        }
    }
}
