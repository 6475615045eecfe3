/*
 * Implements the Facebook platform on top of the Facebook Unity SDK's static FB API. Login,
 * logout, friend loading, the friend picker, feed posting and AuthAndLoadFriends first check
 * FB.IsInitialized. If the SDK is not ready, each of them returns at once with a failure or empty
 * result, so Init has to finish before they do anything. The nested local user reads its id and
 * token from the SDK's current access token instead of storing them. It keeps its own
 * _authenticated flag, which only counts while the SDK also reports a login. Profiles, friends and
 * pictures come from Graph API requests, whose results fill FacebookUser records or are passed to
 * callbacks.
 */
#region Using Statement
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook.Unity;
#endregion

namespace PWD
{
    public class FacebookPlatformMobile : FacebookPlatform
    {
        #region FacebookLocalUserMobile

        class FacebookLocalUserMobile : FacebookPlatform.FacebookLocalUser
        {
            public FacebookLocalUserMobile()
            {
            }

            #region FacebookLocalUserMobile overrides

            public override string id
            { 
                // Read live from the SDK's current access token, so the value is null when no
                // token exists and follows the SDK session without any assignment here.
                get { return AccessToken.CurrentAccessToken != null ? AccessToken.CurrentAccessToken.UserId : null; }
            }

            #region FacebookLocalUser implementation

            /// <summary>
            /// The token also comes from the SDK, and the setter body is empty, so assigning
            /// through it has no effect.
            /// </summary>
            public override string Token
            {
                get
                { 
                    return AccessToken.CurrentAccessToken != null ? AccessToken.CurrentAccessToken.TokenString : null;
                }
                protected set
                {
                }
            }

            public override void UpdateUserName()
            {
                // Fire-and-forget: userName is filled in when the reply arrives. It stays
                // unchanged if the request errors or the user has logged out in the meantime.
                FB.API("/me?fields=name", HttpMethod.GET, result =>
                    {  
                        if (result.Error == null && FB.IsLoggedIn)
                        {
                            var dict = result.ResultDictionary;
                            userName = dict["name"].ToString();
                        }  
                    });
            }

            public override void UpdateUserImage()
            {
                // Asks for a 160x160 picture. image is replaced only if the request succeeds while
                // the user is still logged in.
                var query = "/me/picture?width=160&height=160";
                FB.API(query, HttpMethod.GET, result =>
                    {
                        if (result.Error == null && FB.IsLoggedIn)
                        {
                            image = result.Texture;
                        }  
                    });
            }

            public override void SelectFriends(Action<IUserProfile[]> callback)
            {
                // Without an initialized SDK, the callback receives an empty array and no dialog
                // is shown.
                if (!FB.IsInitialized)
                {
                    if (callback != null)
                    {
                        callback(new IUserProfile[0]);
                    }
                    return;
                }

                // A null InviteFilter sends no filter list at all; otherwise the single filter
                // string is wrapped in a one-item list.
                List<object> filter = null;
                if (InviteFilter != null)
                {
                    filter = new List<object>();
                    filter.Add(InviteFilter);
                }
                FB.AppRequest(
                    message: FRIEND_SELECTOR_MSG,
                    filters: filter,
                    data: "{}",
                    title: FRIEND_SELECTOR_TITLE,
                    callback: result =>
                    {
                        // An error and a reply with no recipients both produce an empty array, so
                        // the array alone does not tell the caller which one happened.
                        var friends = new List<IUserProfile>();

                        if (result.Error != null)
                        {
                            Log.Warning(LogChannels.Social, "SelectFriends Error: {0}", result.Error);
                        }
                        else
                        {
                            Log.Warning(LogChannels.Social, "SelectFriends Text: {0}", result.RawResult);

                            if (result.To != null)
                            {
                                foreach (var id in result.To)
                                {
                                    // Chosen recipients come back as bare ids, so these records
                                    // carry only id and leave userName null.
                                    friends.Add(new FacebookUser() { id = id });
                                }
                            }
                        }

                        Log.Warning(LogChannels.Social, "SelectFriends Count: {0}", friends.Count);

                        if (callback != null)
                        {
                            callback(friends.ToArray());
                        }
                    });
            }

