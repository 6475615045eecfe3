/*
 * Offer setting for players who have not paid yet. It refuses to appear once the profile has any
 * revenue, then applies the base rules, and it can also limit appearance to chosen days of the
 * week.
 */
using System;
using System.Linq;
using PWD;

namespace BELVANEX
{
    public class FirstBuyOfferSetting : ContextOfferSetting
    {
        public DayOfWeek[] DaysOfWeek;
        public override bool CanAppear(PlayerProfile profile, object context)
        {
            if (profile.TotalRevenue > 0)
            {
                if (ContextOfferManager.LogEnabled)
                    Log.Info(LogChannels.Social, $"{Id} cant appear profile TotalRevenue = {profile.TotalRevenue}");
                return false;
            }
            
            var baseResult = base.CanAppear(profile, context);
            
            // The day check runs only when the base rules pass and DaysOfWeek is non-empty, and it
            // reads the local clock through DateTime.Now.
            if (baseResult && DaysOfWeek != null && DaysOfWeek.Length > 0)
            {
                var currentDayOfWeek = DateTime.Now.DayOfWeek;
                if (!DaysOfWeek.Contains(currentDayOfWeek))
                {
                    if (ContextOfferManager.LogEnabled)
                        Log.Info(LogChannels.Social, $"{Id} cant appear currentDayOfWeek = {currentDayOfWeek}");
                    return false;
                }
            }

            return baseResult;
        }
    }
}
