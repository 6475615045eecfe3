/*
 * Controls analytics sending. It is bound to a profile and a client through the two Init calls,
 * and is started and stopped explicitly. It sends custom events with up to three topic strings, a
 * value, a label and optional data, and it tracks revenue. SendEvents can be switched at runtime.
 */
using UnityEngine;

namespace PWD
{
	/// <summary>
	/// Incapsulates API of the statistic controller and its state.
	/// </summary>
    public interface IStatisticController
	{
		void ForceCustomEvent(string eventName, string st1 = null, string st2 = null, string st3 = null, string v = null, string l = null, object data = null);
		void SendCustomEvent(string eventName, string st1 = null, string st2 = null, string st3 = null, string v = null, string l = null, object data = null);
		void TrackRevenue(string productId, int price, decimal localPrice, string localCurrency);
		void InitWithPlayerProfile(IPlayerProfileStatistic profile);
		void InitWithClient(IClientStatistic client);
		IPlayerProfileStatistic Profile { get; }
		IClientStatistic Client { get; }

		bool SendEvents { get; set; }
		void Start(bool sendDeferredEvents);
		void Stop();
    }
}
