/*
 * Holds only an untagged Platform integer and a parameterless constructor.
 */
namespace PWD
{
	public class PremiumSubscriptionInfo
	{
		public int Platform;

		public PremiumSubscriptionInfo()
		{
		}
	}
}
