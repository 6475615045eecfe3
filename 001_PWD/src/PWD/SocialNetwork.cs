/*
 * None is -1, so this enum's default value 0 is Facebook.
 */
namespace PWD
{
    public enum SocialNetwork
    {
        None = -1,
        Facebook = 0,
        GameCenter = 1,
        GooglePlay = 2,
        Steam = 3
    }
}
