/*
 * Display status of a map point, from hidden through bonus and regular to the next story point.
 */
namespace PWD
{
    /// <summary>
    /// Defines is visible point state.
    /// </summary>
    public enum MapPointStatus
    {
        None,       // Hidden
        New,        // First visit to the point is a bonus.
        Normal,     // Regular pve
        CanReset,   // First visit to the point.
        Next        // Next point in the story.
    }
}
