/*
 * Four bullet kinds: Target, Direction, Point and Zone.
 */
namespace PWD
{
    public enum BulletTypes
    {
        Target,
        Direction,
        Point,
        Zone
    }
}
