/*
 * Carries the event index for the window being opened and sets the window to show with a tint and
 * all cameras disabled.
 */
namespace PWD.UserInterface {
    public class GMTextsWindowContext : WindowContext {
        public GMTextsWindowContext(int eventIndex) {
            EventIndex = eventIndex;
            AnimOptions = new WindowAnomationOptions {
                ShowTint = true,
                TintLayer = 6,
                DisableAllCameras = true
            };
        }

        public int EventIndex { get; private set; }
    }
}
