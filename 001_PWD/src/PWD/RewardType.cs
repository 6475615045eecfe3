/*
 * Reward kinds: resource or regular.
 */
namespace PWD
{

    public enum RewardType
    {
        Resource,
        Regular,
        LostItem
    }
}
