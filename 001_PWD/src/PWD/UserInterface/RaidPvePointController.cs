/*
 * Map point view that reports RaidPve, inheriting all other behaviour from PointWithLevelView.
 */
namespace PWD.UserInterface
{
    public class RaidPvePointController : PointWithLevelView
    {
        public override MapPointType MapPointType => MapPointType.RaidPve;
    }
}
