/*
 * Makes an offer appear only when the base setting allows it and Client.IsOBMENOOperator is true;
 * the context argument matters only to the base check.
 */
using BELVANEX;
namespace PWD
{
    public class ObmenoOfferSetting : ContextOfferSetting
    {
        public ObmenoOfferSetting()
        {
        }

        public override bool CanAppear(PlayerProfile profile, object context)
        {
            var result = base.CanAppear(profile, context);
            if (result)
            {
                var isObmeno = Client.IsOBMENOOperator;
                if (isObmeno == false)
                {
                    if (ContextOfferManager.LogEnabled) { Log.Info(LogChannels.Offers, "{0} cant appear IsOBMENOOperator = {1}", Id, Client.IsOBMENOOperator); }

                    return false;
                }
                return true;
            }
            return false;
        }
    }
}
