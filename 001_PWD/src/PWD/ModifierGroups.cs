/*
 * Ways modifiers combine: mostly sums by source, plus an ability maximum and a fuse add.
 */
namespace PWD
{

    public enum ModifierGroups
    {
        None, 
        UpgradeSum, 
        AbilitySum, 
        RuneSum, 
        AbilityMax, 
        FuseAdd,
        TriggerSum
    }
}
