/*
 * Wraps the IronSource SDK for rewarded videos and the offerwall, and keeps a daily count of
 * watched rewarded videos in the player profile registry, capped at MAX_VIDEO_PER_DAY. Init or
 * TryReinit must succeed before the public properties report real values; until then _inited keeps
 * them locked. ShowRewardedVideo stores the request state, mutes audio, shows a waiter screen and
 * starts a timeout coroutine. The SDK event handlers then undo that state, grant loot, bump the
 * daily count and answer the stored callback. Shutdown detaches each handler that Init attaches.
 */
using PWD.UserInterface;
using System;
using System.Collections;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD
{
	public class SupersonicManager
	{
		/// <summary>
		/// The watched count lives under VideoRewardsWatched and is measured against a window whose
		/// start is stored under SupersonicLastUpdate.
		/// </summary>
		private const int MAX_VIDEO_PER_DAY = 25;
		/// <summary>
		/// Seconds the waiter screen may stay up before WaitTimeOut hides it.
		/// </summary>
		private const int VIDEO_TIME_OUT_SECONDS = 30;
		public const string DEFAULT_REWARDED_VIDEO = "DefaultRewardedVideo";

		/// <summary>
		/// Each of these properties first refreshes the daily window through UpdateCount; before
		/// initialisation they return the locked values false, 0 and true.
		/// </summary>
		public bool CanHasRewardedVideo {
			get {
				if (!_inited)
					return false;

				UpdateCount ();
				return IronSource.Agent.isRewardedVideoAvailable ();
			}
		}

		/// <summary>
		/// Remaining views for the window, floored at zero: a count of 20 leaves 5, and a count of
		/// 27 gives 0, not -2.
		/// </summary>
		public int RewardedVideoCount {
			get {
				if (!_inited)
					return 0;

				UpdateCount ();
				int count = GetWatchedVideoCount ();

				return Mathf.Max (0, MAX_VIDEO_PER_DAY - count);
			}
		}

		public bool IsLimitReached {
			get {
				if (!_inited)
					return true;

				UpdateCount ();
				return MAX_VIDEO_PER_DAY <= GetWatchedVideoCount();
			}
		}

		/// <summary>
		/// Needs both a loaded video from the SDK and a count still under the daily cap.
		/// </summary>
		public bool RewardedVideoAvailability {
			get {
				if (!_inited)
					return false;

				UpdateCount ();

				return IronSource.Agent.isRewardedVideoAvailable () && (MAX_VIDEO_PER_DAY > GetWatchedVideoCount ());
			}
		}

		public bool OfferwallAvailability {
			get {
				if (!_inited)
					return false;

				return false;
			}
		}

		private static string ApiKey {
			get {
				return "YOUR_IRONSOURCE_APP_KEY";
			}
		}

		/// <summary>
		/// _common supplies the registry and the current time; _coroutineController runs the
		/// timeout coroutine.
		/// </summary>
		IPlayerProfileCommon _common;
		ICoroutineController _coroutineController;
		GameObject _eventsGo;
		bool _inited = false;

		/// <summary>
		/// Set on each show request: _videoRewardClosed tells the timeout whether a close or
		/// failure already arrived, while the callback and loot flag are used by the reward and
		/// failure handlers.
		/// </summary>
		bool _videoRewardClosed = false;
		IEnumerator _timeOutRoutine;
		Action<bool> _videoRewardCallback;
		bool _needApplyVideoRewardLoot;

		/// <summary>
		/// Starts a new window when none is stored (0) or when the current time is past the stored
		/// start plus one day. The new start is 04:00 UTC on the current date of
		/// _common.CurrentTime, and the watched count is reset to zero.
		/// </summary>
		void UpdateCount()
		{
			int lastTime;
			_common.Registry.GetNumberValue (ProfileRegistryKeys.SupersonicLastUpdate, out lastTime);
			if (lastTime == 0 || lastTime.UnixTimeStampToDateTime ().AddDays (1) < _common.CurrentTime.ToLocalTime ()) {
				lastTime = (int)new DateTime (_common.CurrentTime.Year, _common.CurrentTime.Month, _common.CurrentTime.Day, 4, 0, 0, DateTimeKind.Utc).ToUnixTime ();
				_common.Registry.SetNumberValue (ProfileRegistryKeys.SupersonicLastUpdate, lastTime);
				_common.Registry.SetNumberValue (ProfileRegistryKeys.VideoRewardsWatched, 0);
			}
		}

		int GetWatchedVideoCount()
		{
			int count;
			_common.Registry.GetNumberValue (ProfileRegistryKeys.VideoRewardsWatched, out count);

			return count;
		}

		/// <summary>
		/// Refreshes the window before the SDK is set up. Any exception during SDK setup is logged
		/// and the method returns with _inited false and no handlers attached, so the properties
		/// stay locked until TryReinit succeeds.
		/// </summary>
		public void Init (IPlayerProfileCommon common, PlayerProfile profile, ICoroutineController coroutineController)
		{
			_common = common;
			_coroutineController = coroutineController;
			UpdateCount ();

			try {
				var UUID = KeychainUUID.GetUUID ();
				IronSourceConfig.Instance.setClientSideCallbacks (true);
				IronSource.Agent.init (ApiKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.OFFERWALL);

				_eventsGo = new GameObject ("SupersonicEvents");

				_eventsGo.AddComponent<IronSourceEvents> ();
			} catch (Exception e) {
				Log.Exception (LogChannels.Supersonic, e);
				return;
			}

			IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
			IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
			IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
			IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
			IronSourceEvents.onRewardedVideoAdStartedEvent += VideoStartEvent;
			IronSourceEvents.onRewardedVideoAdEndedEvent += VideoEndEvent;
			IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;

			IronSourceEvents.onOfferwallOpenedEvent += OfferwallOpenedEvent;
			IronSourceEvents.onOfferwallAdCreditedEvent += OfferwallAdCreditedEvent;
			IronSourceEvents.onOfferwallClosedEvent += OfferwallClosedEvent;
			IronSourceEvents.onOfferwallShowFailedEvent += OfferwallShowFailEvent;
			IronSourceEvents.onGetOfferwallCreditsFailedEvent += GetOfferwallCreditsFailEvent;
			IronSourceEvents.onOfferwallAvailableEvent += OfferwallAvailableEvent;

			_inited = true;
		}

		/// <summary>
		/// Takes a new profile source and reruns SDK init and integration validation. Handlers are
		/// attached only when no events object exists yet, so after a successful Init they are not
		/// attached a second time.
		/// </summary>
		public void TryReinit(IPlayerProfileCommon common)
		{
			_common = common;
			UpdateCount ();

			try {
				IronSource.Agent.init (ApiKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.OFFERWALL);
				IronSource.Agent.validateIntegration ();
				if (_eventsGo == null) {
					_eventsGo = new GameObject ("SupersonicEvents");
					_eventsGo.AddComponent<IronSourceEvents> ();

					IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
					IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
					IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
					IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
					IronSourceEvents.onRewardedVideoAdStartedEvent += VideoStartEvent;
					IronSourceEvents.onRewardedVideoAdEndedEvent += VideoEndEvent;
					IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;

					IronSourceEvents.onOfferwallOpenedEvent += OfferwallOpenedEvent;
					IronSourceEvents.onOfferwallAdCreditedEvent += OfferwallAdCreditedEvent;
					IronSourceEvents.onOfferwallClosedEvent += OfferwallClosedEvent;
					IronSourceEvents.onOfferwallShowFailedEvent += OfferwallShowFailEvent;
					IronSourceEvents.onGetOfferwallCreditsFailedEvent += GetOfferwallCreditsFailEvent;
					IronSourceEvents.onOfferwallAvailableEvent += OfferwallAvailableEvent;
				}
			} catch (Exception e) {
				Log.Exception (LogChannels.Supersonic, e);
				return;
			}

			_inited = true;
		}

		public void Shutdown()
		{
			IronSourceEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
			IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
			IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
			IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= VideoAvailabilityChangedEvent;
			IronSourceEvents.onRewardedVideoAdStartedEvent -= VideoStartEvent;
			IronSourceEvents.onRewardedVideoAdEndedEvent -= VideoEndEvent;
			IronSourceEvents.onRewardedVideoAdShowFailedEvent -= RewardedVideoAdShowFailedEvent;

			IronSourceEvents.onOfferwallOpenedEvent -= OfferwallOpenedEvent;
			IronSourceEvents.onOfferwallAdCreditedEvent -= OfferwallAdCreditedEvent;
			IronSourceEvents.onOfferwallClosedEvent -= OfferwallClosedEvent;
			IronSourceEvents.onOfferwallShowFailedEvent -= OfferwallShowFailEvent;
			IronSourceEvents.onGetOfferwallCreditsFailedEvent -= GetOfferwallCreditsFailEvent;
			IronSourceEvents.onOfferwallAvailableEvent -= OfferwallAvailableEvent;
		}

		/// <summary>
		/// Both early exits report false to the callback at once. Otherwise the request state,
		/// waiter screen and timeout are set up before the SDK is asked to show the video, so the
		/// close, failure and reward handlers find them ready. The open and reward handlers read
		/// fields of _statistic.
		/// </summary>
		public void ShowRewardedVideo(string name, bool needApplyLoot, string context, Action<bool> callback = null)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				Ui.Get<ModalController> ().Alert ("warning_title", "warning_internet_not_reachable", null);
				if (callback != null)
					callback (false);
				return;
			}

			if (!IronSource.Agent.isRewardedVideoAvailable()) {
				Log.Error (LogChannels.Supersonic, "Rewarded video isn't available!");
				if (callback != null)
					callback (false);
				return;
			}

			_needApplyVideoRewardLoot = needApplyLoot;
			_videoRewardCallback = callback;
			Ui.Get<WaiterScreenController> ().Show (true);

			_videoRewardClosed = false;
			_timeOutRoutine = WaitTimeOut ();
			_coroutineController.DoStartCoroutine (_timeOutRoutine);
			IronSource.Agent.showRewardedVideo(name);

			MuteSound ();

			_statistic = new StatisticData (null, null, context, name, null, null, null, null);
		}

		/// <summary>
		/// Mutes only the channels enabled in Options, and UnMuteSound unmutes only those, so the
		/// ad flow does not switch on a channel the player turned off.
		/// </summary>
		void MuteSound()
		{
			if (Options.IsMusicEnabled && AudioManager.Instance != null)
			{
				AudioManager.Instance.SetMusicMute(true);
			}
			if (Options.IsSoundEnabled && AudioManager.Instance != null)
			{
				AudioManager.Instance.SetSoundMute(true);
			}
		}

		void UnMuteSound()
		{
			if (Options.IsMusicEnabled && AudioManager.Instance != null)
			{
				AudioManager.Instance.SetMusicMute(false);
			}
			if (Options.IsSoundEnabled && AudioManager.Instance != null)
			{
				AudioManager.Instance.SetSoundMute(false);
			}
		}

		// RewardedVideoEvents
		void RewardedVideoAdOpenedEvent ()
		{
			Log.Info (LogChannels.Supersonic, "Supersonic RewardedVideoAdOpenedEvent");
			Core.StatisticProvider.VideoStartEvent (_statistic.st3,
				_statistic.st2);
		}

		/// <summary>
		/// Marks the request closed so the timeout does nothing, stops it, hides the waiter and
		/// restores audio. The callback is not invoked here: the reward handler answers true, and
		/// the show-failed handler answers false.
		/// </summary>
		void RewardedVideoAdClosedEvent ()
		{
			Log.Info (LogChannels.Supersonic, "Supersonic RewardedVideoAdClosedEvent");
			_videoRewardClosed = true;
			if (_timeOutRoutine != null)
				_coroutineController.DoStopCoroutine (_timeOutRoutine);
			var waiterScreen = Ui.Get<WaiterScreenController> ();
			if (waiterScreen != null)
				waiterScreen.Hide ();
			UnMuteSound ();
		}

		void VideoAvailabilityChangedEvent (bool available)
		{
			Log.Info (LogChannels.Supersonic, "Supersonic VideoAvailabilityChangedEvent: available={0}", available);
		}

		void VideoStartEvent ()
		{
			Log.Info (LogChannels.Supersonic, "Supersonic VideoStartEvent");
		}

		void VideoEndEvent ()
		{
			Log.Info (LogChannels.Supersonic, "Supersonic VideoEndEvent");
		}

		/// <summary>
		/// Does the same cleanup as the close handler, then reports false to any pending callback
		/// and clears it so no later event can call it again.
		/// </summary>
		void RewardedVideoAdShowFailedEvent (IronSourceError e)
		{
			Log.Info (LogChannels.Supersonic, string.Format ("Supersonic RewardedVideoAdShowFailedEvent. Reason: \n {0}",
										e.ToString ()));
			_videoRewardClosed = true;
			if (_timeOutRoutine != null)
				_coroutineController.DoStopCoroutine (_timeOutRoutine);
			var waiterScreen = Ui.Get<WaiterScreenController> ();
			if (waiterScreen != null)
				waiterScreen.Hide ();
			UnMuteSound ();
			if (_videoRewardCallback != null) {
				_videoRewardCallback (false);
				_videoRewardCallback = null;
			}
		}

		/// <summary>
		/// Counts one finished video using the same window test as UpdateCount. A fresh window
		/// starts at 1 because this video is its first; otherwise the stored count grows by one,
		/// for example from 3 to 4.
		/// </summary>
		void VideoEnded()
		{
			int lastTime;
			_common.Registry.GetNumberValue (ProfileRegistryKeys.SupersonicLastUpdate, out lastTime);
			if (lastTime == 0 || lastTime.UnixTimeStampToDateTime ().AddDays (1) < _common.CurrentTime.ToLocalTime ()) {
				lastTime = (int)new DateTime (_common.CurrentTime.Year, _common.CurrentTime.Month, _common.CurrentTime.Day, 4, 0, 0, DateTimeKind.Utc).ToUnixTime ();
				_common.Registry.SetNumberValue (ProfileRegistryKeys.SupersonicLastUpdate, lastTime);
				_common.Registry.SetNumberValue (ProfileRegistryKeys.VideoRewardsWatched, 1);
			} else {
				int count;
				_common.Registry.GetNumberValue (ProfileRegistryKeys.VideoRewardsWatched, out count);
				_common.Registry.SetNumberValue (ProfileRegistryKeys.VideoRewardsWatched, count + 1);
			}
		}

		StatisticData _statistic;

		/// <summary>
		/// The placement name selects the shop setting, and the reward amount is passed to loot
		/// generation as the card count. Loot is granted only when ShowRewardedVideo asked for it;
		/// the profile is committed after the cards are added, and an alert shows only when the
		/// first card is a resource. The count update and the true callback happen either way.
		/// </summary>
		void RewardedVideoAdRewardedEvent (IronSourcePlacement placement)
		{
			var name = placement.getPlacementName ();
			var count = placement.getRewardAmount ();
			Log.Info (LogChannels.Supersonic, "Supersonic RewardedVideoAdRewardedEvent: name={0}, count={1}", name, count);
			Core.StatisticProvider.VideoFinishedEvent (name,
				_statistic.st2);
			Core.StatisticProvider.SpendVideoEvent (_statistic.st2);
			if (_needApplyVideoRewardLoot) {
				var shopItemDef = SettingsStorage.GetSupersonicShopSetting (name);
				if (shopItemDef != null) {
					var generationResult = Core.PlayerProfile.LootSystem.GenerateCards (shopItemDef.LootId, count, CurrencyAction.VideoReward, null);
					foreach (var item in generationResult) {
						Core.PlayerProfile.Collection.AddCard (item.CardInstance);
					}
					Core.Client.RequestProfileCommit (0);
					if (generationResult.Count > 0 && generationResult [0].CardInstance.Kind == CardInstanceKind.Resource)
						Ui.Get<ModalController> ().Alert ("video_reward_title", TextManager.ParseAndFormat ("video_reward_text", generationResult [0].CardInstance.Resource.Amount), null);
				}
			}

			VideoEnded ();
			if (_videoRewardCallback != null) {
				_videoRewardCallback (true);
				_videoRewardCallback = null;
			}
		}

		/// <summary>
		/// Unlike rewarded video, this takes no callback: failures only alert or log, and the
		/// waiter screen stays up until the close or show-failed handler hides it.
		/// </summary>
		public void ShowOfferwall()
		{
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				Ui.Get<ModalController> ().Alert ("warning_title", "warning_internet_not_reachable", null);
				return;
			}

			if (!IronSource.Agent.isOfferwallAvailable()) {
				Log.Error (LogChannels.Supersonic, "Offerwall isn't available!");
				return;
			}

			MuteSound ();
			Ui.Get<WaiterScreenController> ().Show (true);
			IronSource.Agent.showOfferwall ();
		}

		// OfferwallEvents
		void OfferwallOpenedEvent ()
		{
		}

		void OfferwallShowFailEvent (IronSourceError error)
		{
            Log.Error(LogChannels.Supersonic, "Offerwall show fail: {0} : {1}", error.getErrorCode(), error.getDescription());
            Ui.Get<WaiterScreenController>().Hide();
            UnMuteSound();
		}

		/// <summary>
		/// The "credits" value is parsed as text; only a positive integer yields a premium resource
		/// card of that amount plus an alert, and any other value is ignored.
		/// </summary>
		void OfferwallAdCreditedEvent (System.Collections.Generic.Dictionary<string, object> dict)
		{
			int amount = 0;
			var success = int.TryParse (dict ["credits"].ToString (), out amount);
			if (success && amount > 0) {
				var cardInstance = CardInstanceHelper.InstantiateResourceCard (PlayerResource.CreatePremuim (amount),
					CurrencyAction.Offerwall);
				Core.PlayerProfile.Collection.AddCard (cardInstance);
				Ui.Get<ModalController> ().Alert ("offerwall_reward_title", TextManager.ParseAndFormat ("offerwall_reward_text", amount), null);
			}
		}

		void GetOfferwallCreditsFailEvent (IronSourceError error)
		{
			Log.Error (LogChannels.Supersonic, "Get offerwall credits fail: {0} : {1}", error.getErrorCode(), error.getDescription());
		}

		void OfferwallAvailableEvent (bool available)
		{
		}

		void OfferwallClosedEvent ()
		{
			UnMuteSound ();
            Ui.Get<WaiterScreenController>().Hide();
        }

		/// <summary>
		/// After VIDEO_TIME_OUT_SECONDS, if no close or failure was recorded, the waiter screen is
		/// hidden; sound and the callback are left to the SDK handlers.
		/// </summary>
		IEnumerator WaitTimeOut()
		{
			yield return new WaitForSeconds (VIDEO_TIME_OUT_SECONDS);

			if (!_videoRewardClosed) {
				Log.Warning (LogChannels.Supersonic, "Supersonic TimeOut");
				var waiterScreen = Ui.Get<WaiterScreenController> ();
				if (waiterScreen != null)
					waiterScreen.Hide ();
			}
		}

		/// <summary>
		/// Passes the pause or resume state to the SDK, but only after initialisation succeeded.
		/// </summary>
		public void OnAppPaused(bool pause)
		{
			if (!_inited)
				return;

			IronSource.Agent.onApplicationPause (pause);
		}
	}
}
