/*
 * Map point for friend PvE that reports MapPointType.FriendPve and overrides the update, enable,
 * click and state hooks with empty bodies, so none of the base versions run through them.
 */
namespace PWD.UserInterface
{
    public class FriendPvePointController : PointWithLevelView
    {
        public override void UpdatePointState(MapPointInfo info, MapPointState state)
        {
        }

        public override MapPointType MapPointType { get { return MapPointType.FriendPve; } }

        protected override void Update()
        {

        }

        public override void ClickEvent()
        {

        }

        protected override void OnEnable()
        {
        }

        protected override void ProcessClick()
        {

        }
    }
}
