/*
 * Marker styles for a map point; Active is 0 and so the default.
 */
namespace PWD
{
    /// <summary>
    /// Defines style of displayed map marker.
    /// </summary>
    public enum ShowMapPointType
    {
        Active,         // Normal point.
        Inactive,       // Locked.
        DifficultyUp,   // Increase difficulty: more enemies, special waves, ...
        Alt,
        Show,
        Reset
    }
}
