
/*
 * Carries the event id and the roll event's centred item for the events window, plus tint and
 * camera options for opening it. The controller reopens with this same instance, so a stored
 * centred item survives a reopen.
 */
namespace PWD.UserInterface
{
    public class GMEventsWindowContext : WindowContext
    {
        public GMEventsWindowContext(int eventId)
        {
            EventId = eventId;
            RollEventCenteredItem = 0;

            AnimOptions = new WindowAnomationOptions
            {
                ShowTint = true,
                TintLayer = 6,
                DisableAllCameras = true,
            };
        }

        public int EventId { get; private set; }

        public int RollEventCenteredItem { get; private set; }

        public void RollEventUpdateContext(int centeredItem)
        {
            RollEventCenteredItem = centeredItem;
        }
    }
}
