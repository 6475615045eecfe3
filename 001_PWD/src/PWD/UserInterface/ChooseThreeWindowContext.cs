/*
 * Context for the choose-three window. SelectedIndex starts at -1, which means no card has been
 * chosen, and the window treats that as nothing to take.
 */
namespace PWD.UserInterface
{
    public class ChooseThreeWindowContext : WindowContext
    {
        public ChooseThreeWindowContext()
        {
            SelectedIndex = -1;
            AnimOptions = new WindowAnomationOptions
            {
                ShowTint = true,
                TintLayer = 6,
                DisableAllCameras = true,
            };
        }
        public int SelectedIndex { get; set; }

    }
}
