/*
 * Names the two announcement kinds that IChatManager.SendAnnounce takes: Drop and Craft.
 */
namespace PWD
{
    public enum ChatAnnounceOperation
    {
        Drop,
        Craft
    }
}
