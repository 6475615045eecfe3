/*
 * How a path repeats at its end: not at all, in a loop, or ping-pong.
 */
namespace PWD
{

    public enum PathLoopTypes
    {
        None,
        Loop,
        PingPong,
        Free = None,
        BoundClose = Free,
        GoToTunnelEnd = Free
    }
}
