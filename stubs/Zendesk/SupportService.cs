// Stand-in for the support service SDK (Zendesk): keeps the signed-in requester and the requests filed, and logs each call; no help centre or request form is shown and no service is reached.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZendeskSDK
{
    public class SupportRequest
    {
        public int Id { get; set; }

        public string RequesterId { get; set; }

        public string RequesterName { get; set; }

        public string Subject { get; set; }
    }

    public static class SupportService
    {
        static readonly List<SupportRequest> s_Requests = new List<SupportRequest>();
        static string s_RequesterId;
        static string s_RequesterName;

        public static IList<SupportRequest> Requests
        {
            get { lock (s_Requests) return s_Requests.ToArray(); }
        }

        public static void SetIdentity(string requesterId, string requesterName)
        {
            s_RequesterId = requesterId;
            s_RequesterName = requesterName;
            Debug.Log("[Support] requester " + requesterName + " (" + requesterId + ")");
        }

        public static void ShowHelpCenter()
        {
            Debug.Log("[Support] help centre for " + s_RequesterId);
        }

        public static void CreateRequest(string subject)
        {
            var request = new SupportRequest { RequesterId = s_RequesterId, RequesterName = s_RequesterName, Subject = subject };
            lock (s_Requests)
            {
                request.Id = s_Requests.Count + 1;
                s_Requests.Add(request);
            }
            Debug.Log("[Support] request #" + request.Id + " from " + s_RequesterId + ": " + subject);
        }

        public static void ShowRequests()
        {
            var own = Requests.Where(r => r.RequesterId == s_RequesterId).Select(r => "#" + r.Id + " " + r.Subject);
            Debug.Log("[Support] requests of " + s_RequesterId + ": " + string.Join("; ", own));
        }
    }
}
