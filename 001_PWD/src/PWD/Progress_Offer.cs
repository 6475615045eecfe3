/*
 * Matches a progress offer against a single progress event. The args carry a reached level, a won
 * level or a completed scenario, with int.MaxValue, an empty string and None meaning unset.
 * CanAppear compares the first criterion that is set on both the setting and the args.
 */
using BELVANEX;
namespace PWD
{
    public class ProgressOfferArgs
    {
        public int PlayerLevelReached = int.MaxValue;
        public string LevelWon = string.Empty;
        public ProfileRegistryKeys ScenarioCompleted;
    }

    public class ProgressOfferSetting : ContextOfferSetting
    {
        public ProfileRegistryKeys ScenarioToComplete;
        public string LevelToWin = string.Empty;

        public ProgressOfferSetting()
        {
        }

        public override bool CanAppear(PlayerProfile profile, object context)
        {
            var result = base.CanAppear(profile, context);
            if (result == false)
            {
                return false;
            }

            var arg = context as ProgressOfferArgs;
            if (arg == null)
            {
                if (ContextOfferManager.LogEnabled) { Log.Info(LogChannels.Offers, "{0} cant appear arg == null", Id); }

                return false;
            }

            // Checks run in order and the first one that applies decides the result. With
            // AppearLevel 10 and PlayerLevelReached 12 the answer is false even if LevelWon would
            // match. AppearLevel 0 or int.MaxValue turns this check off.
            if (AppearLevel != int.MaxValue && AppearLevel != 0 && arg.PlayerLevelReached != int.MaxValue)
            {
                return AppearLevel == arg.PlayerLevelReached;
            }
                
            if (LevelToWin != string.Empty && arg.LevelWon != string.Empty)
            {
                return LevelToWin.Equals(arg.LevelWon);
            }
            if (ScenarioToComplete != ProfileRegistryKeys.None && arg.ScenarioCompleted != ProfileRegistryKeys.None)
            {
                return ScenarioToComplete == arg.ScenarioCompleted;
            }

            // Reached when no criterion is set on both the setting and the args.
            return false;
        }
    }
}
