/*
 * Inventory a loot item goes to: cards, runes or essences.
 */
namespace PWD
{
    public enum LootInventoryType
    {
        Cards,
        Runes,
        Essences,
    }
}
