// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the SDK starts, but nobody is signed in; every call that needs a user answers with an error through its callback.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }

        IDictionary<string, object> ResultDictionary { get; }

        string RawResult { get; }

        bool Cancelled { get; }
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
        IEnumerable<string> To { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; private set; }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }
    }

    public static class FB
    {
        const string NotSignedIn = "Not signed in to Facebook";

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>
        /// Marks the SDK initialized and calls onInitComplete at once. onHideUnity and authResponse
        /// are ignored, whereas the real SDK calls onHideUnity whenever its own interface hides or
        /// shows the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            Debug.Log("[Facebook] app activated");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Answer(callback, "log in with " + (permissions == null ? "no permissions" : string.Join(", ", permissions)));
        }

        public static void LogOut()
        {
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Answer(callback, method + " " + query);
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            Answer(callback, "app request " + title);
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            Answer(callback, "feed share " + link);
        }

        /// <summary>
        /// Only writes the event to the Unity log; the real SDK sends app events on to Facebook's
        /// analytics.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            var values = parameters == null ? string.Empty : string.Join(", ", parameters.Select(pair => pair.Key + "=" + pair.Value));
            Debug.Log("[Facebook] event " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : string.Empty) + " {" + values + "}");
        }

        /// <summary>
        /// The callback runs before the call returns, whereas the real SDK answers only after its
        /// dialog or request completes.
        /// </summary>
        static void Answer<T>(FacebookDelegate<T> callback, string request) where T : IResult
        {
            Debug.Log("[Facebook] " + request + ": " + NotSignedIn);
            if (callback != null)
            {
                callback((T)(IResult)new ErrorResult(NotSignedIn));
            }
        }

        class ErrorResult : IGraphResult, ILoginResult, IAppRequestResult, IShareResult
        {
            public ErrorResult(string error)
            {
                Error = error;
                RawResult = error;
                ResultDictionary = new Dictionary<string, object>();
            }

            public string Error { get; private set; }

            public IDictionary<string, object> ResultDictionary { get; private set; }

            public string RawResult { get; private set; }

            public bool Cancelled
            {
                get { return false; }
            }

            public Texture2D Texture
            {
                get { return null; }
            }

            public IEnumerable<string> To
            {
                get { return null; }
            }

            public string PostId
            {
                get { return null; }
            }
        }
    }
}
