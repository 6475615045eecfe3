// Stand-in for the Google Play expansion-file downloader (nv.GooglePlayDownloader): off Android no expansion file is needed, the game's data stays in its own folder.
using System;
using System.IO;
using UnityEngine;

namespace nv
{
    public static class GooglePlayDownloader
    {
        public static bool RunningOnAndroid()
        {
            return Application.platform == RuntimePlatform.Android;
        }

        public static string GetExpansionFilePath()
        {
            return RunningOnAndroid() ? null : AppContext.BaseDirectory;
        }

        public static string GetMainOBBPath(string expansionFilePath)
        {
            if (RunningOnAndroid() || expansionFilePath == null || !Directory.Exists(expansionFilePath))
            {
                return null;
            }
            return expansionFilePath;
        }

        public static void FetchOBB()
        {
            Debug.Log("[GooglePlayDownloader] no expansion file to fetch " + (RunningOnAndroid() ? "without the Android downloader" : "off Android"));
        }
    }
}
