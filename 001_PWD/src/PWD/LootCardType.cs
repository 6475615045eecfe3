/*
 * Card categories that a loot entry can target, including a combined MagicOrTower.
 */
namespace PWD
{
    public enum LootCardType
    {
        Magic       = 0,
        Tower       = 1,
        Boss        = 2,
        MagicOrTower= 3,
        Crew        = 4
    }
}
