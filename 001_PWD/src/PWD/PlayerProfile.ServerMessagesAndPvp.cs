/*
 * Routes server mailbox messages into the player profile and manages the profile's stored UI
 * messages and PvP mine points. ProcessServerMessage checks the message type and hands it to a
 * handler that changes rating, resources, cards, friend data or the ActiveUiMessages list, and it
 * reports whether the message was handled. Stored UI messages are appended through
 * NewStoredUIMessage, trimmed by RemoveOldUIMessages at most once every ten seconds, and removed
 * when read or when their rewards are taken. The PvP code builds bot opponents, pays out attack
 * rewards, requests opponent changes and reports session ends to the server. Scenario and tutorial
 * helpers create local attack messages.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PWD
{
	public partial class PlayerProfile : IPlayerProfileRandom, IPlayerProfileCommon, IPlayerProfileStatistic
	{
		/// <summary>
		/// Turns a product message into cards through GenerateLoot and adds one reward message per
		/// card. Every message shares the product message's localized text and creation time. A
		/// null or empty loot result returns before any UI refresh or save. This handler calls
		/// SaveLocal, while the other handlers in this file call SaveLocalDeferred.
		/// </summary>
		private void ProcessProductMessage(ProductMessage msg)
		{
			var loot = GenerateLoot(msg.Item, msg.SourceAction);
			if (loot == null || loot.Length == 0) {
				return;
			}

			foreach (var card in loot) {
				AddRewardMessage(card, msg.LocalizedMessage, msg.CreatedUtc);
			}
			ChangeListener?.UpdateUIMessages();
			SaveLocal();
		}

		/// <summary>
		/// Tests the message against each type in a fixed order, and the first `is` check that
		/// matches wins. If one message type derives from another, the branch listed earlier
		/// handles it. A return of true means a branch handled the message. League and service
		/// messages with a subtype not listed here fall through to the final return false, as do
		/// unknown types.
		/// </summary>
		public bool ProcessServerMessage(MailboxMessage msg)
		{
			if (msg is PvpRatingChangeMessage) {
				var ratingChangeMessage = (PvpRatingChangeMessage)msg;
				Log.Info(LogChannels.Sync, "Server updated PVP rating from {0} to {1} ( {2} sessions played )",
					_data.CachedPvpRating,
					ratingChangeMessage.NewPvpRating,
					ratingChangeMessage.NewNumSessionsPlayed);
				_data.PvpSessionsPlayed = ratingChangeMessage.NewNumSessionsPlayed;
				SetPvpRating(ratingChangeMessage.NewPvpRating);
				return true;
			} else if (msg is PvpAttackMessage) {
				var attackMessage = (PvpAttackMessage)msg;
				ProcessAttackMessage(attackMessage);
				return true;
			} else if (msg is OpponentGaveUpMessage) {
				var gaveUpMessage = msg as OpponentGaveUpMessage;
				Log.Info(LogChannels.Sync, "Opponent gave up on point {0}", gaveUpMessage.MinePointName);
				// The stored entry is the display message built by CreateGaveUpMessage, not the
				// raw server message. It is timestamped with the server message's creation time so
				// it sorts by when the event happened.
				NewStoredUIMessage(new StoredUiMessage(MailboxMessageContainer.WrapMessage(gaveUpMessage.CreateGaveUpMessage()), gaveUpMessage.CreatedTimeUtc));
				ChangeListener?.UpdateUIMessages();
				return true;
			} else if (msg is ProductMessage) {
				ProcessProductMessage(msg as ProductMessage);
				return true;
			} else if (msg is RewardMessage) {
				NewStoredUIMessage(new StoredUiMessage(MailboxMessageContainer.WrapMessage(msg), (msg as RewardMessage).CreatedUtc));
				ChangeListener?.UpdateUIMessages();
				return true;
			} else if (msg is FriendHelpRewardMessage) {
				ProcessFriendHelpRewardMessage(msg as FriendHelpRewardMessage);
				return true;
			} else if (msg is FriendHelpExpiredMessage) {
				ProcessFriendHelpExpiredMessage(msg as FriendHelpExpiredMessage);
				return true;
			} else if (msg is FriendHelpMessage) {
				NewStoredUIMessage(new StoredUiMessage(MailboxMessageContainer.WrapMessage(msg), (msg as FriendHelpMessage).CreatedUtc));
				ChangeListener?.UpdateUIMessages();
				return true;
			} else if (msg is LeagueUpdateMessage) {
				var leagueUpdateMessage = msg as LeagueUpdateMessage;
				// A None league message is acknowledged as handled but changes nothing.
				if (leagueUpdateMessage.MessageType == LeagueMessageType.None) {
					return true;
				} else if (leagueUpdateMessage.MessageType == LeagueMessageType.UpdateLeagueMineGroup) {
					PvpManager.UpdatePvpMineGroup(leagueUpdateMessage.UpdatedLeagueMineGroup);
					return true;
				} else if (leagueUpdateMessage.MessageType == LeagueMessageType.EndGroupRun) {
					PvpManager.ProcessEndGroupRun(leagueUpdateMessage.RunEndRecord);
					return true;
				}
			} else if (msg is ServiceMessage) {
				var serviceMessage = msg as ServiceMessage;
				if (serviceMessage.MessageType == ServiceMessageType.ConfirmGameSession) {
					ProcessSessionConfirmation(serviceMessage.GameSessionConfirmation);
					return true;
				} else if (serviceMessage.MessageType == ServiceMessageType.UpdateFriendsInfo) {
					Log.Info(LogChannels.Sync, "Updated friends info. firend_count={0}", serviceMessage.FriendInfos.Count);
					_data.FriendsInfo = serviceMessage.FriendInfos;
					SaveLocalDeferred();
					return true;
				} else if (serviceMessage.MessageType == ServiceMessageType.ResetLastUpdatedTime) {
					Log.Info(LogChannels.Sync, "Reset last updated time");
					// new DateTime() is DateTime.MinValue, so the last-updated marker goes back to
					// the earliest possible time.
					_data.LastUpdatedTimeUtc = new DateTime();
					SaveLocalDeferred();
					return true;
				} else if (serviceMessage.MessageType == ServiceMessageType.ForceActivateOffer) {
					Log.Info(LogChannels.Sync, "Force activate offer {0}", serviceMessage.Info);
					_data.ForceOfferQueue.Add(serviceMessage.Info);
					SaveLocalDeferred();
					return true;
				}
			} else if (msg is ForceServerSetMessage) {
				ProcessForceServerSet(msg as ForceServerSetMessage);
				SaveLocalDeferred();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Applies each server override only when its field is set: a non-empty name, a positive
		/// level or rating, or non-empty collections. Each invalid entry is logged and skipped
		/// alone, so one bad value does not stop the rest. Resources are never assigned directly.
		/// They move through UpdateResource with a delta of target minus current under
		/// CurrencyAction.ForceServer.
		/// </summary>
		private void ProcessForceServerSet(ForceServerSetMessage msg)
		{
			if (!String.IsNullOrEmpty(msg.Name)) {
				if (!DoSetName(msg.Name)) {
					Log.Warning(LogChannels.Sync, "Cannot force set Name to {0}", msg.Name);
				}
			}

			if (msg.Level > 0) {
				// The level can only go up: it must exceed ActualLevel and be at most 90. The
				// target level is turned into its exp threshold, and the difference is added as
				// exp. For example, a threshold of 5000 with 3200 current exp adds 1800.
				if (msg.Level > ActualLevel && msg.Level <= 90) {
					var newExp = ConstantData.GetExpByLevel(msg.Level);
					var curExp = Resources.Exp;
					Resources.UpdateResource(ResourceTypes.Exp, newExp - curExp, CurrencyAction.ForceServer);
				}
				else {
					Log.Warning(LogChannels.Sync, "Cannot force set Level to {0}", msg.Level);
				}
			}

			if (msg.PvpRating > 0.0) {
				SetPvpRating(msg.PvpRating);
			}

			if (msg.SimpleResources != null && msg.SimpleResources.Count > 0) {
				foreach (var item in msg.SimpleResources) {
					if (item.Value < 0) {
						Log.Warning(LogChannels.Sync, "Cannot force set {0} to {1}", item.Key, item.Value);
						continue;
					}

					if (item.Key == ResourceTypes.Exp) {
						// A forced exp value may not be lower than the current exp or higher than
						// the exp for level 90.
						if (item.Value < Resources.Exp || item.Value > ConstantData.GetExpByLevel(90)) {
							Log.Warning(LogChannels.Sync, "Cannot force set Exp to {0}", item.Value);
							continue;
						}
					}

					// The -1 starting value never reaches UpdateResource, because the default
					// branch continues the loop.
					int currentValue = -1;
					switch (item.Key) {
						case ResourceTypes.Exp: currentValue = Resources.Exp; break;
						case ResourceTypes.Keys: currentValue = Resources.Keys; break;
						case ResourceTypes.Premium: currentValue = Resources.Premium; break;
						case ResourceTypes.Prime: currentValue = Resources.Prime; break;
						default: Log.Warning(LogChannels.Sync, "Not implemented force set SimpleResources: {0} ", item.Key); continue;
					}
					// The delta can be negative. A Keys target of 30 with 50 held passes -20, and
					// a target of 50 with 30 held passes +20.
					Resources.UpdateResource(item.Key, item.Value - currentValue, CurrencyAction.ForceServer);
				}
			}

			if (msg.Essences != null && msg.Essences.Count > 0) {
				foreach (var item in msg.Essences) {
					if (item.Value < 0) {
						Log.Warning(LogChannels.Sync, "Cannot force set {0} to {1}", item.Key, item.Value);
						continue;
					}

					// Essences are keyed by essence kind. The kind goes to UpdateResource as an
					// extra argument, so each kind is adjusted separately.
					var currentValue = Resources.GetEssenceCount(item.Key);
					Resources.UpdateResource(ResourceTypes.Essence, item.Value - currentValue, CurrencyAction.ForceServer, item.Key);
				}
			}

			// Card ids that are not found, and cards whose removal fails, are logged and skipped.
			// The remaining ids are still processed.
			if (msg.CardsToRemove != null && msg.CardsToRemove.Length > 0) {
				foreach (var cardUniqueId in msg.CardsToRemove) {
					var card = Collection.GetCardByUniqueId(cardUniqueId);
					if (null == card) {
						Log.Warning(LogChannels.Sync, "Cannot find card {0}", cardUniqueId);
						continue;
					}
					if (!Collection.RemoveCard(card)) {
						Log.Warning(LogChannels.Sync, "Cannot force remove card {0}", cardUniqueId);
						continue;
					}
				}
			}

			if (msg.CardChanges != null && msg.CardChanges.Count > 0) {
				foreach (var item in msg.CardChanges) {
					var cardId = item.Key;
					var card = Collection.GetCardByUniqueId(cardId);
					if (null == card) {
						Log.Warning(LogChannels.Sync, "Cannot find card {0}", cardId);
						continue;
					}
					var context = item.Value;
					if (null == context) {
						Log.Warning(LogChannels.Sync, "Cannot force set card {0} upgrades: empty context", cardId);
						continue;
					}
					// Rarity uses >= 0, so 0 counts as a set value, unlike the > 0 checks below.
					// The rarity cannot be lowered or raised above 6.
					if (context.Rarity >= 0) {
						if (context.Rarity < card.Upgrades.Rarity || context.Rarity > 6) {
							Log.Warning(LogChannels.Sync, "Cannot force set card {0} Rarity to {1}", cardId, context.Rarity);
						}
						else {
							card.Upgrades.Rarity = context.Rarity;
						}
					}
					// This check runs after the rarity update above, so the fuse-level cap comes
					// from the new rarity. The level is stored as total fuse exp, not as a level.
					if (context.FuseLevel > 0) {
						if (context.FuseLevel < card.Upgrades.FuseLevel || context.FuseLevel > ConstantData.GetMaxFuseLevel((int)card.Upgrades.Rarity)) {
							Log.Warning(LogChannels.Sync, "Cannot force set card {0} FuseLevel to {1}", cardId, context.FuseLevel);
						}
						else {
							card.Upgrades.FuseExp = ConstantData.GetTotalExpForFuse(context.FuseLevel); //Exp to totla Exp Convertation
						}
					}
					// The use-count cap also depends on the possibly updated rarity and on the
					// card type. Lowering the use count is rejected.
					if (context.UseCount > 0) {
						if (context.UseCount < card.Upgrades.UseCount || context.UseCount > EntityCardType.GetMaxUseCountForRarity((int)card.Upgrades.Rarity, card.CardType)) {
							Log.Warning(LogChannels.Sync, "Cannot force set card {0} UseCount to {1}", cardId, context.UseCount);
						}
						else {
							card.Upgrades.UseCount = context.UseCount;
						}
					}
					// Each rune type id removes only the first active slot holding that type, and
					// null slots are skipped. Removing two runes of the same type needs the id
					// listed twice. A failed removal is logged but still counts as found.
					if (context.RunesToRemove != null && context.RunesToRemove.Length > 0) {
						var cardRunes = card.Upgrades.ActiveRunes;
						foreach (var cardTypeId in context.RunesToRemove) {
							var has = false;
							for (var i = 0; i < cardRunes.Length; i++) {
								var runeInstace = cardRunes[i];
								if (null == runeInstace) { continue; }
								if (runeInstace.CardTypeId == cardTypeId) {
									var succ = Collection.RemoveRuneFromCard(card, i, true);
									if (!succ) {
										Log.Warning(LogChannels.Sync, "Cannot force remove rune {0} from card {1}", cardTypeId, cardId);
									}
									has = true;
									break;
								}
							}
							if (!has) {
								Log.Warning(LogChannels.Sync, "Cannot find rune {0} in card {1}", cardTypeId, cardId);
							}
						}

					}
				}
			}
		}

		/// <summary>
		/// The server's stripped report is applied locally only when the session uid is still in
		/// UnconfirmedSessionUids. It is applied only if the mine's current mining group id and
		/// sequence index still match the report; otherwise an error is logged. Rewards from the
		/// report go to the mailbox. A converted mine returns right away, which also skips
		/// ConfirmSession and the save below.
		/// </summary>
		private void ProcessSessionConfirmation(GameSessionConfirmation confirmation)
		{
			SessionEndReport report = confirmation.StrippedReport;
			// detect if confirmetion wasn't received previously
			if (_data.UnconfirmedSessionUids.IndexOf(report.SessionUid) != -1) {
				Log.Warning(LogChannels.Sync, "Received unconfirmed report for {0}", report.SessionUid);
				if (CheckIfMineWasConverted(report.PointName)) {
					return;
				}
				MinePointState state = GetMinePointState(report.PointName);
				if (state.MiningGroup.Id != report.MiningGroup.Id || state.MiningGroup.State.SequenceIdx != report.MiningGroup.State.SequenceIdx) {
					Log.Error(LogChannels.Sync,
						"Unable to update state for unconfirmed report sessionId={0} old_id={1} new_id={2} old_seq={3} new_seq={4}",
						report.SessionUid, state.MiningGroup.Id, report.MiningGroup.Id, state.MiningGroup.State.SequenceIdx, report.MiningGroup.State.SequenceIdx);
				} else {
					UpdateStateAfterSession(report, confirmation.ServerResult, false, SessionRewardMode.ToMailbox);
				}
			} else {
				Log.Info(LogChannels.Sync, "Received confirmed report for {0}", report.SessionUid);
			}
			// ConfirmSession runs for both known-unconfirmed and already-confirmed sessions.
			ConfirmSession(confirmation.StrippedReport.SessionUid);
			SaveLocalDeferred();
		}

		#region UI Messages

		/// <summary>
		/// Yields straight from the live List. Adding or removing messages while a caller iterates
		/// makes the List enumerator throw InvalidOperationException.
		/// </summary>
		public IEnumerable<StoredUiMessage> UIMessages {
			get {
				foreach (StoredUiMessage msg in _data.ActiveUiMessages) {
					yield return msg;
				}
			}
		}

		/// <summary>
		/// Returns true for the first unread attack display message in which the attacker won,
		/// which means the player lost the mine.
		/// </summary>
		public bool HasNewMineLostMessage()
		{
			foreach (var msg in UIMessages) {
				if (msg.WasRead) {
					continue;
				}
				MailboxMessage wrapped = msg.Container.Message;
				PvpAttackDisplayInfoMessage attackMessage = wrapped as PvpAttackDisplayInfoMessage;
				if (attackMessage == null) {
					continue;
				}
				if (!attackMessage.AttackerWon) {
					continue;
				}
				if (!attackMessage.AttackerWon) {
					continue;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Throttled by _uiMessagesNextCleanupTime. Expired messages go first: a
		/// ClientTimeToLiveDays of zero means the message never expires. Then attack display
		/// messages are capped at the 20 newest. With 25 live attack messages and none expired, the
		/// 5 oldest are dropped. The save and notify happen only when the count changed.
		/// </summary>
		public void RemoveOldUIMessages()
		{
			if (DateTime.UtcNow < _uiMessagesNextCleanupTime) {
				return;
			}

			// Sorts newest first (m2 is compared to m1), so the PvP cap below keeps the most
			// recent 20.
			_data.ActiveUiMessages.Sort((m1, m2) => m2.TimeAddedUtc.CompareTo(m1.TimeAddedUtc));
			List<StoredUiMessage> list = new List<StoredUiMessage>();
			int numPvpMessages = 0;
			foreach (StoredUiMessage msg in _data.ActiveUiMessages) {
				MailboxMessage mm = msg.Container.Message;
				// clean out old
				if (mm.ClientTimeToLiveDays != TimeSpan.Zero && CurrentTime - msg.TimeAddedUtc > mm.ClientTimeToLiveDays) {
					continue;
				}
				// clean out PVP messages (keep only 20 last)
				if (mm is PvpAttackDisplayInfoMessage) {
					// Expired messages have already been skipped, so only live attack messages
					// count toward the cap.
					numPvpMessages++;
					if (numPvpMessages > 20) {
						continue;
					}
				}
				list.Add(msg);
			}
			int prevCount = _data.ActiveUiMessages.Count;
			_data.ActiveUiMessages = list;
			if (prevCount != _data.ActiveUiMessages.Count) {
				Log.Info(LogChannels.Sync, "Removed {0} display messages", prevCount - _data.ActiveUiMessages.Count);
				SaveLocalDeferred();
				ChangeListener?.UpdateUIMessages();
			}

			// The next cleanup time is set even when nothing was removed, so calls within ten
			// seconds return at once.
			_uiMessagesNextCleanupTime = DateTime.UtcNow.AddSeconds(10);
		}

		/// <summary>
		/// Only the first call on a message does work. If an attack message shows the attacker won,
		/// the mine-lost marker for that point is cleared as well.
		/// </summary>
		public void MarkMessageAsRead(StoredUiMessage uiMsg)
		{
			if (!uiMsg.WasRead) {
				uiMsg.WasRead = true;
				MailboxMessage msg = uiMsg.Container.Message;
				if (msg is PvpAttackDisplayInfoMessage) {
					PvpAttackDisplayInfoMessage attackMessage = msg as PvpAttackDisplayInfoMessage;
					if (attackMessage.AttackerWon) {
						MarkMineLostMessageAsRead(attackMessage.MinePointName);
					}
				}
				SaveLocalDeferred();
				ChangeListener?.UpdateUIMessages();
				_statisticProvider.MailReadEvent(msg);
			}
		}

		/// <summary>
		/// Appends the message and reports it to statistics but does not save or notify. Callers
		/// call ChangeListener themselves.
		/// </summary>
		void NewStoredUIMessage(StoredUiMessage uiMsg)
		{
			_data.ActiveUiMessages.Add(uiMsg);
			_statisticProvider.MailReceivedEvent(uiMsg.Container.Message);
		}

		/// <summary>
		/// Removes only the first matching entry, and does not save or notify the listener.
		/// </summary>
		public bool RemoveMessage([NotNull] StoredUiMessage msg)
		{
			for (int i = 0; i < _data.ActiveUiMessages.Count; i++) {
				if (_data.ActiveUiMessages[i] == msg) {
					_data.ActiveUiMessages.RemoveAt(i);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Removes every FriendHelpMessage with this HelpId. The index is not advanced after
		/// RemoveAt, because the next element shifts into the current slot.
		/// </summary>
		public bool HelpFriendMsgRemove(string friendHelpId)
		{
			bool removed = false;
			int index = 0;
			while (index < _data.ActiveUiMessages.Count) {
				var msg = _data.ActiveUiMessages[index].Container.Message;
				if (msg is FriendHelpMessage && (msg as FriendHelpMessage).HelpId == friendHelpId) {
					_data.ActiveUiMessages.RemoveAt(index);
					removed = true;
					continue;
				}
				++index;
			}
			return removed;
		}

		/// <summary>
		/// Adds the card first, then rebuilds the list without any entry that wraps this exact
		/// message.
		/// </summary>
		public void TakeMessageReward(RewardMessage msg, ICardInstance card)
		{
			Collection.AddCard(card);
			_data.ActiveUiMessages = _data.ActiveUiMessages.Where((StoredUiMessage m) => m.Container.Message != msg).ToList();
			SaveLocalDeferred();
			ChangeListener?.UpdateUIMessages();
			_statisticProvider.MailRewardTakenEvent(msg);
		}

		#endregion

		#region Map Point Stuff

		/// <summary>
		/// Returns null when the mine was converted or when its state differs from the requested
		/// one, which defaults to PvpTarget.
		/// </summary>
		public MiningGroup GetMiningGroup([NotNull]string mineName, MineState mineState = MineState.PvpTarget)
		{
			if (CheckIfMineWasConverted(mineName)) {
				return null;
			}
			var state = GetMinePointState(mineName);

			if (state.MineState != mineState) {
				return null;
			}
			return state.MiningGroup;
		}

		/// <summary>
		/// Derives a bot difficulty from the player level and then randomizes it. Positive minLevel
		/// and maxLevel clamp the result, and a positive forceLevel overrides both. The rating is
		/// the player's rating ±25, because NextDouble lies in [0,1): a rating of 1200 gives a
		/// value from 1175 up to just under 1225. When the PvP session has boss creeps, the boss is
		/// picked uniformly from the unlock-table card types that are bosses. If none exist, this
		/// throws.
		/// </summary>
		FakePvpOpponentParams SetupPVPOpponentParamsForGame(MapPointInfo pointInfo, int forceLevel=0, int minLevel = 0, int maxLevel = 0)
		{
			int BotDifficulty = ConstantData.GetDifficultyByPlayerLevel(Level);
			int playerLevel = ConstantData.GetLevelDependentRandomizedDifficulty(Level, 
				ConstantData.LevelDependentParameter.BotDifficultyLow, ConstantData.LevelDependentParameter.BotDifficultyHigh, BotDifficulty, 1, null, _random);

			if (minLevel > 0 && playerLevel < minLevel) {
				playerLevel = minLevel;
			}
			if (maxLevel > 0 && playerLevel > maxLevel) {
				playerLevel = maxLevel;
			}
			if (forceLevel > 0) {
				playerLevel = forceLevel;
			}
			FakePvpOpponentParams pars = new FakePvpOpponentParams {
				Rating = PVPRating + _random.NextDouble() * 50 - 25,
				Level = ConstantData.GetPlayerLevelByDifficulty(playerLevel),
				Name = RandomNames.GenerateName(_random)
			};
			pars.Difficulty = playerLevel;

			var sessParams = Content.GetSessionParameters(SessionMode.PvpAttack);
			if (sessParams.Parameters.CreepBossTypesCount > 0) {
				var unlockedPvpBosses = sessParams.UnlockTable.Keys.Select(SettingsStorage.GetCardType).OfType<BossCardType>().Select(cardType => cardType.Id).ToList();
				if (unlockedPvpBosses.Count > 0) {
					pars.BossCardId = unlockedPvpBosses[_random.Next(unlockedPvpBosses.Count)];
				}
				else {
					throw new Exception("No unlocked bosses when generating PvP bot");
				}
			}
			else {
				pars.BossCardId = String.Empty;
			}
			return pars;
		}

		/// <summary>
		/// Builds a bot mining group with an empty Id and shows it on the point. The resource
		/// storage is created with a time four hours before CurrentTime. The capture reward is
		/// drawn from the storage's resource type, its level and a random value.
		/// </summary>
		void AddFakePvpOpponentToPoint(MinePointState state, FakePvpOpponentParams pars, PointVisibilityReason reason)
		{
			MineResourceStorage storage = new MineResourceStorage(
				CurrentTime.AddHours(-4), state.CachedInfo.MineResource, pars.Difficulty);

			MiningGroup group = new MiningGroup {
				Id = String.Empty,
				State = new MiningGroupState {
					NormalizedOwnerPvpRating = ConstantData.GetNormalizedPVPRating(pars.Rating, pars.Level),
					OwnerName = pars.Name,
					BossCardId = pars.BossCardId,
					OwnerPvpRating = pars.Rating,
					OwnerLevel = pars.Level,
					MapLevel = GenerateMapLevel(state, SessionMode.PvpSetup),
					ResourceStorage = storage,
					CaptureReward = ConstantData.GenerateMineCaptureReward(storage.ResourceType, (int)storage.Level, _random.NextDouble())
				},
				PointName = state.PointName
			};

			ShowOpponentMine(state, group, PvpOpponentKind.Fake, reason, true);
		}

		public void RemoveFakeOpponents()
		{
			// The mining group is cleared before HideMine, so the hidden point holds no bot data.
			foreach (var state in _data.MinesState.FindAndSortPoints(st => st.MineState == MineState.PvpTarget && st.OpponentKind == PvpOpponentKind.Fake)) {
				state.MiningGroup = null;
				HideMine(state, PointVisibilityReason.Cheat);
			}
		}

		#endregion

		#region PVP

		/// <summary>
		/// Gives 0 and false when the mine was converted or has no mining group. Otherwise it gives
		/// the group's capture reward.
		/// </summary>
		public bool GetPVPAttackPrimeReward(string mineName, out int reward)
		{
			reward = 0;
			if (CheckIfMineWasConverted(mineName)) {
				return false;
			}
			var state = GetMinePointState(mineName);
			if (state.MiningGroup == null) {
				return false;
			}
			reward = state.MiningGroup.State.CaptureReward;
			return true;
		}

		/// <summary>
		/// Zeroes PrimeReward on the message before paying, so a second collection pays 0. When the
		/// defender held the mine, the reward is Prime, or Keys for ReduceMineLevel. When the
		/// attacker won, the amount is paid in the lost mine's storage resource type under
		/// CollectedFromLostMine. In that case the action chosen above is not used.
		/// </summary>
		public void CollectPVPAttackMessageReward(PvpAttackDisplayInfoMessage msg)
		{
			int reward = msg.PrimeReward;
			msg.PrimeReward = 0;
			string messagePrefix = "defense reward";
			CurrencyAction action = CurrencyAction.PVPDefenderReward;
			if (msg.AttackerWon) {
				messagePrefix = "lost resource";
			}
			else if (msg.OpponentGaveUp) {
				messagePrefix = "opponent gave up reward";
				action = CurrencyAction.OpponentGaveUpReward;
			}
			else if (msg.Type == PvpInfoMessageType.ReduceMineLevel) {
				messagePrefix = "reduce mine level compensation";
				action = CurrencyAction.ReduceMineLevel;
			}
			Log.Info(LogChannels.Sync, "Collecting PVP {0} {1}", messagePrefix, reward);
			if (!msg.AttackerWon) {
				var isPrimeReward = msg.Type != PvpInfoMessageType.ReduceMineLevel;
				var resourceType = isPrimeReward ? ResourceTypes.Prime : ResourceTypes.Keys;
				Resources.UpdateResource(resourceType, reward, action);
				_statisticProvider.MailRewardTakenEvent(msg);
			}
			else {
				if (CheckIfMineWasConverted(msg.MinePointName)) {
					return;
				}
				var state = GetMinePointState(msg.MinePointName);
				MineResourceStorage storage = state.MiningGroup.State.ResourceStorage;
				Resources.UpdateResource(storage.ResourceType, reward, CurrencyAction.CollectedFromLostMine);
			}
			SaveLocalDeferred();
			ChangeListener?.UpdateUIMessages();
		}

		/// <summary>
		/// Adds each loot card through Core.PlayerProfile.Collection and groups the cards into
		/// chunks of five for display. For example, 12 cards give chunks of 5, 5 and 2. Loot is
		/// cleared afterwards, so a second call returns null.
		/// </summary>
		public ICardInstance[][] CollectFriendHelpRewardMessage(FriendHelpRewardMessage msg)
		{
			if (msg != null && msg.Loot != null && msg.Loot.Count > 0) {
				List<List<ICardInstance>> cardsList = new List<List<ICardInstance>>();
				List<ICardInstance> cards = new List<ICardInstance>();
				cardsList.Add(cards);
				for (int i = 0; i < msg.Loot.Count; i++) {
					Core.PlayerProfile.Collection.AddPurchasedCard(msg.Loot[i]);
					if (cards.Count == 5) {
						cards = new List<ICardInstance>();
						cardsList.Add(cards);
					}
					cards.Add((ICardInstance)msg.Loot[i]);
				}
				msg.Loot = null;
				SaveLocalDeferred();
				ChangeListener?.UpdateUIMessages();
				return cardsList.Select(list => list.ToArray()).ToArray();
			}
			return null;
		}

		/// <summary>
		/// A point qualifies when it is unlocked, or when it is visible and already a PvP target.
		/// </summary>
		private bool CanPlacePVPOnMinePoint(MinePointState mineState)
		{
			// If mine is free we can set a pvp point on it
			return (mineState.Visibility == MapPointVisibility.Visible && mineState.MineState == MineState.PvpTarget) ||
				mineState.Visibility == MapPointVisibility.Unlocked;
		}

		public List<string> GetMinesAvailableForPVP()
		{
			return _data.MinesState.FindAndSortPoints(CanPlacePVPOnMinePoint).Select(pt => pt.PointName).ToList();
		}

		public bool CanChangeOpponentOnMine(string pointName)
		{
			var state = GetMinePointState(pointName);
			// Changing the opponent is allowed once CanChangeOpponentTimeUtc has passed.
			return state.CanChangeOpponentTimeUtc <= CurrentTime;
		}

		/// <summary>
		/// Throws unless the opponent is Remote or Fake. The 2880-minute (two-day) cooldown is set
		/// before the state check, so an attempt on a point that is not a PvP target still starts
		/// the cooldown.
		/// </summary>
		public void ChangeOpponentOnMine(string pointName)
		{
			var state = GetMinePointState(pointName);
			if (state.OpponentKind != PvpOpponentKind.Remote && state.OpponentKind != PvpOpponentKind.Fake) {
				throw new ArgumentException();
			}
			state.CanChangeOpponentTimeUtc = CurrentTime.AddMinutes(2880);
			if (state.MineState != MineState.PvpTarget) {
				Log.Error(LogChannels.Sync, "Attempt to change opponent on invalid point {0}", pointName);
				return;
			}
			RequestOpponentForMine(state, OpponentRequestType.ChangeOpponent, true);
			SendUpdatePointState(state);
		}

		/// <summary>
		/// Works only on a point the player is mining. The first flag is passed on unchanged to the
		/// opponent request.
		/// </summary>
		public void ChangeTheMine(string pointName, bool first)
		{
			var state = GetMinePointState(pointName);
			if (state.MineState != MineState.Mining) {
				Log.Error(LogChannels.Sync, "Attempt to change the mine on invalid point {0}", pointName);
				return;
			}
			RequestOpponentForMine(state, OpponentRequestType.ChangeMine, first);
			SendUpdatePointState(state);
		}

		/// <summary>
		/// Sends a notification only for a mined point whose group has a non-empty Id. Bot groups
		/// from AddFakePvpOpponentToPoint have an empty Id, so they are never reported. The server
		/// receives the point name and the group id, in that order.
		/// </summary>
		public void ReportPvpEnd(string pointName)
		{
			var state = GetMinePointState(pointName);

			if (state == null) {
				Log.Error(LogChannels.Sync, "Failed to get mine on point {0}", pointName);
				return;
			}

			if (state.MineState != MineState.Mining) {
				Log.Info(LogChannels.Sync, "Player has not won the session vs opponent, ignoring");
				return;
			}

			if (state.MiningGroup == null) {
				Log.Error(LogChannels.Sync, "Attempt to report PvpEnd with empty mining group, point {0}", pointName);
				return;
			}

			if (String.IsNullOrEmpty(state.MiningGroup.Id)) {
				Log.Error(LogChannels.Sync, "Attempt to report PvpEnd with empty mining group id, point {0}", pointName);
				return;
			}

			PushMessageToServer(new ClientNotificationMessage { Notification = ClientNotification.ReportPvpEnd, StringList = new List<string> { state.PointName, state.MiningGroup.Id } });
		}

		#endregion

		#region Scenario Utility Methods

		/// <summary>
		/// Names are matched exactly. Each locked point is sent to the server separately.
		/// </summary>
		public void LockAllPoints(string[] except)
		{
			foreach (var pt in EnumerateAllPoints()) {
				if (except.FirstOrDefault(name => name == pt.Key) != null) {
					continue;
				}
				SetPointVisibility(pt.Value, MapPointVisibility.Locked, PointVisibilityReason.Scenario);
				Log.Info(LogChannels.Sync, "Locked point {0}", pt.Key);
				SendUpdatePointState(pt.Value);
			}
		}

		/// <summary>
		/// A nesting counter: each Block needs one matching Unblock. Time progress counts as
		/// blocked while the count is above zero.
		/// </summary>
		public void BlockTimeProgress()
		{
			_data.BlockProgressLevel++;
		}

		public void UnblockTimeProgress()
		{
			// Unblocking at zero throws instead of letting the counter go negative.
			if (_data.BlockProgressLevel == 0) {
				throw new Exception("Invalid call to UnblockTimeProgress");
			}
			_data.BlockProgressLevel--;
		}

		public bool IsTimeProgressBlocked {
			get { return _data.BlockProgressLevel > 0; }
		}

		/// <summary>
		/// Sets Prime to an exact amount by passing the difference from the current value. Holding
		/// 40 with a target of 100 passes +60.
		/// </summary>
		public void SetScenarioPrime(int amount)
		{
			Resources.UpdateResource(ResourceTypes.Prime, amount - Resources.Prime, CurrencyAction.Scenario);
		}

		#endregion

		#region FTUE Methods

		/// <summary>
		/// Builds a local attack with a random time 100 to 499 minutes ago, because Next(0,400)
		/// returns 0 to 399. The rating change is +1 if the defender won and -1 if not. The deck is
		/// filled from the tower and magic decks; `as` gives null for cards that are not
		/// RegularCardInstance. The display entry is stored right away, timestamped with
		/// AttackTimeUTC.
		/// </summary>
		PvpAttackMessage CreateLocalAttackMessage(bool defenderWon, MinePointState mineState, string opponentName)
		{
			var msg = new PvpAttackMessage {
				AttackerName = opponentName,
				PVPRatingChange = defenderWon ? 1 : -1,
				AttackTimeUTC = CurrentTime.AddMinutes(-100 - _random.Next(0, 400)),
				AttackerLevel = Level + 1,
				Report = new SessionEndReport {
					StartPlayerHp = 20,
					PlayerHp = 10,
					WavesDefended = 3,
					Result = defenderWon ? SessionResult.Win : SessionResult.Loss,
					OpponentKind = PvpOpponentKind.Fake,
					MiningGroup = new MiningGroup {
						PointName = mineState.PointName,
						State = new MiningGroupState {
							OwnerPvpRating = _random.Next(1000, 1100),
							OwnerLevel = _random.Next(2, 10),
							OwnerName = opponentName
						}
					}
				}
			};

			foreach (var card in Collection.TowerDeck) {
				msg.Report.Deck.Add(card as RegularCardInstance);
			}
			foreach (var card in Collection.MagicDeck) {
				msg.Report.Deck.Add(card as RegularCardInstance);
			}

			NewStoredUIMessage(new StoredUiMessage(MailboxMessageContainer.WrapMessage(msg.CreateDisplayMessage()), msg.AttackTimeUTC));
			ChangeListener?.UpdateUIMessages();

			return msg;
		}

		/// <summary>
		/// The gave-up display entry is stamped with CurrentTime.
		/// </summary>
		OpponentGaveUpMessage CreateLocalGaveUpMessage(MinePointState mineState, string opponentName)
		{
			var msg = new OpponentGaveUpMessage {
				AttackerName = opponentName, MinePointName = mineState.PointName, PrimeReward = 11
			};

			NewStoredUIMessage(new StoredUiMessage(MailboxMessageContainer.WrapMessage(msg.CreateGaveUpMessage()), CurrentTime));
			ChangeListener?.UpdateUIMessages();
			return msg;
		}

		public void AddLocalCaptureMessage(string mineName, string opponentName)
		{
			var mineState = GetMinePointState(mineName);
			// Passing false sets the result to Loss for the defending player. The report is then
			// marked as a Local opponent, with 7 of 20 HP left.
			var msg = CreateLocalAttackMessage(false, mineState, opponentName);
			msg.Report.OpponentKind = PvpOpponentKind.Local;
			msg.Report.StartPlayerHp = 20;
			msg.Report.PlayerHp = 7;
		}

		public void DefendLocalMine(string mineName, string opponentName, int minutesAgo)
		{
			var mineState = GetMinePointState(mineName);
			var msg = CreateLocalAttackMessage(true, mineState, opponentName);
			// The original attack time is kept because it is the key used to find the entry
			// CreateLocalAttackMessage stored.
			var shownTime = msg.AttackTimeUTC;
			msg.AttackTimeUTC = CurrentTime.AddMinutes(-minutesAgo);
			msg.Report.OpponentKind = PvpOpponentKind.Local;
			msg.Report.StartPlayerHp = 20;
			msg.Report.PlayerHp = 0;
			// When a match is found, the stored entry is replaced with a display built from the
			// edited message, timestamped with the new time. When no match is found, nothing is
			// replaced, but the point state is still sent.
			int idx = _data.ActiveUiMessages.FindIndex(m => m.TimeAddedUtc == shownTime && m.Container.Message is PvpAttackDisplayInfoMessage);
			if (idx >= 0) {
				_data.ActiveUiMessages[idx] = new StoredUiMessage(MailboxMessageContainer.WrapMessage(msg.CreateDisplayMessage()), msg.AttackTimeUTC);
				ChangeListener?.UpdateUIMessages();
			}
			SendUpdatePointState(mineState);
		}

		#endregion

		#region Talents

		public void SetMaximumMainPointsIncrease(int value)
		{
			// Writes the value into TalentsData.MaximumMinePointsIncrease.
			_data.TalentsData.MaximumMinePointsIncrease = value;
		}

		#endregion

		public void DisableStopMining(bool disableStopMining)
		{
			_data.IsStopMiningDisabled = disableStopMining;
		}

		public bool IsStopMiningDisabled {
			get { return _data.IsStopMiningDisabled; }
		}

		/// <summary>
		/// True while the stored ActualLevel differs from Level.
		/// </summary>
		public bool WasLevelUp {
			get {
				return _data.ActualLevel != _data.Level;
			}
		}

		public int ActualLevel {
			get {
				return (int)_data.ActualLevel;
			}
		}
	}
}
