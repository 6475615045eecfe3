/*
 * Stored loot entry that pairs one card instance with a minigame value, each carrying a member id.
 */
using static Spark;

namespace PWD
{
    public class BonusLootCard
    {
        [Member(1)] public ICardInstance Card;
        [Member(2)] public int MinigameValue;
    }
}
