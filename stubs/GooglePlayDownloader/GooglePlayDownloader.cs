// Stand-in for the Google Play expansion-file downloader (nv.GooglePlayDownloader): the installed game carries its data in its own folder, which stands for the main expansion file, so nothing is fetched.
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
            return AppContext.BaseDirectory;
        }

        public static string GetMainOBBPath(string expansionFilePath)
        {
            if (expansionFilePath == null || !Directory.Exists(expansionFilePath))
            {
                return null;
            }
            return expansionFilePath;
        }

        public static void FetchOBB()
        {
            Debug.Log("[GooglePlayDownloader] no expansion file to fetch: the game's data is in " + AppContext.BaseDirectory);
        }
    }
}
