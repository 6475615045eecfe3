/*
 * Map point view that reports ReplayablePve, inheriting everything else from PointWithLevelView.
 */
namespace PWD.UserInterface
{
    public class ReplayablePvePointController : PointWithLevelView
    {
        public override MapPointType MapPointType => MapPointType.ReplayablePve;
    }
}
