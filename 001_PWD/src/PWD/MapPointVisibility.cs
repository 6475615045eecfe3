/*
 * Visibility levels for a map point; the profile's SetPointVisibility sets them together with a
 * PointVisibilityReason.
 */
namespace PWD
{
    /// <summary>
    /// Defines visibility of map point.
    /// </summary>
    public enum MapPointVisibility
    {
        Locked,         // Not visible.
        Unlocked,       // Visible but not completed - for ctrl-u navigation.
        Visible,        // Unknown creeps and skills.
        VisibleDeactive, // If point was visible but cannot proceed due to not enough primes.
        Absent
    }
}