            public override void Logout()
            {
                // Does nothing before SDK init or when not authenticated. Otherwise it logs out of
                // the SDK and resets the flag, picture and friends, so a later login starts from
                // an empty state.
                if (!FB.IsInitialized)
                {
                    return;
                }

                if (authenticated)
                {
                    FB.LogOut();
                    _authenticated = false;
                    image = null;
                    _friends = new FacebookUser[0];
                }
            }

            #endregion

            #region ILocalUser implementation

            public override void Authenticate(Action<bool, string> callback)
            {
                throw new NotImplementedException();
            }

            public override void Authenticate(Action<bool> callback)
            {
                // Before SDK init the callback reports false and no login is attempted.
                if (!FB.IsInitialized)
                {
                    if (callback != null)
                    {
                        callback(false);
                    }
                    return;
                }

                // An existing SDK session is reused without showing a dialog. The flag is set, the
                // name and picture refresh in the background, and the callback receives
                // authenticated, which is true here because FB.IsLoggedIn was just checked.
                if (FB.IsLoggedIn)
                {
                    _authenticated = true;
                    UpdateUserName();
                    UpdateUserImage();
                    if (callback != null)
                    {
                        callback(authenticated);
                    }
                } else
                {
                    // Otherwise opens the SDK login and requests the shared Permissions.
                    FB.LogInWithReadPermissions(Permissions, result =>
                        {
                            // On an SDK error the flag keeps its earlier value. The callback still
                            // reports authenticated, which also requires FB.IsLoggedIn.
                            if (result.Error != null)
                            {
                            } else if (!FB.IsLoggedIn)
                            {
                                _authenticated = false;
                            } else
                            {
                                _authenticated = true;
                                UpdateUserName();
                                UpdateUserImage();
                            }

                            if (callback != null)
                            {
                                callback(authenticated);
                            }
                        });
                }
            }

            public override void LoadFriends(Action<bool> callback)
            {
                if (!FB.IsInitialized)
                {
                    if (callback != null)
                    {
                        callback(false);
                    }
                    return;
                }

                // Requests id and name for each friend; each entry of the reply's data list
                // becomes a FacebookUser marked as a friend.
                FB.API("me/friends?fields=id,name", HttpMethod.GET, result =>
                    {
                        if (result.Error == null && FB.IsLoggedIn)
                        {
                            var friendsList = new List<FacebookUser>();
                            var dict = result.ResultDictionary;
                            var data = dict ["data"] as System.Collections.IList;
                            for (int i = 0; i < data.Count; i++)
                            {
                                var friendDict = data [i] as System.Collections.IDictionary;

                                FacebookUser friend = new FacebookUser();
                                friend.isFriend = true;
                                friend.id = friendDict ["id"].ToString();
                                friend.userName = friendDict ["name"].ToString();
                                friendsList.Add(friend);
                            }
                            // _friends is replaced only after the whole list is parsed, so a
                            // failed request keeps the previous friends.
                            _friends = friendsList.ToArray();
                            if (callback != null)
                            {
                                callback(true);
                            }
                        } else
                        {
                            if (callback != null)
                            {
                                callback(false);
                            }
                        }  
                    });
            }

            public override bool authenticated
            {
                get
                {
                    // The flag alone is not enough, because it stays true if the SDK session ends
                    // without Logout being called here. Combining it with FB.IsLoggedIn makes that
                    // case read as false.
                    return _authenticated && FB.IsLoggedIn;
                }
            }

            public override bool underage
            {
                get
                {
                    throw new NotImplementedException();
                }
            }

            #endregion

            #endregion
        }

        #endregion

        public FacebookPlatformMobile()
        {
            // The local user exists from construction on, so the base-class flows can reach
            // localUser even before Init has run.
            localUser = new FacebookLocalUserMobile();
        }

