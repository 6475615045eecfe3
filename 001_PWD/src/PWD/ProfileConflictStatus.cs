/*
 * Names the no-conflict value of ProfileConflict as NoConflict.
 */
namespace PWD
{
    public static class ProfileConflictStatus
    {
        public const ProfileConflict NoConflict = ProfileConflict.None;
    }
}
