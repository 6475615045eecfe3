/*
 * A UIController that adds only an empty Reset override.
 */
namespace PWD.UserInterface
{
	public class WatermarkController : UIController
    {		
		public override void Reset()
		{
		}		
    }
	
}
