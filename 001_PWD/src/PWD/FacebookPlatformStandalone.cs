/*
 * Implements the Facebook platform for standalone builds without the SDK, calling the Graph API
 * directly through WWW requests run as global coroutines. Each request is polled every 0.05
 * seconds until it is done; wherever a reply is read, its error is checked first and its JSON is
 * parsed with MiniJSON. The access token is saved in PlayerPrefs. Init starts VerifyToken, which
 * checks the saved token, loads the user id and only then the name and picture. The id step is the
 * only place that sets the authenticated flag, and friend loading and profile refreshes do nothing
 * until it is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook.MiniJSON;
using Facebook;

namespace PWD
{
    public class FacebookPlatformStandalone : FacebookPlatform
    {
        #region FacebookLocalUserStandalone

        class FacebookLocalUserStandalone : FacebookLocalUser
        {
            #region FacebookLocalUserStandalone overrides

            public override string id
            { 
                // _userId is set only by UpdateUserIdCoroutine, so id stays null until token
                // verification succeeds.
                get { return _userId; }
            }

            #region FacebookLocalUserStandalone
            string _userId; 
            /// <summary>
            /// Cached token; an empty value means it has not been read from PlayerPrefs yet or the
            /// user has logged out.
            /// </summary>
            string _token = string.Empty;

            #region FacebookLocalUser implementation

            public override string Token
            {
                get
                {
                    // Lazy load: a read with an empty cache pulls the saved value, so a token
                    // saved in an earlier run is available without an explicit load. If the saved
                    // value is also empty, it is read again on every access.
                    if (!string.IsNullOrEmpty(_token))
                    {
                        return _token;
                    }
                    _token = PlayerPrefs.GetString("fb_standalone_token", string.Empty);
                    return _token;
                }
                protected set
                {
                    // Writes through to PlayerPrefs so the token survives restarts; assigning an
                    // empty string clears the saved copy as well.
                    PlayerPrefs.SetString("fb_standalone_token", value);
                    _token = value;
                }
            }

            public override void UpdateUserName()
            {
                // Does nothing until the id lookup has marked the user authenticated.
                if (!_authenticated)
                {
                    return;
                }
                Core.StartGlobalCoroutine(UpdateUserNameCoroutine());
            }
            
            IEnumerator UpdateUserNameCoroutine()
            {
                // Reads the _token field rather than Token. This relies on the cache already being
                // filled, which VerifyTokenCoroutine does by reading Token before this runs.
                var www = new WWW("https://graph.facebook.com/me?fields=name&access_token=" + _token);
                while (!www.isDone)
                {
                    yield return new WaitForSeconds(0.05f);
                }

                if (!string.IsNullOrEmpty(www.error))
                {
                    Log.Error(LogChannels.Social, "Cannot update user name. Error: " + www.error);
                    yield break;
                }

                var dict = Json.Deserialize(www.text) as IDictionary;

                userName = dict["name"].ToString();
            }

            /// <summary>
            /// Sets _authenticated only after the id request succeeds. onFinish runs on both
            /// success and failure, so the chain started by VerifyTokenCoroutine always continues.
            /// </summary>
            IEnumerator UpdateUserIdCoroutine(Action onFinish)
            {
                var www = new WWW("https://graph.facebook.com/me?fields=id&access_token=" + _token);
                while (!www.isDone)
                {
                    yield return new WaitForSeconds(0.05f);
                }

                if (!string.IsNullOrEmpty(www.error))
                {
                    Log.Error(LogChannels.Social, "Cannot update user id. Error: " + www.error);
                    if (onFinish != null)
                    {
                        onFinish();
                    }
                    yield break;
                }

                var dict = Json.Deserialize(www.text) as IDictionary;

                _userId = dict["id"].ToString();
                _authenticated = true;

                if (onFinish != null)
                {
                    onFinish();
                }
            }

            public override void UpdateUserImage()
            {
                if (!_authenticated)
                {
                    return;
                }
                Core.StartGlobalCoroutine(UpdateUserImageCoroutine());
            }

            public override void SelectFriends(Action<IUserProfile[]> callback)
            {
            }

            IEnumerator UpdateUserImageCoroutine()
            {
                var www = new WWW("https://graph.facebook.com/me/picture?width=160&height=160&access_token=" + _token);
                while (!www.isDone)
                {
                    yield return new WaitForSeconds(0.05f);
                }

                if (!string.IsNullOrEmpty(www.error))
                {
                    Log.Error(LogChannels.Social, "Cannot update user image. Error: " + www.error);
                    yield break;
                }

                image = www.texture;
            }

            public override void Logout()
            {
                if (_authenticated)
                {
                    // Assigning through Token also erases the saved copy in PlayerPrefs, so the
                    // next Init finds no token to verify.
                    Token = string.Empty;
                    _authenticated = false;
                    image = null;
                    _friends = new FacebookUser[0];
                }
            }
            #endregion
            #endregion


            #region ILocalUser implementation

            public override void Authenticate(Action<bool> callback)
            {
            }

            public override void Authenticate(Action<bool, string> callback)
            {
                throw new NotImplementedException();
            }

            public override void LoadFriends(Action<bool> callback)
            {
                // Without a verified id, no request is made and the callback reports false.
                if (!_authenticated)
                {
                    if (callback != null)
                    {
                        callback(false);
                    }
                    return;
                }
                Core.StartGlobalCoroutine(LoadFriendsCoroutine(callback));
            }

            /// <summary>
            /// Each entry of the reply's data list becomes a FacebookUser marked as a friend.
            /// _friends is replaced only when the request succeeds, so a failure keeps the previous
            /// list.
            /// </summary>
            IEnumerator LoadFriendsCoroutine(Action<bool> callback)
            {
                var www = new WWW("https://graph.facebook.com/me/friends?fields=id,name&access_token=" + _token);
                while (!www.isDone)
                {
                    yield return new WaitForSeconds(0.05f);
                }

                if (!string.IsNullOrEmpty(www.error))
                {
                    Log.Error(LogChannels.Social, "Cannot load user friends. Error: " + www.error);
                    if (callback != null)
                    {
                        callback(false);
                    }
                    yield break;
                }

                var friendsList = new List<FacebookUser>();
                var dict = Json.Deserialize(www.text) as System.Collections.IDictionary;
                var data = dict ["data"] as IList;
                for (int i = 0; i < data.Count; i++)
                {
                    var friendDict = data [i] as System.Collections.IDictionary;

                    FacebookUser friend = new FacebookUser();
                    friend.isFriend = true;
                    friend.id = friendDict ["id"].ToString();
                    friend.userName = friendDict ["name"].ToString();
                    friendsList.Add(friend);
                }
                _friends = friendsList.ToArray();
                if (callback != null)
                {
                    callback(true);
                }
            }

            public override bool authenticated
            {
                get
                {
                    // There is no SDK session to cross-check here, so the flag alone decides.
                    return _authenticated;
                }
            }

            public override bool underage
            {
                get
                {
                    // Always reports that the user is not underage.
                    return false;
                }
            }
            #endregion

            #endregion

            public void VerifyToken()
            {
                // Starts verification and returns at once; the results show up later through id,
                // userName, image and authenticated.
                Core.StartGlobalCoroutine(VerifyTokenCoroutine());
            }

            IEnumerator VerifyTokenCoroutine()
            {
                // With no saved token there is nothing to verify, and the user stays
                // unauthenticated.
                if (string.IsNullOrEmpty(Token))
                {
                    yield break;
                }

                var www = new WWW("https://graph.facebook.com/me?&access_token=" + Token);
                while (!www.isDone)
                {
                    yield return new WaitForSeconds(0.05f);
                }

                // Any request error discards the token, both the cached and the saved copy, so
                // later reads and later Init runs find none.
                if (www.error != null)
                {
                    Token = string.Empty;
                    yield break;
                }

                // Name and picture are requested only after the id step finishes, because both are
                // guarded by the flag that step sets. If the id lookup fails, they return without
                // making a request.
                Core.StartGlobalCoroutine(UpdateUserIdCoroutine(() => { UpdateUserName(); UpdateUserImage(); }));
            }
        }
        #endregion

        public FacebookPlatformStandalone()
        {
            localUser = new FacebookLocalUserStandalone();
        }

        public override string CurrentToken
        {
            get { return (localUser as FacebookLocalUserStandalone).Token; }
        }

        #region ISocialPlatform impl

        /// <summary>
        /// Reports true at once without waiting for token verification, so this callback does not
        /// mean the user is logged in.
        /// </summary>
        public override void Init(Action<bool> onInitCompleted)
        {
            (localUser as FacebookLocalUserStandalone).VerifyToken();
            if (onInitCompleted != null)
            {
                onInitCompleted(true);
            }
        }

        public override void LoadUser(string userID, Action<IUserProfile> callback)
        {
            Core.StartGlobalCoroutine(LoadUserCoroutine(userID, callback));
        }

        IEnumerator LoadUserCoroutine(string userID, Action<IUserProfile> callback)
        {
            // The token is read through the property here, so it is loaded from PlayerPrefs if it
            // is not cached yet.
            var www = new WWW("https://graph.facebook.com/" + userID + "?fields=name&access_token=" + (localUser as FacebookLocalUserStandalone).Token);
            while (!www.isDone)
            {
                yield return new WaitForSeconds(0.05f);
            }

            // The user record is built before the error check, so on failure the callback still
            // receives a record with the id, which keeps the count in LoadUsers intact.
            var user = new FacebookUser() { id = userID };

            if (!string.IsNullOrEmpty(www.error))
            {
                Log.Error(LogChannels.Social, "Cannot load user. Error: " + www.error);
                if (callback != null)
                {
                    callback(user);
                }
                yield break;
            }

            var dict = Json.Deserialize(www.text) as IDictionary;

            user.userName = dict["name"].ToString(); 

            if (callback != null)
            {
                callback(user);
            }
        }

        public override void LoadUserImage(string fbId, Action<bool, Texture2D> callback)
        {
            // An empty id is rejected before any coroutine starts, and the callback reports
            // failure with no texture.
            if (string.IsNullOrEmpty(fbId))
            {
                if (callback != null)
                {
                    callback(false, null);
                }
                return;
            }

            Core.StartGlobalCoroutine(LoadUserImageCoroutine(fbId, callback));
        }

        IEnumerator LoadUserImageCoroutine(string fbId, Action<bool, Texture2D> callback)
        {
            var www = new WWW("https://graph.facebook.com/" + fbId + "/picture?access_token=" + (localUser as FacebookLocalUserStandalone).Token);
            while (!www.isDone)
            {
                yield return new WaitForSeconds(0.05f);
            }

            if (!string.IsNullOrEmpty(www.error))
            {
                Log.Error(LogChannels.Social, "Cannot load user picture. Error: " + www.error);
                if (callback != null)
                {
                    callback(false, null);
                }
                yield break;
            }

            if (callback != null)
            {
                callback(true, www.texture);
            }
        }

        public override void PostFeed(string link, string linkName, string linkCaption, string linkDescription, string picture, Action<bool> callback = null)
        {
            Core.StartGlobalCoroutine(PostFeedCoroutine(link, linkName, linkCaption, linkDescription, picture, callback));
        }

        IEnumerator PostFeedCoroutine(string link, string linkName, string linkCaption, string linkDescription, string picture, Action<bool> callback = null)
        {
            var www = new WWW("https://graph.facebook.com/me/permissions?access_token=" + (localUser as FacebookLocalUserStandalone).Token);
            while (!www.isDone)
            {
                yield return new WaitForSeconds(0.05f);
            }

            // The feed fields are sent as a form POST, with the picture URL in the source field.
            var form = new WWWForm();
            form.AddField("name", linkName);
            form.AddField("caption", linkCaption);
            form.AddField("description", linkDescription);
            form.AddField("link", link);
            form.AddField("source", picture);

            var url = "https://graph.facebook.com/me/feed?access_token=" + (localUser as FacebookLocalUserStandalone).Token;
            // Only the part before '?' is logged, so the access token in the query string does not
            // appear in the log.
            Debug.LogWarning("URL: " + url.Split('?')[0]);
            var result = new WWW(url, form);
            while (!result.isDone)
            {
                yield return new WaitForSeconds(0.05f);
            }

            if (result.error != null)
            {
                Debug.LogWarning("ERROR: " + result.error + " " + result.text);
            }

            if (callback != null)
            {
                // Success here means only that the POST returned no error; the reply body is not
                // examined.
                callback(result.error == null);
            }
        }

        #endregion
    }
}
