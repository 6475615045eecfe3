/*
 * Provides the shared base for Facebook integration behind Unity's ISocialPlatform. Concrete
 * subclasses supply initialization, token access, user and image loading and feed posting, and
 * this class builds the game-level flows on top of them. AuthAndLoadFriends chains the local
 * user's Authenticate and LoadFriends and writes the results into a PlayerProfile. LoadUsers fans
 * out to LoadUser and gathers the replies. The nested FacebookUser is a plain profile record, and
 * FacebookLocalUser adds the authenticated flag and friend array that subclasses change on login,
 * friend loading and logout. The base never assigns localUser, so a subclass must set it before
 * these flows run, because they call or cast it directly.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
#endregion

namespace PWD
{

    public abstract class FacebookPlatform : ISocialPlatform
    {
        /// <summary>
        /// Access token of the current session as each subclass reads it; it can be null or empty
        /// when nobody is signed in.
        /// </summary>
        public abstract string CurrentToken{ get; }

        /// <summary>
        /// Being a const, this value is compiled into every caller, so changing it requires those
        /// callers to be rebuilt.
        /// </summary>
        public const bool IsSharingEnabled = false;
        protected const string AppLinkCaption = "Defenders 2";

        /// <summary>
        /// Filter passed to the app-request dialog by the mobile subclass. It is static and
        /// writable, so setting it to null removes the filter for every later invite.
        /// </summary>
        public static string InviteFilter = "app_non_users";

        /// <summary>
        /// Link target that the short PostFeed overload fills in for every post.
        /// </summary>
        protected string AppLink
        {
            get{ return "http://game.example/"; }
        }

        #region ISocialPlatform

        /// <summary>
        /// Gets the local user.
        /// </summary>
        /// <value>The local user.</value>
        public ILocalUser localUser { get; protected set; }

        public abstract void Init(Action<bool> OnInitCompleted = null);

        /// <summary>
        /// Finds or creates an IUserProfile from an id.
        /// </summary>
        /// <returns>The user.</returns>
        /// <param name="userID">the user id.</param>
        /// <param name="callback">the callback.</param>
        public abstract void LoadUser(string userID, Action<IUserProfile> callback);

        /// <summary>
        /// Finds or creates an Texture2D from an id.
        /// </summary>
        /// <returns>The user image.</returns>
        /// <param name="fbId">Facebook id or pageId.</param>
        /// <param name="callback">the callback.</param>
        public abstract void LoadUserImage(string fbId, Action<bool, Texture2D> callback);

        public abstract void PostFeed(string link, string linkName, string linkCaption, string linkDescription, string picture, Action<bool> callback = null);

        /// <summary>
        /// Logout the specified profile.
        /// </summary>
        /// <param name="profile">Profile.</param>
        public virtual void Logout(PlayerProfile profile)
        {
            (localUser as FacebookLocalUser).Logout();
            // Clears the stored Facebook id after the local user's session is torn down, so the
            // profile no longer refers to the signed-out account.
            profile.SetSocialId(SocialNetwork.Facebook, String.Empty);
        }

        /// <summary>
        /// Calls callback exactly once on either branch. On failed authentication it fires at once;
        /// otherwise it fires after the friend request finishes, whether that request succeeds or
        /// not. The method is virtual so a subclass can add a guard first, as the mobile subclass
        /// does for an uninitialized SDK.
        /// </summary>
        public virtual void AuthAndLoadFriends(PlayerProfile profile, Action callback)
        {
            localUser.Authenticate(result =>
                {
                    if (result)
                    {
                        // The connection event, login task and social id are recorded before
                        // friends are requested, so they stay in place even if the friend load
                        // fails.
                        profile.StatisticProvider.FacebookConnectedEvent();
                        profile.TaskManager.FacebookLogin();
                        profile.SetSocialId(SocialNetwork.Facebook, localUser.id);

                        localUser.LoadFriends(result2 =>
                            {
                                if (result2)
                                {
                                    // Only friend ids reach the profile. When the friend load
                                    // fails, the profile's friend list is left as it was.
                                    profile.UpdatePlayingFacebookFriends(
                                        localUser.friends.Select(f => f.id).ToList()
                                    );
                                }

                                if (callback != null)
                                {
                                    callback();
                                }
                            });
                    } else
                    {
                        if (callback != null)
                        {
                            callback();
                        }
                    }
                });
        }

        /// <summary>
        /// The as-cast means the user passed in must be a FacebookLocalUser; any other type leaves
        /// a null reference here.
        /// </summary>
        public virtual void SelectFriends(ILocalUser user, Action<IUserProfile[]> callback)
        {
            (user as FacebookLocalUser).SelectFriends(callback);
        }

        /// <summary>
        /// Fills in the fixed app link and caption and forwards to the abstract six-argument
        /// PostFeed.
        /// </summary>
        public virtual void PostFeed(string linkName, string linkDescription, string picture, Action<bool> callback = null)
        {
            PostFeed(AppLink, linkName, AppLinkCaption, linkDescription, picture, callback);
        }

        /// <summary>
        /// Finds or creates IUserProfiles from ids.
        /// </summary>
        /// <returns>The users.</returns>
        /// <param name="userIDs">an array of user ids.</param>
        /// <param name="callback">the callback.</param>
        public virtual void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            // Profiles are added in the order the loads complete, not the order of userIDs. The
            // callback fires once the list reaches the requested count; for example, with three
            // ids it fires after the third reply. Duplicate ids are loaded separately and each one
            // adds an entry.
            List<IUserProfile> result = new List<IUserProfile>();
            int count = userIDs.Length;
            // With no ids the loop below never runs, so the callback must be fired here or it
            // would never be called.
            if (count == 0 && callback != null)
            {
                callback(result.ToArray());
            }
            for (int i = 0; i < userIDs.Length; i++)
            {
                LoadUser(userIDs[i], user =>
                    {
                        result.Add(user);
                        // The count check depends on every LoadUser call answering exactly once.
                        // If any load never calls back, the combined callback never fires.
                        if (result.Count == count && callback != null)
                        {
                            callback(result.ToArray());
                        }
                    });
            }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            throw new NotImplementedException();
        }

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            throw new NotImplementedException();
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            throw new NotImplementedException();
        }

        public IAchievement CreateAchievement()
        {
            throw new NotImplementedException();
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            throw new NotImplementedException();
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            throw new NotImplementedException();
        }

        public ILeaderboard CreateLeaderboard()
        {
            throw new NotImplementedException();
        }

        public void ShowAchievementsUI()
        {
            throw new NotImplementedException();
        }

        public void ShowLeaderboardUI()
        {
            throw new NotImplementedException();
        }

        public void Authenticate(ILocalUser user, Action<bool> callback)
        {
            // The concrete local-user subclass decides how login happens; this only forwards the
            // callback to it.
            user.Authenticate(callback);
        }

        public void Authenticate(Action<bool, string> callback)
        {
            throw new NotImplementedException();
        }

        public void LoadFriends(ILocalUser user, Action<bool> callback)
        {
            // Forwards to the user object, which fills its own friends array before calling back.
            user.LoadFriends(callback);
        }

        public void LoadScores(ILeaderboard board, Action<bool> callback)
        {
            throw new NotImplementedException();
        }

        public bool GetLoading(ILeaderboard board)
        {
            throw new NotImplementedException();
        }

        public void Authenticate(ILocalUser user, Action<bool, string> callback)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region FacebookUser

        /// <summary>
        /// Plain settable profile record used for friends, loaded users and friend-picker results.
        /// id is virtual so the local-user subclasses can compute it from session state instead of
        /// storing it.
        /// </summary>
        protected class FacebookUser : IUserProfile
        {
            #region IUserProfile implementation

            public string userName{ get; set; }

            public virtual string id{ get; set; }

            public bool isFriend{ get; set; }

            public UserState state{ get; set; }

            public Texture2D image{ get; set; }

            #endregion
        }

        #endregion

        #region FacebookLocalUser

        /// <summary>
        /// Adds session state to the profile record. Subclasses set _authenticated on login and
        /// logout and replace _friends whenever friends load.
        /// </summary>
        protected abstract class FacebookLocalUser : FacebookUser, ILocalUser
        {
            public const string FRIEND_SELECTOR_MSG = "Come and Play This Game!";
            public const string FRIEND_SELECTOR_TITLE = "My Game Invitation For Facebook Friend";

            /// <summary>
            /// Read permissions the mobile subclass requests at login. The array is static and
            /// writable, so any change applies to every later login.
            /// </summary>
            public static string[] Permissions = new string[]{ "public_profile", "user_friends" };

            protected bool _authenticated;

            /// <summary>
            /// Starts as an empty array rather than null, so friends can be enumerated before any
            /// load has happened.
            /// </summary>
            protected FacebookUser[] _friends = new FacebookUser[0];

            #region ILocalUser implementation
            /// <summary>
            /// Authenticate the local user with the cloud service.
            /// </summary>
            /// <param name="callback">Callback.</param>
            public abstract void Authenticate(Action<bool> callback);

            public abstract void Authenticate(Action<bool, string> callback);

            /// <summary>
            /// Retrieves the user's friends and makes them available via ILocalUser.friends.
            /// </summary>
            /// <param name="callback">Callback.</param>
            public abstract void LoadFriends(Action<bool> callback);

            /// <summary>
            /// Gets a value indicating whether this instance is authenticated.
            /// </summary>
            /// <value><c>true</c> if authenticated; otherwise, <c>false</c>.</value>
            public abstract bool authenticated{ get; }

            /// <summary>
            /// Gets the friends.
            /// </summary>
            /// <value>The friends.</value>
            public virtual IUserProfile[] friends{ get { return _friends; } }

            /// <summary>
            /// Gets a value indicating whether this instance is underage.
            /// </summary>
            /// <value><c>true</c> if underage; otherwise, <c>false</c>.</value>
            public abstract bool underage{ get; }

            #endregion

            protected FacebookLocalUser()
            {
            }
            #region FacebookLocalUser implementation

            #region IFacebookLocalUser implementation

            /// <summary>
            /// The subclass decides where the token comes from; the protected setter limits changes
            /// to the local user itself.
            /// </summary>
            public abstract string Token{ get; protected set; }

            public abstract void UpdateUserName();

            public abstract void UpdateUserImage();

            public abstract void SelectFriends(Action<IUserProfile[]> callback);

            public abstract void Logout();
            #endregion
            #endregion
        }

        #endregion
    }
}
