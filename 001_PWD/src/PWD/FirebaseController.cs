/*
 * Builds analytics events for game actions and sends them through FirebasePlugin, attaching the
 * player id and profile-derived user properties to every event. Public event methods each build a
 * parameter dictionary and pass it to SendCustomEvent. SendCustomEvent trims the dictionary to the
 * Firebase field limit, then either sends it through CustomEvent or queues it until Start is
 * called. Shared helpers pack cards, runes and creep spawn lists into compact mask strings so that
 * one event parameter can describe a whole item. Init should run first to record sign-up and
 * login, then InitWithClient and InitWithPlayerProfile supply the data used for user properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace PWD
{
	/// <summary>
	/// Reached through the lazily created Instance singleton; it also implements the statistics
	/// provider interface so the rest of the game can report through it.
	/// </summary>
	public class FirebaseController : IStatisticProvider
	{
		/// <summary>
		/// String keys shared by several events; the reserved group uses the parameter names
		/// Firebase recognises for its built-in reports.
		/// </summary>
		public class FirebaseParam
		{
			// firebase reserved
			public const string LEVEL = "level";
			public const string SIGN_UP_METHOD = "sign_up_method";
			public const string ITEM_ID = "item_id";
			public const string ITEM_NAME = "item_name";
			public const string ITEM_CATEGORY = "item_category";
			public const string VALUE = "value";
			public const string CURRENCY = "currency";
			public const string PRODUCT_ID = "product_id";
			public const string PRODUCT_NAME = "product_name";
			public const string PRODUCT_CATEGORY = "product_category";
			public const string TRANSACTION_ID = "transaction_id";

			// other
			public const string IS_OFFER = "is_offer";
			public const string PRICE = "price";
			public const string VIRTUAL_CURRENCY = "virtual_currency";
		}

	    private const int MAX_FIELDS_COUNT = 25; // Firebase limitation
		/// <summary>
		/// Ten minutes between the "ping" events sent by SendPGR.
		/// </summary>
		private const int PING_PERIOD_SECONDS = 10 * 60;	
		/// <summary>
		/// Leading character of every card mask, so the mask layout can be told apart when it is
		/// parsed later.
		/// </summary>
		private const string CARD_MASK_VERSION = "B";
		/// <summary>
		/// Leading character of rune masks, used both for a single rune card and for a tower's rune
		/// slots.
		/// </summary>
		private const string RUNE_MASK_VERSION = "A";

        /// <summary>
        /// Created on first read of Instance and then reused for the rest of the process.
        /// </summary>
        private static FirebaseController _instance;

        /// <summary>
        /// Gates all LogInfo, LogWarning and ToLogString output; with it false, ToLogString returns
        /// null and nothing is built.
        /// </summary>
        private bool _debugLog = false;

        /// <summary>
        /// Events reported before Start, kept in arrival order as name and parameter pairs; the
        /// dictionaries are held by reference and have already been trimmed to MAX_FIELDS_COUNT.
        /// </summary>
        private List<KeyValuePair<string, Dictionary<string, object>>> _deferredEvents = new List<KeyValuePair<string, Dictionary<string, object>>>();

        public static FirebaseController Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FirebaseController();
                }
                return _instance;
            }
        }

        public FirebaseController()
        {
        }
        
        public void Init(ICoroutineController coroutineController)
		{
			// The first-run flag is keyed by device UUID, so a different UUID on the same
			// PlayerPrefs counts as a new sign-up.
			var uuid = KeychainUUID.GetUUID();

			// The plugin is initialised before any event is logged, since SignUp and Login both
			// log straight away.
			FirebasePlugin.init();

			if (!PlayerPrefs.HasKey("firebase_apa_" + uuid)) //첫 실행 체크
            {
				// SignUp is sent before the flag is stored, so a crash between the two can send
				// sign_up again on the next run.
				SignUp();
				PlayerPrefs.SetInt("firebase_apa_" + uuid, 1); //한번 이상 실행기록 없으면..
				PlayerPrefs.Save();
            }

            // Login goes out on every Init, including the first, right after sign_up.
            Login();
		}

		private IEnumerator SendPGR()
		{
		    // Waits for InitWithClient, checking once a second, because the ping carries the
		    // player id.
		    while (_client == null)
		    {
                yield return new WaitForSeconds(1f);
            }

            // Runs until the coroutine is stopped, sending one ping per PING_PERIOD_SECONDS; pings
            // go straight to the plugin, so they are neither deferred nor enriched with user
            // properties.
            while (true)
			{
				var data = new Dictionary<string, object>();
				data.Add("user_id", _client.PlayerId);

				FirebasePlugin.logEvent("ping", data);
				yield return new WaitForSeconds(PING_PERIOD_SECONDS);
			}
		}

		private void SignUp()
		{
			// Anything other than an Android or iOS player, such as the editor or a desktop build,
			// is reported as "editor".
			string platform = "editor";
			if (Application.platform == RuntimePlatform.Android)
			{
				platform = "android";
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				platform = "ios";
			}

			var parameters = new Dictionary<string, object>();
			parameters.Add(FirebaseParam.SIGN_UP_METHOD, platform);

			FirebasePlugin.logEvent("sign_up", parameters);
			
			LogInfo("sign_up: {0}", ToLogString(parameters));
		}

		private void Login()
		{
			// Login and SignUp bypass SendCustomEvent, so they are sent even before Start and
			// carry no user properties.
			FirebasePlugin.logEvent("login", null);
			LogInfo("login");
		}

		private void CustomEvent(string eventName, Dictionary<string, object> eventParams)
		{
			if (string.IsNullOrEmpty(eventName))
			{
				return;
			}

			// User properties are rebuilt and pushed before every event, so each event picks up
			// the player's current state rather than the state at login.
			var userProperties = new Dictionary<string, object>();

			var playerIdStr = string.Empty;

			// With no client yet, the user id is left unchanged and is_test is omitted; the
			// profile properties are still sent.
			if (_client != null)
			{
				playerIdStr = _client.PlayerId.ToString();
				FirebasePlugin.setUserId(playerIdStr);
				userProperties.Add("is_test", _client.IsTest);
			}

			if (_profile != null)
			{
				_profile.FillUserProperties(userProperties);
			}

			// An empty dictionary is still sent when neither a client nor a profile is set.
			FirebasePlugin.setUserProperties(userProperties);
			LogInfo("user {0} properties: {1}", playerIdStr, ToLogString(userProperties));

			// Sent without checking _started or the field limit; only SendCustomEvent applies
			// those rules.
			FirebasePlugin.logEvent(eventName, eventParams);
			LogInfo("{0}: {1}", eventName, ToLogString(eventParams));
		}

		private void LogInfo(string message, params object[] args)
		{
			if (_debugLog)
			{
				Log.Info(LogChannels.FirebaseController, "[Firebase] " + message, args);
			}
		}

		private void LogWarning(string message, params object[] args)
		{
			if (_debugLog)
			{
				Log.Warning(LogChannels.FirebaseController, "[Firebase] " + message, args);
			}
		}
			
		private string ToLogString(Dictionary<string, object> data)
		{
			// Values are printed with ToString, one key=value per line.
			if (_debugLog && data != null)
			{
				var builder = new StringBuilder();

				foreach (var param in data)
				{
					builder.AppendLine(param.Key + "=" + param.Value.ToString());
				}

				return builder.ToString();
			}

			return null;
		}

		#region IStatisticProvider implementation

        /// <summary>
        /// Set by InitWithPlayerProfile; when present, it fills the user properties in CustomEvent.
        /// </summary>
        private IPlayerProfileStatistic _profile;

        /// <summary>
        /// Set by InitWithClient; it provides the player id and is_test flag. CurrentDeckEvent
        /// reads it without a null check, so it must be set before decks are reported.
        /// </summary>
        private IClientStatistic _client;

		public void InitWithPlayerProfile(IPlayerProfileStatistic profile)
		{
			_profile = profile;
		}

		public void InitWithClient(IClientStatistic client)
		{
			_client = client;
		}

        /// <summary>
        /// False until Start; while false, SendCustomEvent queues events instead of sending them.
        /// </summary>
        private bool _started;

		public void Start(bool sendDeferredEvents)
		{
			// Set before the replay so that replayed events pass the _started check in
			// SendCustomEvent and are sent instead of being queued again.
			_started = true;

		    if (sendDeferredEvents)
		    {
		        // Iterates over a copy so the list is not changed while being enumerated, then the
		        // list is cleared whether or not the events were sent.
		        foreach (var item in _deferredEvents.ToArray())
		        {
		            SendCustomEvent(item.Key, item.Value);
		        }
            }

		    // With sendDeferredEvents false, every queued event is discarded.
		    _deferredEvents.Clear();
		}

		public void Stop()
		{
			// Only stops sending; events after this are queued again and wait for the next Start.
			_started = false;
		}

		private void SendCustomEvent(string eventName, Dictionary<string, object> eventParams)
		{
            // fix 25 params limitation
		    if (eventParams != null && eventParams.Count > MAX_FIELDS_COUNT)
		    {
                Log.Error(LogChannels.All, "Statistic Event '{0}': Firebase MAX_FIELDS_COUNT is reached; Some fields will be deleted randomly", eventName);

                var deleteCount = eventParams.Count - MAX_FIELDS_COUNT;
                for (var i = 0; i < deleteCount; i ++)
                {
                    eventParams.Remove(eventParams.Last().Key);
                }
            }

			// Trimming happens before the check, so queued events are stored already within the
			// limit.
			if (_started)
			{
				CustomEvent(eventName, eventParams);
			}
			else
			{
				_deferredEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, eventParams));
			}
		}
		#endregion

		private void ProcessCreepOrder(string[] creepOrder, bool fillOrder, out string set, out string order)
		{
            // A null creepOrder leaves set empty and order empty when fillOrder is true, or "N/A"
            // when it is false.
            set = string.Empty;
            order = fillOrder ? string.Empty : "N/A";

		    if (creepOrder != null)
		    {
		        // Distinct creep ids in first-seen order; a creep's position in this list is its
		        // digit in the order string.
		        var types = new List<string>();
		        foreach (var eval in creepOrder)
		        {
		            // Looked up for every entry, including repeats, although only the first
		            // sighting adds to set.
		            var cardType = SettingsStorage.GetCardType(eval);
		            if (!types.Contains(eval))
		            {
		                types.Add(eval);
		                // Unique numbers are appended with no separator. For example,
		                // ["a","b","a","boss1"] with numbers 3, 7 and 9 gives set "379".
		                set += cardType.UniqueNumber;
		            }
		            if (fillOrder)
		            {
		                // Any id containing "boss" gets a "*" before its index, so the example
		                // above gives order "010*2".
		                if (eval.Contains("boss"))
		                {
		                    order += "*";
		                }
		                order += types.IndexOf(eval);
		            }
		        }
            }
		}

		private void FillCreepSet(Dictionary<string, object> data, MapLevel mapLevel)
		{
		    // A null map level adds neither key, so the event simply lacks creep_set and
		    // creep_order.
		    if (mapLevel != null)
		    {
		        string set, order;
                // Live spawn settings give both the set and the order; base settings give only the
                // set, with order "N/A"; with neither, both keys are "N/A".
                if (mapLevel.SpawnSettings != null)
                {
                    ProcessCreepOrder(mapLevel.SpawnSettings.CreepSetStatistic(), true, out set, out order);
                }
                else if (mapLevel.BaseSpawnSettings != null)
                {
                    ProcessCreepOrder(mapLevel.BaseSpawnSettings.CreepSetStatistic(), false, out set, out order);
                }
		        else
		        {
		            set = order = "N/A";
		        }

                // Uses Add, so the dictionary must not already hold these keys; for example,
                // FillStatisticContext, which runs just before this in the battle events, must not
                // add them.
                data.Add("creep_set", set);
                data.Add("creep_order", order);
            }
		}

		private void CheckPvpOpponentStatistic(Dictionary<string, object> data, MiningLeagueGroup group = null, bool? isBot = null)
		{
            Debug.LogWarning("fix me");
		}

		private string CardMask(ICardInstance card, int isShared = 0)
		{
			// A null card or a resource has no mask, and both give "N/A".
			if (card == null || card.Kind == CardInstanceKind.Resource)
			{
				return "N/A";
			}

			if (card.Kind == CardInstanceKind.Rune)
			{
				// Rune layout is version letter, three-digit type number and rarity letter, where
				// rarity 0 is 'A' and 2 is 'C'. For example, type 42 with rarity 1 gives "A042B".
				return string.Format("{0}{1:000}{2:0}", RUNE_MASK_VERSION, SettingsStorage.GetCardType(card.CardType.Id).UniqueNumber, Convert.ToChar('A' + (card.Upgrades).Rarity));
			}

			// Card layout is version, three-digit type number, rarity letter, three-digit fuse
			// level, two-digit use count, one-digit share flag and three-digit shard count. For
			// example, 42, rarity 1, fuse 5, use count 3, not shared and 12 shards gives
			// "B042B00503012". Values wider than their padding add digits and shift the later
			// fields.
			return string.Format("{0:0}{1:000}{2:0}{3:000}{4:00}{5:0}{6:000}",
				CARD_MASK_VERSION,
				card.CardType.UniqueNumber,
				Convert.ToChar('A' + (card.Upgrades).Rarity),
				(card.Upgrades).FuseLevel,
				(int)(card.Upgrades).UseCount,
				isShared,
				card.ShardsCount);
		}

		private string RuneMask(ICardInstance card)
		{
			// Only towers and cards of kind None carry rune slots; every other card, including
			// null, gives "N/A".
			if (card != null && (card.Kind == CardInstanceKind.Tower || card.Kind == CardInstanceKind.None))
			{
				var result = RUNE_MASK_VERSION;

				var activeRunes = card.Upgrades.ActiveRunes;

				// Each slot adds exactly four characters, three digits and a rarity letter, with
				// empty slots as "0000". For example, a rune of type 7 and rarity 2 followed by an
				// empty slot gives "A007C0000".
				for (int i = 0; i < activeRunes.Length; i++)
				{
					if (activeRunes[i] != null)
					{
						result += string.Format("{0:000}{1:0}", SettingsStorage.GetCardType(activeRunes[i].CardTypeId).UniqueNumber, Convert.ToChar('A' + activeRunes[i].Rarity));
					}
					else
					{
						result += "0000";
					}
				}
				
				return result;
			}

			return "N/A";
		}

		private string GetCardType(ICardInstance card)
		{
			// Resources are checked first because they have no upgrades to read rarity from.
			if (card.Kind == CardInstanceKind.Resource)
			{
				return card.Resource.Type.Type.ToString();
			}

			var rarity = card.Upgrades.Rarity;

			// The checks run in order rune, use enchant, fuse enchant, shard and then plain card,
			// so a shard that also has an enchant role is reported under the role. The result is
			// the category with the rarity appended, such as "shard2".
			if (card.Kind == CardInstanceKind.Rune)
			{
				return "rune" + rarity;
			}

			if (card.CardType.Role == CardRole.UseEnchant)
			{
				return "count" + rarity;
			}

			if (card.CardType.Role == CardRole.FuseEnchant)
			{
				return "feeder" + rarity;
			}

			if (card.IsShard)
			{
				return "shard" + rarity;
			}

			return "card" + rarity;
		}

		private void FillCardInfo(ICardInstance card, out string name, out string category, out int quantity)
		{
			// Resources report their currency name and amount, truncated to int. Cards report
			// their type id and a quantity of 1, or their shard count for shards.
			if (card.Kind == CardInstanceKind.Resource)
			{
				category = "resource";
				name = card.Resource.Type.CurrencyType;
				quantity = (int)card.Resource.Amount;
			}
			else
			{
				category = card.Kind == CardInstanceKind.Rune ? "rune" : card.IsShard ? "shard" : "card";
				name = card.CardType.Id;
				quantity = card.IsShard ? card.ShardsCount : 1;
			}
		}

		public void LevelUpEvent(int level)
		{	
			// The level is sent under Firebase's reserved "level" key.
			var param = new Dictionary<string, object>();
			
			param.Add(FirebaseParam.LEVEL, level);

			SendCustomEvent("level_up", param);
        }

		public void OfferEvent(string eventName, string productName, string transactionId, PurchaseSource source, int price, string currency)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add(FirebaseParam.PRODUCT_ID, productName);
            param.Add(FirebaseParam.PRODUCT_NAME, productName);
            param.Add(FirebaseParam.PRODUCT_CATEGORY, "Offer");
            param.Add(FirebaseParam.TRANSACTION_ID, transactionId);

            // The price arrives in hundredths and is sent as a decimal value; for example, 499
            // becomes 4.99.
            param.Add(FirebaseParam.VALUE, price/100d);

            // Only USD goes under the standard currency key; any other currency string is sent as
            // virtual_currency.
            param.Add(currency == "USD" ? FirebaseParam.CURRENCY : FirebaseParam.VIRTUAL_CURRENCY, currency);
            // ContextOffer purchases are tagged "banner" and all other sources "shop".
            param.Add("offer_source", source == PurchaseSource.ContextOffer ? "banner" : "shop");

			SendCustomEvent(eventName, param);
        }

        public void RevenueEvent(string productName, bool offer, string transactionId, int price, decimal localPrice, string localCurrency)
        {
        }

		// ----------- Gameplay ---------------

		public void BattleStartEvent(MapPointState state, SessionProgress progress, string deckId)
		{
			// Defaults are added first and then overwritten by index, which needs progress to be
			// non-null.
			var param = new Dictionary<string, object>();

			param.Add("battle_id", "N/A");
			param.Add("deck_id", "N/A");
			param.Add("challengeN", 0);
			param.Add("difficulty", 0);
			param.Add("is_competitive", false);

			param["battle_id"] = progress.BattleUid;
			param["deck_id"] = deckId;
			param["challengeN"] = progress.ChallengeNumber;
			param["difficulty"] = (int)progress.DifficultyMode;
			
			// A progress without a mining league group passes null to the competitiveness check.
			var competitive = ConstantData.PvpConfig.IsCompetitivePlayersCount(progress.MiningLeagueGroup == null ? null : progress.MiningLeagueGroup.GroupLeaderboard);

			param["is_competitive"] = competitive;

			// A null state only drops the map-point context and the creep keys; the event is still
			// sent.
			if (state != null)
			{
				state.FillStatisticContext(param);
				FillCreepSet(param, state.MapLevel);
			}

			SendCustomEvent("battle_start", param);
		}

		public void BattleRestartedEvent(MapPointState state, SessionEndReport report, string deckId)
		{
			// Same layout as the finish events, so a restart can be compared with a victory or
			// defeat for the same battle_id.
			var param = new Dictionary<string, object>();

			param.Add("battle_id", report.BattleUid);
			param.Add("deck_id", deckId);
			param.Add("challengeN", report.ChallengeNumber);
			param.Add("difficulty", (int)report.DifficultyMode);
			param.Add("battle_time", report.SessionDuration);
			param.Add("wave_count", report.StatisticContext.WavesDefended);

			param.Add("mission_currency", report.PrimeLeft);
			param.Add("mission_lifes", report.StatisticContext.PlayerHp);


			if (state != null)
			{
				state.FillStatisticContext(param);
				FillCreepSet(param, state.MapLevel);
			}

			SendCustomEvent("battle_restarted", param);
		}

		public void BattleContinueEvent(MapPointState state, SessionProgress progress, double battleTime, int waveCount, string deckId)
        {
            // Live progress is used here instead of an end report, which is why time and wave
            // count come in as parameters.
            var param = new Dictionary<string, object>();

			param.Add("battle_id", progress.BattleUid);
			param.Add("deck_id", deckId);
			param.Add("challengeN", progress.ChallengeNumber);
			param.Add("difficulty", (int)progress.DifficultyMode);
			param.Add("battle_time", battleTime);
			param.Add("wave_count", waveCount);

			param.Add("mission_currency", progress.LeftCurrency);
			param.Add("mission_lifes", progress.PlayerHp);

			if (state != null)
			{
				state.FillStatisticContext(param);
				FillCreepSet(param, state.MapLevel);
			}

			SendCustomEvent("battle_continue", param);
		}


        public void BattleFinishEvent(MapPointState state, SessionEndReport report, bool aborted, string deckId)
        {
            string eventName;

			// The aborted flag wins over the report result, so an aborted win is still reported as
			// battle_exit, and a restart counts as an exit too.
			if (aborted || report.Result == SessionResult.Aborted || report.Result == SessionResult.Restart)
			{
				eventName = "battle_exit";
			}
			else if (report.Result == SessionResult.Win)
			{
                eventName = "battle_victory";
            }
			else if (report.Result == SessionResult.Loss)
			{
				eventName = "battle_defeat";
            }
            else
            {
                // Any other result throws before anything is queued or sent.
                throw new Exception("Unsuppoprted session result");
            }

			var param = new Dictionary<string, object>();

			param.Add("battle_id", report.BattleUid);
			param.Add("deck_id", deckId);

			param.Add("challengeN", report.ChallengeNumber);
			param.Add("difficulty", (int)report.DifficultyMode);

			param.Add("battle_time", report.SessionDuration);
			param.Add("wave_count", report.StatisticContext.WavesDefended);

			param.Add("mission_currency", report.PrimeLeft);
			param.Add("mission_lifes", report.StatisticContext.PlayerHp);

			if (state != null)
			{
				state.FillStatisticContext(param);
				FillCreepSet(param, state.MapLevel);

				if (report.Mode == SessionMode.PvpLeague && report.Result == SessionResult.Win)
				{
					CheckPvpOpponentStatistic(param, report.MiningLeagueGroup, report.OpponentKind != PvpOpponentKind.Remote);
				}
			}

			SendCustomEvent(eventName, param);
        }

		// ------------ Cards ---------------------

		public string CurrentDeckEvent(string buid, IEnumerable<RegularCardInstance> deck)
        {
			// The id is player id, "$" and the current Unix time in milliseconds, such as
			// "123$1700000000000". It is returned even when the deck is null and nothing is sent,
			// so the battle events can reuse it.
			string deckId = _client.PlayerId + "$" + DateTimeExtensions.ToUnixTimeMs(DateTime.UtcNow);

            if (deck != null)
            {
				var array = deck.ToArray();

                Dictionary<string, object> prm = new Dictionary<string, object>();
                prm.Add("battle_id", buid);
				prm.Add("deck_id", deckId);

                Dictionary<string, object> prm2 = new Dictionary<string, object>();
                prm2.Add("battle_id", buid);
                prm2.Add("deck_id", deckId);

				// Always twelve slots: missing cards become "N/A" and cards past the twelfth are
				// not reported. Card and rune masks go in separate events because 2 ids plus 24
				// masks would be 26 fields, over MAX_FIELDS_COUNT.
				var deckSize = 12;
				for (var i = 0; i < deckSize; i ++)
                {
                    var card = i < array.Length ? array[i] : null;
                    prm.Add("card_mask_" + i, CardMask(card));
                    prm2.Add("rune_mask_" + i, RuneMask(card));
                }
                
                SendCustomEvent("current_cards", prm);
                SendCustomEvent("current_runes", prm2);
            }

			return deckId;
        }

		private void SpendVirtualCurrency(string currency, int value, string itemName)
		{
			var param = new Dictionary<string, object>();

			param.Add("item_name", itemName);
			param.Add("virtual_currency", currency);
			param.Add("value", value);

			SendCustomEvent("spend_virtual_currency", param);
		}

		public void SpendResourceEvent(PlayerResource resource, CurrencyAction action)
		{
			// The amount is negated and truncated to int before being reported as the value.
			SpendVirtualCurrency(resource.Type.CurrencyType, -(int)resource.Amount, action.ToString());
        }

        public void SpendVideoEvent(string context)
        {
			// Watching a video is counted as spending one unit of a "video" currency, with the
			// context as the item name.
			SpendVirtualCurrency("video", 1, context);
        }

		private void ItemBoughtEvent(string currency, 
		                             int price, 
		                             string itemName, 
		                             string itemCategory, 
		                             int quantity,
		                             float discount = 0,
		                             string cardMask = "N/A",
		                             string runeMask = "N/A",
		                             int slot = -1,
		                             bool isFast = false)
		{
			// Every purchase sends the same set of keys, so purchases from different paths can be
			// compared. The resource and booster overloads keep the defaults of slot -1, no
			// discount and "N/A" masks.
			var param = new Dictionary<string, object>();

			param.Add("slot_id", slot);
			param.Add("discount", discount);

			param.Add("event_category", "item_bought");

			param.Add("item_name", itemName);
			param.Add("item_category", itemCategory);

			param.Add("virtual_currency", currency);
			param.Add("value", price);

			param.Add("card_mask", cardMask);
			param.Add("rune_mask", runeMask);

			param.Add("quantity", quantity);

			param.Add("is_fast", isFast);

			SendCustomEvent("item_bought", param);
		}

		public void ItemBoughtEvent(int slot, ResourceTypes currency, int price, float discount, ICardInstance card, int isShared)
		{
			string itemName, itemCategory;
			int quantity;

			// The name, category and quantity follow the card's kind, so a resource bought in a
			// slot is reported as a resource with its amount.
			FillCardInfo(card, out itemName, out itemCategory, out quantity);

			ItemBoughtEvent(currency.ToString(),
			                price,
			                itemName,
			                itemCategory,
			                quantity,
							discount,
                            CardMask(card, isShared),
			                RuneMask(card),
			                slot);
		}

        public void ResourceBoughtEvent(ResourceTypes currency, int price, string itemName, int quantity, bool isFast = false)
        {
            // The named isFast argument skips the unused discount, mask and slot defaults.
            ItemBoughtEvent(currency.ToString(),
                            price,
                            itemName,
                            "resource",
                            quantity,
                            isFast: isFast);
        }

		public void BoosterBoughtEvent(string currency, 
		                               int price, 
		                               string itemName, 
		                               int quantity = 1)
		{
			ItemBoughtEvent(currency,
			                price,
			                itemName,
			                "booster",
			                quantity);
		}

		private void ItemTakenEvent(CurrencyAction action,
		                            string itemName,
		                            string itemCategory,
		                            string cardMask,
		                            string runeMask,
		                            int quantity)
		{
			// Takes the mask strings as input, so callers without a card can pass "N/A".
			var param = new Dictionary<string, object>();
			
			param.Add("source", action.ToString());
			
			param.Add("event_category", "item_taken");
			
			param.Add("item_name", itemName);
			param.Add("item_category", itemCategory);
			
			param.Add("card_mask", cardMask);
			param.Add("rune_mask", runeMask);
			
			param.Add("quantity", quantity);
			
			SendCustomEvent("item_taken", param);
		}

		public void CardTakenEvent(ICardInstance card, CurrencyAction action, int isShared)
		{
			string itemName, itemCategory;
			int quantity;
			
			FillCardInfo(card, out itemName, out itemCategory, out quantity);
			
			ItemTakenEvent(action,
			               itemName,
			               itemCategory,
			               CardMask(card, isShared),
			               RuneMask(card),
			               quantity);
		}

		public void ResourceTakenEvent(PlayerResource resource, CurrencyAction action)
		{
			// Resources have no masks, and the amount is truncated to int.
			ItemTakenEvent(action,
			               resource.Type.CurrencyType,
			               "resource",
			               "N/A",
                           "N/A",
			               (int)resource.Amount);
		}

		private void CardActionEvent(string eventName,
		                             string eventCategory,
		                             ICardInstance card,
		                             int isShared)
		{
			string itemName, itemCategory;
			int quantity;
			
			// The quantity is computed by FillCardInfo but is not included in these events.
			FillCardInfo(card, out itemName, out itemCategory, out quantity);

			var param = new Dictionary<string, object>();
			
			param.Add("event_category", eventCategory);
			
			param.Add("item_name", itemName);
			param.Add("item_category", itemCategory);
			
			param.Add("card_mask", CardMask(card, isShared));
			param.Add("rune_mask", RuneMask(card));
			
			SendCustomEvent(eventName, param);
		}

		public void CardEvolvedEvent(ICardInstance card, int isShared)
		{
			CardActionEvent("card_evolved", "item_evolved", card, isShared);
		}

		public void CardFlipedEvent(ICardInstance card, int isShared, string currency, int value)
		{
			string itemName, itemCategory;
			int quantity;
			
			// Like CardActionEvent, but it also records the currency and amount of the flip.
			FillCardInfo(card, out itemName, out itemCategory, out quantity);

			var param = new Dictionary<string, object>();
			
			param.Add("event_category", "item_fliped");
			
			param.Add("item_name", itemName);
			param.Add("item_category", itemCategory);

			param.Add("virtual_currency", currency);
			param.Add("value", value);
			
			param.Add("card_mask", CardMask(card, isShared));
			param.Add("rune_mask", RuneMask(card));
			
			SendCustomEvent("card_fliped", param);
		}

		public void CardSoldEvent(ICardInstance card, int isShared)
		{
			CardActionEvent("card_sold", "item_sold", card, isShared);
		}

		public void FusedInEvent(ICardInstance target, int targetIsShared, ICardInstance source, int sourceIsShared)
		{
		}

		public void FusedOutEvent(ICardInstance target, int targetIsShared, ICardInstance source, int sourceIsShared)
		{
			// Unlike the other card events, it reads CardType directly, so both cards must be real
			// cards and not resources.
			var param = new Dictionary<string, object>();
			
			param.Add("event_category", "card_fused");
			
			param.Add("item_name", target.CardType.Id);
			param.Add("item_category", "card");
			
			param.Add("source_item_name", source.CardType.Id);
			
			param.Add("target_card_mask", CardMask(target, targetIsShared));
			param.Add("target_rune_mask", RuneMask(target));
			
			param.Add("source_card_mask", CardMask(source, sourceIsShared));
			param.Add("source_rune_mask", RuneMask(source));
			
			SendCustomEvent("card_fused", param);
		}

		// ------------ Runes ---------------------

		private void RuneActionEvent(string eventName, string runeCardId)
		{
			// All three rune events share the "rune_used" category; only the event name tells them
			// apart.
			var param = new Dictionary<string, object>();
			
			param.Add("event_category", "rune_used");
			
			param.Add("item_name", runeCardId);
			param.Add("item_category", "rune");
			
			SendCustomEvent(eventName, param);
		}

		public void RuneEjected(string runeCardId)
		{
			RuneActionEvent("rune_ejected", runeCardId);
		}

		public void RuneInserted(string runeCardId)
		{
			RuneActionEvent("rune_inserted", runeCardId);
		}

		public void RuneSold(string runeCardId)
		{
			RuneActionEvent("rune_sold", runeCardId);
		}

		// ---------- Mining ------------

		public void MineCapturedEvent(SessionEndReport report, int newLevel)
		{
			// report.MiningGroup must be set; level_before comes from the report's difficulty.
			var param = new Dictionary<string, object>();
			
			param.Add("battle_id", report.BattleUid);
			param.Add("point_name", report.PointName);
			param.Add("mine_resource", report.MiningGroup.State.ResourceStorage.ResourceType.CurrencyType);
			param.Add("level_before", report.Difficulty);
			param.Add("level_after", newLevel);
			
			SendCustomEvent("mine_captured", param);
		}

		public void MineLostEvent(SessionEndReport report, MiningGroup group, int oldLevel)
		{
			var param = new Dictionary<string, object>();
			
			// level_before is always sent; with no group, the opponent and mine keys are left out
			// instead of being filled with placeholders.
			param.Add("level_before", oldLevel);

			if (group != null)
			{
				param.Add("point_name", group.PointName);
				param.Add("mine_resource", group.State.ResourceStorage.ResourceType.CurrencyType);
				param.Add("level_after", group.State.ResourceStorage.Level);
				param.Add("opponent_id", group.OwnerPlayerId);
				param.Add("opponent_level", group.State.OwnerLevel);
				param.Add("opponent_rating", group.State.OwnerPvpRating);
				param.Add("opponentN_rating", group.State.NormalizedOwnerPvpRating);
			}

			param.Add("battle_time", report.SessionDuration);

		    // Wave count is added only when the report has a statistic context.
		    if (report.StatisticContext != null)
		    {
                param.Add("wave_count", report.StatisticContext.WavesDefended);
            }
			
			SendCustomEvent("mine_lost", param);
		}

		public void RivalRepickedEvent()
		{
			SendCustomEvent("rival_repicked", null);
		}

		public void TasksResetedEvent()
		{
			SendCustomEvent("tasks_reseted", null);
		}

		public void MailRewardTakenEvent(MailboxMessage msg)
		{
			MailActionEvent("mail_reward_taken", msg);
		}

		public void BonusChestOpenedEvent(List<BonusLootCard> loot)
		{
			var param = new Dictionary<string, object>();
			
			// One key per loot entry, holding its GetCardType label, so more than 25 cards get
			// trimmed by SendCustomEvent.
			for (var i = 0; i < loot.Count; i++)
			{
				param.Add("item_type_" + i, GetCardType(loot[i].Card));
			}

			SendCustomEvent("chest_opened", param);
		}

		public void LeagueChestOpenedEvent(ICardInstance[][] loot)
		{
			var param = new Dictionary<string, object>();

			// Assumes a non-empty loot array in which every booster has the size of the first one.
			var boosters = loot.Length;
			var boosterSize = loot[0].Length;

			for (var i = 0; i < boosters; i++)
			{
				for (var j = 0; j < boosterSize; j++)
				{
					string itemName, itemCategory;
					int quantity;

					FillCardInfo(loot[i][j], out itemName, out itemCategory, out quantity);

					// Flattens the booster and slot into one running index; for example, with
					// three cards per booster, booster 1, card 2 gives index 5. Each item adds
					// three keys, so more than eight items get trimmed by SendCustomEvent.
					var index = boosterSize * i + j;

					param.Add(string.Format("item_{0}_name", index), itemName);
					param.Add(string.Format("item_{0}_category", index), itemCategory);
					param.Add(string.Format("item_{0}_qty", index), quantity);
				}
			}

			SendCustomEvent("league_chest_opened", param);
		}

		public void LeagueRewardCollectedEvent(LeagueMinePointState pointState, LeagueRewardState rewardState)
		{
			// Placeholders are sent when pointState is null, so the event always carries the same
			// keys.
			var param = new Dictionary<string, object>
			{
				{"point_name", "N/A"},
				{"mine_resource", "N/A"},
				{"point_level", 0},
				{"reward_type", "N/A"},
				{"lb_postition", 0}, // typo is legacy
				{"league_name", "N/A"},
				{"is_competitive", false}
			};

			if (pointState != null)
			{
				param["point_name"] = pointState.PointName;
				param["mine_resource"] = pointState.CachedInfo.MineResource.CurrencyType;
				param["point_level"] = pointState.BattleDifficulty;

				if (pointState.Record != null)
				{
					param["league_name"] = pointState.Record.League.ToString();
					// FindIndex returns -1 when the player is missing, so the position is 1-based
					// and 0 means not on the board.
					param["lb_postition"] = pointState.Record.SavedLeaderboard.FindIndex((e) => e.ClientId == PWD.Core.Client.PlayerId) + 1;

					// in_advance applies when the point is not at its top league and its
					// difficulty is at or above the league's preliminary finish bound. Otherwise a
					// new mine is first_open and the reward state picks blue, green or red.
					var isInAdvanceReward = !ConstantData.PvpConfig.IsMaxLeagueForPoint(pointState.PointName, pointState.Record.League) &&
					                  !(pointState.BattleDifficulty < ConstantData.PvpConfig.GetPreliminaryFinishBound(pointState.Record.League));

					param["reward_type"] = isInAdvanceReward ? "in_advance" :
						pointState.MineState == LeagueMineState.New
							? "first_open"
							: rewardState == LeagueRewardState.DontChange
								? "blue"
								: rewardState == LeagueRewardState.ToNext
									? "green"
									: rewardState == LeagueRewardState.ToPrev
										? "red"
										: "N/A";

					var competitive = ConstantData.PvpConfig.IsCompetitivePlayersCount(pointState.Record.SavedLeaderboard);

					param["is_competitive"] = competitive;
				}
			}

			SendCustomEvent("league_reward_collected", param);
		}
		
		public void CardLevelUpEvent(ICardInstance card, int isShared)
		{
            var param = new Dictionary<string, object>();

			// The fuse level is reported both on its own and inside card_mask.
			param.Add("card_level", card.Upgrades.FuseLevel);
			param.Add("card_mask", CardMask(card, isShared));
			param.Add("rune_mask", RuneMask(card));

			SendCustomEvent("card_level_up", param);
		}

		public void LeagueAcquiredEvent(LeagueMinePointState pointState, MiningLeagueGroup assignedGroup, MiningLeagueGroup prevGroup)
		{
			var param = new Dictionary<string, object>
			{
				{"point_name", "N/A"},
				{"mine_resource", "N/A"},
				{"point_level", 0},
				{"league_name", "N/A"},
				{"prev_league_name", "N/A"},
				{"league_group_id", "N/A"},
				{"is_competitive", false},
				{"time_to_finish", TimeSpan.Zero}
			};

			if (pointState != null)
			{
				param["point_name"] = pointState.PointName;
				param["mine_resource"] = pointState.CachedInfo.MineResource.CurrencyType;
				param["point_level"] = pointState.BattleDifficulty;
				// When pointState is present, assignedGroup is read without a null check.
				param["league_name"] = assignedGroup.League.ToString();
				param["prev_league_name"] = (prevGroup != null) ? prevGroup.League.ToString() : "N/A";
				param["league_group_id"] = assignedGroup.Id;
				param["is_competitive"] = ConstantData.PvpConfig.IsCompetitivePlayersCount(assignedGroup.GroupLeaderboard);
				// Remaining run time, measured against the profile's clock; it stays TimeSpan.Zero
				// when pointState is null.
				param["time_to_finish"] = assignedGroup.RunEndTime - Core.PlayerProfile.CurrentTime;
			}

			SendCustomEvent("league_acquired", param);
		}

		public void LeagueRunOverEvent(LeagueMinePointState pointState)
		{
			var param = new Dictionary<string, object>
			{
				{"point_name", "N/A"},
				{"mine_resource", "N/A"},
				{"point_level", 0},
				{"reward_type", "N/A"},
				{"lb_postition", 0}, // typo is legacy
				{"league_name", "N/A"},
				{"is_competitive", false},
				{"league_group_id", "N/A"}
			};


			if (pointState != null)
			{
				param["point_name"] = pointState.PointName;
				param["mine_resource"] = pointState.CachedInfo.MineResource.CurrencyType;
				param["point_level"] = pointState.BattleDifficulty;


				// The reward state is computed here from the saved leaderboard rather than passed
				// in, and pointState.Record is read without a null check.
				var rewardState = MiningLeaderboardEntry.CalculateRewardState(PWD.Core.Client.PlayerId, pointState.Record.SavedLeaderboard, ConstantData.PvpConfig, false);

				// There is no in_advance case here, unlike LeagueRewardCollectedEvent.
				param["reward_type"] = pointState.MineState == LeagueMineState.New
					? "first_open"
					: rewardState == LeagueRewardState.DontChange
						? "blue"
						: rewardState == LeagueRewardState.ToNext
							? "green"
							: rewardState == LeagueRewardState.ToPrev
								? "red"
								: "N/A";

				param["lb_postition"] = pointState.Record.SavedLeaderboard.FindIndex((e) => e.ClientId == PWD.Core.Client.PlayerId) + 1;

				param["league_name"] = pointState.Record.League.ToString();

                var competitive = ConstantData.PvpConfig.IsCompetitivePlayersCount(pointState.Record.SavedLeaderboard);

				param["is_competitive"] = competitive;
			
				param["league_group_id"] = pointState.Record.CurrentGroupId;
			}

			SendCustomEvent("league_run_over", param);
		}

		// -------- Start Session Event ----------------

		public void LoadedEvent()
		{
			SendCustomEvent("loaded", null);
		}

		// random select events

		public void NodeReactivatedEvent(MapPointState state, string currency)
		{
			var param = new Dictionary<string, object>();

			param.Add("virtual_currency", currency);

			if (state != null)
			{
				// There are no creep keys here, unlike NodeRerolledEvent.
				state.FillStatisticContext(param);
			}

			SendCustomEvent("node_reactivated", param);
		}

		public void NodeRerolledEvent(MapPointState state, string currency, int value)
		{
			var param = new Dictionary<string, object>();

			param.Add("virtual_currency", currency);
			param.Add("value", value);

			if (state != null)
			{
				state.FillStatisticContext(param);
				FillCreepSet(param, state.MapLevel);
			}

			SendCustomEvent("node_rerolled", param);
		}

		// mail events

		private void MailActionEvent(string eventName, MailboxMessage msg)
		{
			// Stays empty for message types that aren't handled, and the event is still sent with
			// an empty subject.
			var subject = string.Empty;

			if (msg is RewardMessage)
			{
				var mail = msg as RewardMessage;

				// A reward mail names its card type, or its currency when it has no card.
				if (string.IsNullOrEmpty(mail.CardTypeId))
				{
					subject = mail.PlayerResource.Type.CurrencyType;
				}
				else
				{
					subject = mail.CardTypeId;
				}
			}
			else if (msg is PvpAttackDisplayInfoMessage)
			{
				var mail = msg as PvpAttackDisplayInfoMessage;

				// Checked in order: an attacker win takes priority over give-up and level
				// reduction, and anything else counts as a successful defence.
				if (mail.AttackerWon)
				{
					subject = "mineLost";
				}
				else if (mail.OpponentGaveUp)
				{
					subject = "opponentGaveUp";
				}
				else if (mail.Type == PvpInfoMessageType.ReduceMineLevel)
				{
					subject = "reduceMineLevel";
				}
				else
				{
					subject = "mineDefended";
				}
			}
			else
			{
				LogWarning("Not implemented mail statistic message type: {0}", msg.GetType());
			}

			var param = new Dictionary<string, object>();
			
			param.Add("mail_subject", subject);
			
			SendCustomEvent(eventName, param);
		}

		public void MailReadEvent(MailboxMessage msg)
		{
			MailActionEvent("mail_read", msg);
		}

		public void MailReceivedEvent(MailboxMessage msg)
		{
			MailActionEvent("mail_received", msg);
		}

		// facebook

		public void FacebookConnectedEvent()
		{
			var param = new Dictionary<string, object>();

			// Reads the connected Facebook user, so it should only be called after login has
			// produced a local user.
			param.Add("facebook_id", PWD.Core.FacebookPlatform.localUser.id);
			
			SendCustomEvent("facebook_connected", param);
		}

		public void FacebookSharedEvent()
		{
			var param = new Dictionary<string, object>();
			
			param.Add("facebook_id", PWD.Core.FacebookPlatform.localUser.id);
			
			SendCustomEvent("facebook_shared", param);
		}

		// others

		public void LimitIncreasedEvent(string type)
		{
			var param = new Dictionary<string, object>();
			
			param.Add("type", type);

			SendCustomEvent("limit_increased", param);
		}

		public void LimitReachedEvent(string type)
		{
			var param = new Dictionary<string, object>();
			
			param.Add("type", type);
			
			SendCustomEvent("limit_reached", param);
		}
		
		public void UnlockAchievementEvent(string id, int grade)
		{
			var param = new Dictionary<string, object>();
			
			param.Add("achievement_id", id);
			param.Add("achievement_grade", grade);

			SendCustomEvent("unlock_achievement", param);
		}

		public void ProfileResetedEvent(uint newPlayerId)
		{
			var param = new Dictionary<string, object>();
			
			param.Add("new_user_id", newPlayerId);

			// Calls CustomEvent directly, so this event is sent even before Start and is never
			// trimmed. It is tagged with the current client's player id, with the new id as a
			// parameter.
			CustomEvent("profile_reseted", param);
		}

		public void RandomShopRefreshedEvent()
		{
			SendCustomEvent("random_shop_refreshed", null);
		}

		public void VideoStartEvent(string id, string context)
		{
			var param = new Dictionary<string, object>();
			
			param.Add("video_id", id);
            param.Add("menu_id", context);
			
			SendCustomEvent("video_start", param);
		}

		public void VideoFinishedEvent(string id, string context)
		{
			var param = new Dictionary<string, object>();

			param.Add("video_id", id);
			param.Add("menu_id", context);
			
			SendCustomEvent("video_finished", param);
		}

		public void CardSharedEvent(ICardInstance card, int isShared)
		{
			var param = new Dictionary<string, object>();
			
			param.Add("card_mask", CardMask(card, isShared));
			param.Add("rune_mask", RuneMask(card));
			
			SendCustomEvent("card_shared", param);
		}

		public void CardUnsharedEvent(ICardInstance card, int isShared)
		{
			var param = new Dictionary<string, object>();
			
			param.Add("card_mask", CardMask(card, isShared));
			param.Add("rune_mask", RuneMask(card));
			
			SendCustomEvent("card_unshared", param);
		}

		public void CardExperienceCutEvent(ICardInstance card, float hadExp)
		{
			var param = new Dictionary<string, object>();
			
			// No share flag is passed, so the mask's share digit is always 0.
			param.Add("card_mask", CardMask(card));
			
			param.Add("exp_before", hadExp);
			param.Add("exp_after", card.Upgrades.FuseExp);
			
			SendCustomEvent("card_exp_cut", param);
		}

		public void HelpRequestedEvent(MapPointState state)
		{
			var param = new Dictionary<string, object>();
			
			// state is required here, unlike the other events that take a MapPointState.
			state.FillStatisticContext(param);
			
			SendCustomEvent("help_requested", param);
		}

		// error event

		public void SyncFailedEvent()
		{
        }

		public void MemoryWarningEvent()
		{
        }

		public void FetchMessagesEvent()
		{
		}


		// ----------- GMEvents -----------------

		public void GMEventsCurrencyDropEvent(SharedTypes.BaseGMEvent gmEvent, string source, int amount)
		{
			var param = new Dictionary<string, object>
			{
				{"gm_event_id", gmEvent.EventId},
				{"drop_source", source},
				{"drop_amount", amount}
			};

			SendCustomEvent("gm_event_currency_drop", param);
		}

		public void GMEventsDoRollEvent(SharedTypes.BaseGMEvent gmEvent, int itemId, int currencyPrice, int premiumPrice, string loot)
		{
			// remove prefix from card type name
            if (loot.Length > 5)
            {
                // Drops the first five characters and keeps at most 36 after them. For example,
                // length 50 keeps characters 5 to 40 and length 20 keeps 5 to 19. Strings of five
                // characters or fewer are sent unchanged.
                loot = loot.Length > 41 ? loot.Substring(5, 36) : loot.Substring(5);
            }

			var param = new Dictionary<string, object>
			{
				{"gm_event_id", gmEvent.EventId},
				{"item_id", itemId + 1},
				{"currency_price", currencyPrice},
				{"premium_price", premiumPrice},
				{"loot", loot}
			};

			SendCustomEvent("gm_event_do_roll", param);
		}

		public void GMEventsDoTaskEvent(SharedTypes.BaseGMEvent gmEvent, int itemId, string loot)
		{
            // remove prefix from card type name
            if (loot.Length > 5)
            {
                // Same trimming as GMEventsDoRollEvent, so loot from rolls and tasks can be
                // compared.
                loot = loot.Length > 41 ? loot.Substring(5, 36) : loot.Substring(5);
            }

            var param = new Dictionary<string, object>
			{
				{"gm_event_id", gmEvent.EventId},
				{"item_id", itemId + 1},
				{"loot", loot}
			};

			SendCustomEvent("gm_event_do_task", param);
		}

		public void GMEventsZoneBattleResultEvent(SharedTypes.ZoneGMEvent zoneEvent, SessionProgress sessionProgress)
		{
			// The reward is the loot resource amount, so LootResource must be non-null.
			var param = new Dictionary<string, object>
			{
				{"gm_event_id", zoneEvent.EventId},
				{"result", sessionProgress.Result.ToString()},
				{"difficulty", sessionProgress.DifficultyLevel},
				{"challenge", sessionProgress.ChallengeNumber},
				{"reward", sessionProgress.LootResource.Amount}
			};

			SendCustomEvent("gm_event_zone_battle", param);
		}

		public void GMEventsZoneStaminaEvent(SharedTypes.ZoneGMEvent zoneEvent, string source, int price)
		{
			var param = new Dictionary<string, object>
			{
				{"gm_event_id", zoneEvent.EventId},
				{"operation", source},
				{"price", price}
			};
			
			SendCustomEvent("gm_event_zone_stamina", param);
		}

		public void GMEventsZoneDoubleBoosterEvent(SharedTypes.ZoneGMEvent zoneEvent)
		{
			var param = new Dictionary<string, object>
			{
				{"gm_event_id", zoneEvent.EventId},
				{"price", zoneEvent.DoubleBoosterDropPrice}
			};

			SendCustomEvent("gm_event_zone_boost_2", param);
		}

		public void GMEventsZoneBoosterEvent(SharedTypes.ZoneGMEvent zoneEvent, string boosterId, int price, int count, bool doubleDrop)
		{
			var param = new Dictionary<string, object>
			{
				{"gm_event_id", zoneEvent.EventId},
				{"booster", boosterId},
				{"price", price},
				{"count", count},
				{"double", doubleDrop}
			};

			SendCustomEvent("gm_event_zone_booster", param);
		}

		// First shop opening
	    public void ShopFirstOpeningEvent()
	    {
	        // No parameters; only the user properties added by CustomEvent go with it.
	        SendCustomEvent("shop_first_opening_event", null);
	    }

		// Critical Error
		public void CriticalErrorEvent(string error)
		{
			// The error text is sent as given, under error_type.
			var param = new Dictionary<string, object>
			{
				{"error_type", error}
			};
		
			SendCustomEvent("critical_error", param);
		}
	}
}
