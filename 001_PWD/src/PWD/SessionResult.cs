/*
 * None is the default 0, and Restart is a result distinct from Loss.
 */
namespace PWD
{
    /// <summary>
    /// Mark story point on the map as passed or uncomplete.
    /// </summary>
    public enum SessionResult
    {
        None,
        Win,
        Loss,
        Aborted,
        Restart
    }
}
