/*
 * Declares an empty class with only a parameterless constructor and no fields.
 */
namespace PWD
{
	public class MineServerInfo
	{
		public MineServerInfo()
		{
		}
	}
}
