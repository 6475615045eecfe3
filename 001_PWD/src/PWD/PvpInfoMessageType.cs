/*
 * PvP info message kinds; ReduceMineLevel also appears among the attack message types.
 */
using LitJson;

namespace PWD
{
    public enum PvpInfoMessageType
    {
        None,
        ReduceMineLevel

    }
}
