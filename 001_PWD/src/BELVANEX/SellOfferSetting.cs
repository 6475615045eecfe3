/*
 * Offer setting gated by an optional context: with NeedContext null only the base rules apply;
 * otherwise the context's string form must match it first.
 */
using PWD;
namespace BELVANEX
{
    public class SellOfferSetting : ContextOfferSetting
    {
        public string NeedContext;
        
        public override bool CanAppear(PlayerProfile profile, object context)
        {
            if (NeedContext == null)
                return base.CanAppear(profile, context);

            // A null or non-matching context is logged and rejected without checking the base
            // rules.
            if (context != null && context.ToString() == NeedContext)
                return base.CanAppear(profile, context);

            if (ContextOfferManager.LogEnabled)
                Log.Info(LogChannels.Social, $"{Id} cant appear context = {context}");
            return false;
        }
    }
}
