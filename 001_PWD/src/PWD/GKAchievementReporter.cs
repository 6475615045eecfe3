/*
 * Reports achievement progress through Unity's Social API only when the local user is
 * authenticated. Otherwise it logs a skip; after a report it logs the callback's success flag.
 */
using UnityEngine;

namespace PWD
{
	public static class GKAchievementReporter
	{
		public static void ReportAchievement(string achievementId, float percent, bool showBanner)
		{
			if (!Social.localUser.authenticated)
			{
				Log.Info(LogChannels.Client, "Achievement {0} at {1}% not reported: not signed in", achievementId, percent);
				return;
			}

			Social.Active.ReportProgress(achievementId, percent, success =>
				Log.Info(LogChannels.Client, "Achievement {0} at {1}% reported: {2}", achievementId, percent, success));
		}
	}
}
