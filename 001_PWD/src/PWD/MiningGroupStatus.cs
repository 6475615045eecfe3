/*
 * Mining group kinds: Common is 0 and Child follows as 1.
 */
namespace PWD
{
    public enum MiningGroupStatus {
        Common = 0,
        Child
    }
}
