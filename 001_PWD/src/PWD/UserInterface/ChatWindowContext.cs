/*
 * Window context asking for a background tint and all cameras disabled.
 */
namespace PWD.UserInterface
{
	public class ChatWindowContext : WindowContext
	{
		public ChatWindowContext()
		{
			AnimOptions = new WindowAnomationOptions()
			{
				ShowTint = true,
				TintLayer = 6,
				DisableAllCameras = true
			};
		}
	}
}