        public override string CurrentToken
        {
            get
            {
                // The cast always succeeds here, because the constructor installs a
                // FacebookLocalUserMobile.
                return (localUser as FacebookLocalUserMobile).Token;
            }
        }

        public override void AuthAndLoadFriends(PlayerProfile profile, Action callback)
        {
            // With the SDK uninitialized, the callback still runs once, but nothing is
            // authenticated or written to the profile.
            if (!FB.IsInitialized)
            {
                if (callback != null)
                {
                    callback();
                }
                return;
            }

            base.AuthAndLoadFriends(profile, callback);
        }

        #region ISocialPlatform impl

        public override void Init(Action<bool> OnInitCompleted)
        {
            // ActivateApp is called only after a successful init. OnInitCompleted may be null;
            // when present, it receives whether init succeeded.
            FB.Init(() =>
                {
                    if (FB.IsInitialized)
                    {
                        FB.ActivateApp();
                    }
                    if (OnInitCompleted != null)
                    {
                        OnInitCompleted(FB.IsInitialized);
                    }
                });
        }

        public override void LoadUser(string userID, Action<IUserProfile> callback)
        {
            FB.API(userID + "?fields=id,name", HttpMethod.GET, result =>
                {
                    // The returned user always carries the requested id and gets a name only on
                    // success. Because every request calls back with a record, LoadUsers still
                    // reaches its count when some lookups fail.
                    var user = new FacebookUser() { id = userID };
                    if (result.Error == null && FB.IsLoggedIn)
                    {
                        var dict = result.ResultDictionary;
                        user.userName = dict["name"].ToString();                   
                    }  

                    if (callback != null)
                    {
                        callback(user);
                    }
                });
        }

        public override void LoadUserImage(string fbId, Action<bool, Texture2D> callback)
        {
            // An empty id is rejected before any request is made, and the callback reports failure
            // with no texture.
            if (string.IsNullOrEmpty(fbId))
            {
                if (callback != null)
                {
                    callback(false, null);
                }
                return;
            }

            // Success depends only on the request error; unlike LoadUser, this does not also check
            // FB.IsLoggedIn.
            FB.API(string.Format("/{0}/picture", fbId), HttpMethod.GET, result =>
                    {
                        Texture2D texture = null;
                        var isSuccess = false;
                        if (result.Error == null)
                        {
                            texture = result.Texture;
                            isSuccess = true;
                        }

                        if (callback != null)
                        {
                            callback(isSuccess, texture);
                        }

                    });
        }

        public override void PostFeed(string link, string linkName, string linkCaption, string linkDescription, string picture, Action<bool> callback = null)
        {
            if (!FB.IsInitialized)
            {
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }

            // link and picture must both be absolute URIs, because the Uri constructor throws on
            // null or relative text before the share dialog opens.
            Uri linkUri = new Uri(link);
            FB.FeedShare(string.Empty, linkUri, linkName, linkCaption, linkDescription, new Uri(picture), string.Empty, (IShareResult result) =>
                {
                    // An error and a cancellation both report false.
                    if (!String.IsNullOrEmpty(result.Error))
                    {
                        Debug.LogWarning("Post feed Error: " + result.Error);
                        if (callback != null)
                        {
                            callback(false);
                        }
                    } else if (result.Cancelled)
                    {
                        Debug.Log("Post feed Cancelled");
                        if (callback != null)
                        {
                            callback(false);
                        }
                    } else
                    {
                        // When PostId is empty, the raw result dictionary is searched for postId
                        // and then id. The post counts as successful only if one of these yields
                        // an id; for example, a reply with no error and no cancellation but no id
                        // still reports false.
                        var postId = result.PostId;
                        if (string.IsNullOrEmpty(postId))
                        {
                            object value;
                            if (result.ResultDictionary.TryGetValue("postId", out value) ||
                                result.ResultDictionary.TryGetValue("id", out value))
                            {
                                postId = value as string;
                            }
                        }
                        Debug.Log("Post feed id: " + postId);
                        if (callback != null)
                        {
                            callback(!string.IsNullOrEmpty(postId));
                        }
                    }
                });
        }

        #endregion
    }
}
