// Stand-in for the Parse push SDK (Parse): the installation keeps its channels on the device; no push server is reached, so no push arrives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseObject
    {
        readonly Dictionary<string, List<object>> _lists = new Dictionary<string, List<object>>();

        protected IList<T> GetList<T>(string key)
        {
            List<object> list;
            return _lists.TryGetValue(key, out list) ? list.Cast<T>().ToList() : null;
        }

        protected void SetList<T>(string key, IEnumerable<T> values)
        {
            if (values == null)
            {
                _lists.Remove(key);
                return;
            }
            _lists[key] = values.Cast<object>().ToList();
        }

        public void AddUniqueToList(string key, object value)
        {
            AddRangeUniqueToList(key, new[] { value });
        }

        public void AddRangeUniqueToList<T>(string key, IEnumerable<T> values)
        {
            List<object> list;
            if (!_lists.TryGetValue(key, out list))
            {
                list = new List<object>();
                _lists[key] = list;
            }
            foreach (var value in values)
            {
                if (!list.Contains(value))
                {
                    list.Add(value);
                }
            }
        }

        public void RemoveAllFromList<T>(string key, IEnumerable<T> values)
        {
            List<object> list;
            if (_lists.TryGetValue(key, out list))
            {
                foreach (var value in values)
                {
                    list.RemoveAll(item => Equals(item, value));
                }
            }
        }

        /// <summary>
        /// Nothing is sent here and the task completes at once; Parse saves the object to its
        /// server.
        /// </summary>
        public Task SaveAsync()
        {
            return Task.CompletedTask;
        }
    }

    public class ParseInstallation : ParseObject
    {
        static readonly ParseInstallation _current = new ParseInstallation();

        public static ParseInstallation CurrentInstallation
        {
            get { return _current; }
        }

        /// <summary>
        /// Never assigned in this stub, so always null; in Parse it holds the token the device
        /// registered for push.
        /// </summary>
        public string DeviceToken { get; private set; }

        public IList<string> Channels
        {
            get { return GetList<string>("channels"); }
            set { SetList("channels", value); }
        }
    }

    public class ParsePushNotificationEventArgs : EventArgs
    {
        public string StringPayload { get; private set; }
    }

    public static class ParsePush
    {
        public static event EventHandler<ParsePushNotificationEventArgs> ParsePushNotificationReceived;
    }
}
