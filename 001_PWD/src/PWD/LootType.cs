/*
 * Loot sources: none, booster, random card or league reward.
 */
namespace PWD
{
    public enum LootType
    {
        NONE,
        BOOSTER,
        RANDOM_CARD,
        LEAGUE_REWARD
    }
}
