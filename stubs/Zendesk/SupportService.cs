// Stand-in for the support service SDK (Zendesk): keeps the signed-in requester and the requests filed, and logs each call; no help centre or request form is shown and no service is reached.
using System;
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

        public DateTime CreatedAt { get; set; }
    }

    public static class SupportService
    {
        static readonly List<SupportRequest> s_Requests = new List<SupportRequest>();

        public static string RequesterId { get; private set; }

        public static string RequesterName { get; private set; }

        public static IList<SupportRequest> Requests
        {
            get { lock (s_Requests) return s_Requests.ToArray(); }
        }

        public static void SetIdentity(string requesterId, string requesterName)
        {
            RequesterId = requesterId;
            RequesterName = requesterName;
            Debug.Log("[Support] requester " + requesterName + " (" + requesterId + ")");
        }

        public static void ShowHelpCenter()
        {
            Debug.Log("[Support] help centre for " + RequesterId);
        }

        public static SupportRequest CreateRequest(string subject)
        {
            var request = new SupportRequest { RequesterId = RequesterId, RequesterName = RequesterName, Subject = subject, CreatedAt = DateTime.UtcNow };
            lock (s_Requests)
            {
                request.Id = s_Requests.Count + 1;
                s_Requests.Add(request);
            }
            Debug.Log("[Support] request #" + request.Id + " from " + RequesterId + ": " + subject);
            return request;
        }

        public static IList<SupportRequest> ShowRequests()
        {
            var own = Requests.Where(r => r.RequesterId == RequesterId).ToList();
            Debug.Log("[Support] " + own.Count + " requests of " + RequesterId);
            return own;
        }
    }
}
