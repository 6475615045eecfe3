/*
 * Kinds of loot content: fixed items, their Random variants and picks from a list, all explicitly
 * numbered.
 */
namespace PWD
{

    public enum LootContentType
    {
        Card                = 0,
        RandomCard          = 1,
        Rune                = 2,
        RandomRune          = 3,
        EPVERune            = 4,
        Resource            = 5,
        Shards              = 6,
        RandomCardFromList  = 7,
        RandomShardFromList = 8,
    }
}
