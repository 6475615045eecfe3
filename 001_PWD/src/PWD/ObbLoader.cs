/*
 * On Android, checks that the main expansion file is present and starts fetching it when it is
 * missing; without a usable expansion folder the app quits. Off Android, Load does nothing.
 */
using nv;

namespace PWD
{
    public static class ObbLoader
    {
        public static void Load()
        {
            if (GooglePlayDownloader.RunningOnAndroid())
            {
                string expPath = GooglePlayDownloader.GetExpansionFilePath();
                if (!string.IsNullOrEmpty(expPath))
                {

                    Log.Info(LogChannels.Assets, "ExpansionFilePath path is: " + expPath);
                    string obbPath = GooglePlayDownloader.GetMainOBBPath(expPath);
                    Log.Info(LogChannels.Assets, "OBB path is: " + obbPath);
                    if (obbPath == null)
                    {
                        Log.Info(LogChannels.Assets, "Start fetch obb");
                        GooglePlayDownloader.FetchOBB();
                    }
                }
                else
                {
                    Log.Error(LogChannels.Assets, "No ExpansionFilePath found (some FS problems)");
                    UnityEngine.Application.Quit();
                }
            }
            

        }

        /// <summary>
        /// True when GooglePlayDownloader finds a main OBB under the expansion path; unlike Load,
        /// it does not check the platform first.
        /// </summary>
        public static bool IsObbLoaded()
        {
            string expPath = GooglePlayDownloader.GetExpansionFilePath();
            return GooglePlayDownloader.GetMainOBBPath(expPath) != null;
        }

    }
}
