/*
 * Kinds of PvP attack message, from regular attacks to group changes and mine level cuts.
 */
namespace PWD
{
    public enum PvpAttackMessageType
    {
        Regular = 0,
        OpponentRefresh,
        GroupChange,
        OpponentMatch,
        SpawnBot,
        GroupMerge,
        ReduceMineLevel
    }
}
