/*
 * Tracker contract: Init with settings and a debug flag, then Track named events with string
 * pairs.
 */
using System.Collections.Generic;

namespace ThirdParty.AppsFlyer {
	public interface IAppsFlyer {
		void Init(ThirdPartySettings settings, bool isDebug);

		void Track(string eventName, Dictionary<string, string> data);
	}
}
