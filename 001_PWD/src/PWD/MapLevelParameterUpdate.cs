/*
 * Pairs a map level parameter with a new value and a difficulty mode.
 */
namespace PWD
{
	public class MapLevelParameterUpdate
	{
		public MapLevelParameter Parameter;
		public SecureInt Value = 0;
		public DifficultyMode DifficultyMode;
	}
}
