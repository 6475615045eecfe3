/*
 * PvP info message kinds; ReduceMineLevel also appears among the attack message types.
 */

namespace PWD
{
    public enum PvpInfoMessageType
    {
        None,
        ReduceMineLevel

    }
}
