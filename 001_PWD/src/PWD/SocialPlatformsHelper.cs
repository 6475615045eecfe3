/*
 * Wraps Unity's Social API around Google Play Games: Init activates Play Games as Social.Active,
 * and Login, Logout and IsAuthenticated then go through Social.localUser. On success, Login writes
 * the user's social id into the player profile. A flag kept in PlayerPrefs remembers a cancelled
 * sign-in or a logout, so TryLoginWithUserRefuseCheck can skip automatic sign-in across restarts.
 * The static constructor sets Type to GooglePlay.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace PWD
{
    public static class SocialPlatformsHelper
    {
        public static SocialNetwork Type { get; private set; }
        private const string WasSignInCanceledKey = "WasSignInCanceled";
        
        static SocialPlatformsHelper()
        {
            Type = SocialNetwork.GooglePlay;
        }

        public static void Init()
        {
            InitIfGooglePlay();
            InitIfGameCenter();
            InitIfSteam();
        }

        private static void InitIfGooglePlay()
        {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.DebugLogEnabled = true;
            Social.Active = PlayGamesPlatform.Activate();            
        }

        private static void InitIfGameCenter()
        {
        }

        private static void InitIfSteam()
        {
        }

        public static void Login(System.Action<bool> callback = null)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    // The id is stored under GooglePlay on Android and under GameCenter on iOS; on
                    // other platforms a successful login records no id.
                    if (Application.platform == RuntimePlatform.Android)
                        Core.PlayerProfile.SetSocialId(SocialNetwork.GooglePlay, Social.localUser.id);
                    else if (Application.platform == RuntimePlatform.IPhonePlayer)
                        Core.PlayerProfile.SetSocialId(SocialNetwork.GameCenter, Social.localUser.id);

                    Log.Info(LogChannels.Social, "Social: authenticated: " + Social.localUser.userName);
					WasSignInCanceledByUser = false;
                }
                else
                {
                    Log.Warning(LogChannels.Social, "Social: failed user authentication");
                    // A failure that was not a cancellation leaves the flag as it was.
                    if (GooglePlayGames.Native.NativeClient.WasSignInCanceled)
                    {
                        WasSignInCanceledByUser = true;
                    }
                }
                if (callback != null)
                {
                    callback(success);
                }
            });
        }

        public static void TryLoginWithUserRefuseCheck(Action<bool> callback = null)
        {
            if (WasSignInCanceledByUser)
            {
                Log.Info(LogChannels.Social, "Social: skipping sign in (user canceled log in before): " + Social.localUser.userName);
                if (callback != null)
                    callback(false);
                return;
            }
            Login(callback);
        }

        public static void Logout()
        {
            if (Social.localUser.authenticated)
            {
                // Marking the sign-in as cancelled stops TryLoginWithUserRefuseCheck from signing
                // the user back in; only a later successful Login clears the flag.
                WasSignInCanceledByUser = true;
                PlayGamesPlatform.Instance.SignOut();
            }

            if (Application.platform == RuntimePlatform.Android)
                Core.PlayerProfile.SetSocialId(SocialNetwork.GooglePlay, string.Empty);
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                Core.PlayerProfile.SetSocialId(SocialNetwork.GameCenter, string.Empty);
        }

        public static bool IsAuthenticated { get { return Social.localUser.authenticated; } }
		
        /// <summary>
        /// A missing key reads as 0, so the flag starts false; the setter saves at once so the
        /// value survives a restart.
        /// </summary>
        private static bool WasSignInCanceledByUser { get { return PlayerPrefs.GetInt(WasSignInCanceledKey, 0) != 0; }
            set { PlayerPrefs.SetInt(WasSignInCanceledKey,  value ? 1 : 0);  PlayerPrefs.Save(); } 
		}
    }
}
