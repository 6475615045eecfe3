/*
 * Makes the help window show a tint on layer 6 and disable all cameras.
 */
namespace PWD.UserInterface
{
	public class HelpWindowContext : WindowContext
	{
		public HelpWindowContext()
		{
			this.AnimOptions = new WindowAnomationOptions
			{
				ShowTint = true,
				TintLayer = 6,
				DisableAllCameras = true
			};
		}
	}
}
