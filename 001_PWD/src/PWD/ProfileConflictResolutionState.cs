/*
 * Names the no-conflict value of ProfileConflict as None.
 */
namespace PWD
{
    public static class ProfileConflictResolutionState
    {
        public const ProfileConflict None = ProfileConflict.None;
    }
}
