/*
 * Fans out analytics calls to a list of backend controllers through a lazily created shared
 * instance, which implements the same interface so it can stand in for any single backend.
 * Backends are registered with AddController, and each later call loops over them in registration
 * order, passing the arguments on unchanged. Profile and client are kept here as well as
 * forwarded, but nothing is replayed, so backends must be added before the Init calls and Start to
 * receive them.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

namespace PWD
{
    public class StatisticManager : IStatisticController
    {
        /// <summary>
        /// Registration order is call order, and there is no duplicate check, so a controller added
        /// twice receives every call twice.
        /// </summary>
        private List<IStatisticController> _controllers;

        static StatisticManager _instance;
        public StatisticManager()
        {
            _controllers = new List<IStatisticController>();
        }

        public static StatisticManager Instance
        {
            get
            {
                // Created on first access; the public constructor still allows separate instances,
                // each with its own controller list.
                if (_instance == null)
                {
                    _instance = new StatisticManager();
                }
                return _instance;
            }
        }

        public void AddController(IStatisticController controller)
        {
            _controllers.Add(controller);
        }

        public void TrackRevenue(string productId, int price, decimal localPrice, string localCurrency)
        {
            for (int i = 0; i < _controllers.Count; ++i)
            {
                // An exception from one controller ends the loop, so controllers after it miss
                // that record.
                _controllers[i].TrackRevenue(productId, price, localPrice, localCurrency);
            }
        }

        public void ForceCustomEvent(string eventName, string st1 = null, string st2 = null, string st3 = null, string v = null, string l = null, object data = null)
        {
            for (int i = 0; i < _controllers.Count; ++i)
            {
                _controllers[i].ForceCustomEvent(eventName, st1, st2, st3, v, l, data);
            }
        }
        public void SendCustomEvent(string eventName, string st1 = null, string st2 = null, string st3 = null, string v = null, string l = null, object data = null)
        {
            for (int i = 0; i < _controllers.Count; ++i)
            {
                _controllers[i].SendCustomEvent(eventName, st1, st2, st3, v, l, data);
            }
        }

        public void InitWithPlayerProfile(IPlayerProfileStatistic profile)
        {
            // Stored before forwarding, so Profile holds the new value even if a controller
            // throws.
            Profile = profile;
            for (int i = 0; i < _controllers.Count; ++i)
            {
                _controllers[i].InitWithPlayerProfile(profile);
            }
        }

        public void InitWithClient(IClientStatistic client)
        {
            Client = client;
            for (int i = 0; i < _controllers.Count; ++i)
            {
                _controllers[i].InitWithClient(client);
            }
        }

        public IPlayerProfileStatistic Profile
        {
            get;
            private set;
        }

        public IClientStatistic Client
        {
            get;
            private set;
        }
        public bool SendEvents { get; set; } 

        public void Start(bool sendDeferredEvents)
        {
            for (int i = 0; i < _controllers.Count; ++i)
            {
                _controllers[i].Start(sendDeferredEvents);
            }
        }

        public void Stop()
        {
            for (int i = 0; i < _controllers.Count; ++i)
            {
                _controllers[i].Stop();
            }
        }
    }
}
