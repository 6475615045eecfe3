/*
 * Resolution chosen for a profile conflict: use the server copy or overwrite it with the local
 * one.
 */
namespace PWD
{
    public enum ProfileConflictResolution
    {
        None = 0,
        UseServerProfile,
        OverwriteServerProfileWithLocal
    }
}
