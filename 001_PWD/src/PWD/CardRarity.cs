/*
 * Rarity values as ints; GetNearRarity caps any rarity at Final.
 */
namespace PWD
{
    public static class CardRarity
    {
        public const int Common = 1;
        public const int Silver = 1;
        public const int Mythic = 6;
        public const int Final = 6;
    }
}
