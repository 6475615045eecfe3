// Stand-in for Google Play Games for Unity (GooglePlayGames): a social platform on which nobody is signed in; every call answers through its callback as for a signed-out player.
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        static PlayGamesPlatform _instance;
        static PlayGamesClientConfiguration _configuration;

        PlayGamesPlatform()
        {
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PlayGamesPlatform();
                }
                return _instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            _configuration = configuration;
        }

        public static PlayGamesPlatform Activate()
        {
            if (DebugLogEnabled)
            {
                Debug.Log("[PlayGames] activated" + (_configuration == null ? " without a configuration" : string.Empty) + "; not signed in");
            }
            Social.Active = Instance;
            return Instance;
        }

        public void SignOut()
        {
        }
    }
}
