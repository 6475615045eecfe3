/*
 * Returns a new HelpConfig with its default id and an empty page list.
 */
using SharedTypes;

namespace BELVANEX.Help
{
	public static class LocalHelpConfig
	{
		public static HelpConfig Generate()
		{
			var config = new HelpConfig();
			return config;
		}

	}
}
