/*
 * Kinds of conflict between the local and the server profile; None is 0.
 */
namespace PWD
{
    public enum ProfileConflict
    {
        None = 0,
        ServerOverwritesLocalProfile,
        UserChooseProfile
    }
}
