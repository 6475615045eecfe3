/*
 * Map point view that reports Endless, inheriting all other behaviour from PointWithLevelView.
 */
namespace PWD.UserInterface
{
    public class EndlessPointController : PointWithLevelView
    {
        public override MapPointType MapPointType => MapPointType.Endless;
    }
}
