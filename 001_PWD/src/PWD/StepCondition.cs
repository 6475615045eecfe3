/*
 * Builds small, configurable predicates for scenario steps and evaluates them on demand. A creator
 * method fixes the condition kind and fills only the payload fields that kind reads. Check then
 * tests that kind against the player profile, the running session, the active UI window or static
 * flags, and finally applies the optional inversion. Invert changes the same instance and returns
 * it, so it can be chained after a creator. OncePerLaunch only works if the owner calls Launched
 * and ResetLaunched, because Check never sets that flag itself.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using BELVANEX.UserInterface;
using BELVANEX;

namespace PWD
{
	public class StepCondition
	{
		/// <summary>
		/// ClickOnTowerWith0Count is true whenever this is non-null and non-empty; the value itself
		/// is never read here.
		/// </summary>
		public static string TutorialElementTowerWith0Count;
		/// <summary>
		/// ClickOnMagicWith0Count is true whenever this is non-null and non-empty.
		/// </summary>
		public static string NameMagicWith0Count;
		/// <summary>
		/// Returned unchanged by the HardModeButtonAvalable kind.
		/// </summary>
		public static bool HardModeAvalableOnVictoryScreen;
		
		/// <summary>
		/// Chooses the branch taken in Check, and so which of the payload fields below have any
		/// meaning.
		/// </summary>
		private StepConditionType _conditionType;

		public BaseScenario Owner { get; set; }

		/// <summary>
		/// The payload fields are shared by all kinds, and their meaning depends on the kind. For
		/// example, _data is a card id for HasCard, a point name for InSession and a tower key for
		/// CanBuildSecondTower. _numData is a minimum, a maximum or, for NotFinished, a 1/0 flag.
		/// </summary>
		private string _data;
		private bool _boolData;
		private ProfileRegistryKeys _registryKey;
		private int _numData;
		private int _numData2;
		private TimeSpan _timeSpanData;
		/// <summary>
		/// Set by Launched and cleared by ResetLaunched; OncePerLaunch is true only while this is
		/// false.
		/// </summary>
		private bool _launched;
		/// <summary>
		/// Negates the final result of every kind, including None and the kinds that fall through
		/// as false.
		/// </summary>
		private bool _inverted;
		private string[] _strings;
		private SessionManager.State[] _sessionStates;
		private GameBonus _gameBonus;
		/// <summary>
		/// Starts true and is set to false on every HasCardsForFuse check, whatever that check
		/// returns.
		/// </summary>
		public static bool CardAdded = true;

		public StepCondition(StepConditionType conditionType)
		{
			_conditionType = conditionType;
		}

		/// <summary>
		/// Sets the flag rather than toggling it, so calling Invert twice still leaves the
		/// condition inverted.
		/// </summary>
		public StepCondition Invert()
		{
			_inverted = true;
			return this;
		}

		public StepConditionType ConditionType
		{
			get { return _conditionType; }
		}

		public void Launched()
		{
			_launched = true;
		}

		public void ResetLaunched()
		{
			_launched = false;
		}

		/// <summary>
		/// s starts false, so any kind without a case, such as None, yields false before inversion.
		/// IsBossOnMine throws instead of returning. The scenario argument is read only by
		/// NotFinished. IsGameBonusUnlocked and WinInRowCount read Core.PlayerProfile rather than
		/// the profile passed in.
		/// </summary>
		public bool Check(PlayerProfile profile, BaseScenario scenario)
		{
			var s = false;

			switch (_conditionType)
			{
				case StepConditionType.IsGameBonusUnlocked:
					s = Core.PlayerProfile.IsUnlocked(_gameBonus);
					break;
				case StepConditionType.OnMap:
					s = Core.CanShowDialog();
					break;
				case StepConditionType.InSession:
					{
						var manager = Core.SessionManager;
						if (manager != null)
						{
							var progress = manager.SessionProgress;
							if (progress != null && !progress.IsFriendHelp)
							{
								// A null or empty point name matches every point.
								if (string.IsNullOrEmpty(_data) || manager.PointName == _data)	//check point name
									s = true;
								if (s)
								{
									if (_sessionStates == null || _sessionStates.Length == 0)	// check session states
										s = true;
									else
									{
										var sessionState = manager.SessionState;
										s = _sessionStates.Contains(sessionState);
									}
								}
								// Runs only if the earlier filters passed, so a failed point or
								// state check is never overridden here.
								if (s && _strings != null && _strings.Length > 0)	// check creeps
								{
									s = manager.ContainesAnyEntities(_strings);
								}
							}
						}
					}
					break;
				case StepConditionType.HasCard:
					// Shards never count. A count above zero needs at least that many copies, so
					// HasCard("x", 2) with one copy and one shard gives 1 >= 2, which is false.
					// The single-argument creator leaves _numData at 0, so one copy is enough.
					if (_numData > 0)
					{
						var cardsCount = profile.Collection.AllCards().Count(ci => ci.CardType.Id == _data && !ci.IsShard);
						s = cardsCount >= _numData;
					}
					else
					{
						s = profile.Collection.AllCards().FirstOrDefault(ci => ci.CardType.Id == _data && !ci.IsShard) != null;
					}
					break;
				// With _boolData false, the first listed non-shard card found makes this true.
				// With _boolData true, any listed card that is in a deck stops the loop with
				// false, even after earlier matches set true. The result is therefore true only
				// when at least one listed card exists and none of them is in a deck.
				case StepConditionType.HasAnyCard:
				{
					s = false;
					if (_strings != null && _strings.Length > 0)
					{
						foreach (var card in profile.Collection.AllCards())
						{
							if (!card.IsShard && _strings.Contains(card.CardType.Id))
							{
								if (_boolData)
								{
									if (card.IsInDeck)
									{
										s = false;
										break;
									}
									else
									{
										s = true;
									}
								}
								else
								{
									s = true;
									break;
								}
							}
						}
					}
					break;
				}
				case StepConditionType.StepName:
					string theName;
					// A missing text value leaves the result false; otherwise it must equal one of
					// _strings exactly.
					if (profile.Registry.GetTextValue(_registryKey, out theName))
					{
						for (int i = 0; i < _strings.Length; i++)
						{
							if (_strings[i] == theName)
							{
								s = true;
								break;
							}
						}
					}
					break;

				case StepConditionType.RegistryKey:
				{
					int value;
					// An absent key counts as 0, so RegistryKey(k, 0) is true when the key was
					// never written.
					if (!profile.Registry.GetNumberValue(_registryKey, out value))
						value = 0;

					s = value == _numData;
				}
					break;

				case StepConditionType.RegistryFlag:
				{
					int value;
					// Without _boolData, the flag is true only when the key exists with a value
					// above 0. With _boolData, it is true only when the key is absent, and an
					// existing key gives false whatever its value.
					if (profile.Registry.GetNumberValue(_registryKey, out value))
						s = _boolData ? false : value > 0;
					else if (_boolData)
						s = true;
				}
					break;

				case StepConditionType.OncePerLaunch:
					s = !_launched;
					break;

				case StepConditionType.IsBossOnMine:
					throw new NotImplementedException("StepConditionType.IsBossOnMine is not implemented");

				case StepConditionType.HasPrime:
					s = profile.Resources.Prime >= _numData;
					break;

				case StepConditionType.IsZoneUnlocked:
					s = profile.IsZoneUnlocked(_data);
					break;

				case StepConditionType.IsZoneLocked:
					s = !profile.IsZoneUnlocked(_data);
					break;

				case StepConditionType.IsMapPointVisible:
				{
					var pointState = profile.GetPointState(_data);
					// With _boolData set, the point must also have been completed zero times.
					s = pointState.Visibility == MapPointVisibility.Visible && (!_boolData || pointState.CompleteCount == 0);
				}
					break;

				case StepConditionType.IsLeaguePvpMapPointVisibleWithReward:
				{
					// True if any visible league point is in the New or NotInRun mine state.
					s = profile.PvpManager.MineStates.Points.Any(p =>
						p.Visibility == MapPointVisibility.Visible &&
						(p.MineState == LeagueMineState.New || p.MineState == LeagueMineState.NotInRun));
				}
					break;

				case StepConditionType.HasLevel:
					// A maximum of zero or less means no upper bound. HasLevel(5, 10) at level 12
					// is false, while HasLevel(5) at level 12 is true.
					s = profile.Level >= _numData && (_numData2 <= 0 || profile.Level <= _numData2);
					break;

				case StepConditionType.NotFinished:
				{
					int value;
					// Needs the scenario key to be absent or 0. When _numData is 1, which the
					// default creator argument gives, Owner must be assigned, because
					// Owner.Blocked is then read and must be false. When _numData is 0, Owner is
					// never touched.
					s = (!profile.Registry.GetNumberValue(scenario.ScenarioKey, out value) || value == 0) && (_numData == 0 || !Owner.Blocked);
				}
					break;

				case StepConditionType.ChestsOnMap:
				{
					// With _boolData set, no chest may have been completed yet.
					s = profile.BonusManager.VisibleCount >= _numData && (!_boolData || profile.BonusManager.CompleteCount == 0);
				}
					break;

				case StepConditionType.InOpenChestWindow:
				{
					// A negative key requirement skips the key check. The profile checks run
					// first, so the window lookup happens only when they pass.
					s = (!_boolData || profile.BonusManager.CompleteCount == 0) && (_numData < 0 || profile.Resources.Keys >= _numData);
					if (s)
					{
						var takeCardWindow = Ui.Get<WindowController>().TakeCardWindow;
						// The take-card window must be active and showing a chest context.
						s = takeCardWindow.gameObject.activeSelf && takeCardWindow.Context.IsChest;
					}
				}
					break;

				case StepConditionType.InRatingsWindow:
			    {
			        // This tests the same context type as InLeagueLeaderboardWindow, so the two
			        // kinds always agree.
			        var context = Ui.Get<WindowController>().ActiveContext as UserInterface.LeagueGroupLeaderboardWindowContext;
                    s = context != null;
			    }
				    break;
			    
                case StepConditionType.InLeaguesWindow:
			    {
			        var context = Ui.Get<WindowController>().ActiveContext as UserInterface.LeagueWindowContext;
                    s = context != null;
			    }
				    break;

				case StepConditionType.InLeagueLeaderboardWindow:
				{
					var context = Ui.Get<WindowController>().ActiveContext as UserInterface.LeagueGroupLeaderboardWindowContext;
					s = context != null;
				}
					break;
				case StepConditionType.OneFreeSlot:
				{
					// Matches only exactly 3 tower cards, a tower deck size of 3 and 2 cards in
					// the deck.
					s = profile.Collection.TowerCardCount == 3 && profile.Collection.TowerDeckSize == 3 && profile.Collection.TowerDeck.Count() == 2;
				}
					break;

				case StepConditionType.InDeckWindow:
					{
						var context = Ui.Get<WindowController>().ActiveContext as UserInterface.CollectionWindowContext;
						// The collection window must be open and in Deck mode; other modes give
						// false.
						s = context != null && context.Mode == UserInterface.CollectionWindow.Mode.Deck;
					}
					break;

				case StepConditionType.HasActivePve:
				{
					// With a difficulty set, counts active PvEs whose DifficultyMode text equals
					// _data and needs at least _numData of them. Without one, the total must be at
					// most _numData, so HasActivePve() is true only when none are active.
					if (_data != null)
					{
						var pves = profile.ActivePves;
						var count = 0;
						for (int i = 0; i < pves.Count; i++)
						{
							var pve = pves[i];
							if (pve.DifficultyMode.ToString() == _data)
							{
								count++;
							}
						}
						s = count >= _numData;
					}
					else
					{
						s = profile.ActivePves.Count <= _numData;
					}
				}
					break;

				case StepConditionType.HasForSaleZones:
				{
					// An upper bound: at most _numData zones for sale.
					s = profile.ForSaleZonesCount <= _numData;
				}
					break;

				case StepConditionType.TimeToSpawnPve:
				{
					s = profile.IsTimeToSpawnPve(_timeSpanData);
				}
					break;

				case StepConditionType.HasMineLostMail:
				{
					s = profile.HasNewMineLostMessage();
				}
					break;

				case StepConditionType.HasCardForEvolve:
				{
					// Only tower and magic cards are passed to EvolvePanel.CanEvolveCard.
					s = profile.Collection.AllCards().Where(c=> c.Kind == CardInstanceKind.Tower || c.Kind == CardInstanceKind.Magic).Any(UserInterface.EvolvePanel.CanEvolveCard);
				}
					break;

				case StepConditionType.HasShardInCurrentTab:
				{
					var context =
						Ui.Get<WindowController>().ActiveContext as UserInterface.CollectionWindowContext;
					// Only the collection view with info counts. The tower tab looks for tower
					// shards, the magic tab looks for magic shards, and any other tab leaves the
					// result false. Each search scans the whole collection, not just the cards
					// shown in the tab.
					if (context != null && context.Mode == UserInterface.CollectionWindow.Mode.CollectionWithInfo)
					{
						if (context.ActiveTab == UserInterface.CollectionWindow.TabKind.Tower)
						{
							var index = profile.Collection.AllCards().Any(instance => instance.Kind == CardInstanceKind.Tower && instance.IsShard );
							s = index;
						}
						else if (context.ActiveTab == UserInterface.CollectionWindow.TabKind.Magic)
						{
							var index = profile.Collection.AllCards().Any(instance => instance.Kind == CardInstanceKind.Magic && instance.IsShard);
							s = index;
						}
					}
				}
					break;
				case StepConditionType.NotNeedShowWindows:
			    {
			        // True only when there is no pending level-up, no active context offer, no
			        // daily reward, no sync needed or running, and no purchase in progress.
			        s = !profile.WasLevelUp && profile.ContextOfferManager.CurrentActiveOffer == null && 
			            !profile.IsDailyRewardTime && !Core.NeedSync && !Core.InSync && !PremiumShop.Purchasing;
			    }
			        break;
				case StepConditionType.HasRuneAndCardForRune:
					{
						// Needs rune cards, no RuneWasInserted key, and a
						// CompletedSessionsWithRune count of at least 2. Each break below leaves
						// the switch with the result still false.
						if (profile.Collection.RuneCardCount > 0 )
						{
							int countSessionWithRune = 0;
							if (profile.Registry.GetNumberValue(ProfileRegistryKeys.RuneWasInserted,out countSessionWithRune))
								break;
							if (!profile.Registry.GetNumberValue(ProfileRegistryKeys.CompletedSessionsWithRune, out countSessionWithRune) || countSessionWithRune < 2)
								break;
							// Cards that may receive a rune are non-shard tower or magic cards
							// whose role is not one of the two enchant roles.
							var allTowerMagicCards = 
								profile.Collection.AllCards().Where(card => 
									(card.Kind == CardInstanceKind.Magic || card.Kind == CardInstanceKind.Tower) && 
									card.CardType.Role != CardRole.FuseEnchant && 
									card.CardType.Role != CardRole.UseEnchant && 
									!card.IsShard).ToArray(); 
							var resultHasRuneForCard = false;
							foreach (var rune in profile.Collection.AllCards().Where(instance => instance.Kind == CardInstanceKind.Rune))
							{
								// Stops scanning the remaining runes once any rune and card pair
								// is accepted by CanInsertRune.
								if (resultHasRuneForCard) break;
								foreach (var card in allTowerMagicCards)
								{
									if (UserInterface.InfocardHelpers.CanInsertRune(card,rune))
									{
										resultHasRuneForCard = true;
										break;	
									}
								}
							}
							s = resultHasRuneForCard;
						}
					}
					break;
				case StepConditionType.RegistryStepIndexLessThan:
					{
						int value;
						var needValue = profile.Registry.GetNumberValue(_registryKey, out value);
						// An absent key counts as less than any threshold.
						s = !needValue || value < _numData;
					}
					break;
				case StepConditionType.RateUsCondition:
					{
						// Fires only right after the level-up screen closed and only at one of the
						// listed levels. The stored value must then be lower than the current
						// level. For example, reaching level 20 with 9 stored gives true, and the
						// stored value must be raised to 20 to stop it repeating.
						if (Ui.LastClosedWindowType != typeof (UserInterface.LevelUpScreen))
							break;
						var currentLevel = profile.Level;
						var levels = new[] {9, 20, 35, 45, 55, 65, 75, 80, 90};
						if (!levels.Contains(currentLevel))
							break;		
						int value;
						profile.Registry.GetNumberValue(_registryKey, out value);
						s = currentLevel > value;
					}
					break;
				case StepConditionType.WinInRowCount:
					{
						s = Core.PlayerProfile.WinInRowCount >= _numData;
					}
					break;
				case StepConditionType.ClickOnTowerWith0Count:
					{
						s = !string.IsNullOrEmpty(TutorialElementTowerWith0Count);
					}
					break;
				case StepConditionType.ClickOnMagicWith0Count:
					{
						s = !string.IsNullOrEmpty(NameMagicWith0Count);
					}
					break;
				case StepConditionType.CanUpgradeTower:
				{
					var spawnManager = SpawnManager.Instance;
					// Waits until more than 2 waves have spawned, then is true if the session
					// manager allows upgrading any spawned tower.
					if (spawnManager != null && spawnManager.Towers.Count > 0 && spawnManager.SpawnedWavesCount > 2)
					{
						SessionManager sm = Core.SessionManager;
						foreach (var tower in spawnManager.Towers)
						{
							if (sm.CanUpgradeTower(tower))
							{
								s = true;
								break;
							}
						}
					}
				}
					break;
				case StepConditionType.CanUseMagic:
				  {
				      var spawnManager = SpawnManager.Instance;
				      // Needs more than 5 spawned waves, magic usable in the session, and
				      // EntityManager.Instance.CreepsIsAlive(3) to return true.
				      s = spawnManager != null && spawnManager.SpawnedWavesCount > 5 && Core.SessionManager.CanUseMagic() &&
				          EntityManager.Instance.CreepsIsAlive(3);
				  }
					break;
				case StepConditionType.HardModeButtonAvalable:
				{
					s = HardModeAvalableOnVictoryScreen;
				}
					break;
				case StepConditionType.CanBuildSecondTower:
				{
					var sm = Core.SessionManager;
					// Needs exactly one built tower, TowerDamage above 40, and permission to build
					// the tower named by _data.
					s = sm != null && sm.BuiltTowers == 1 && sm.TowerDamage > 40 && sm.CanBuildTower(_data);
				}
					break;
				case StepConditionType.HasCardsForFuse:
				{
					CardAdded = false;
					// True when any card id has at least two non-shard copies whose role is not an
					// enchant role. Two copies give true, while one copy plus a shard gives false.
					// Each distinct id rescans the whole collection.
					var types = profile.Collection.AllCards().Select(ci => ci.CardType.Id).Distinct().ToArray();
					foreach (var cardName in types)
					{
						var count =
							profile.Collection.AllCards()
								.Count(ci => ci.CardType.Id == cardName && !ci.IsShard && ci.CardType.Role != CardRole.FuseEnchant&& ci.CardType.Role != CardRole.UseEnchant);
						if (count >= 2)
						{
							s = true;
							break;
						}
					}

				}
					break;
			}

			// Inversion is applied last, to the result of whichever branch ran.
			return _inverted ? !s : s;
		}

		/// <summary>
		/// Prints the kind, adding the card id for HasCard and the comma-joined names for StepName.
		/// </summary>
		public override string ToString()
		{
			var sb = new StringBuilder();
			sb.Append(_conditionType);
			switch (_conditionType)
			{
				case StepConditionType.HasCard:
					sb.AppendFormat(": {0}", _data);
					break;
				case StepConditionType.StepName:
					sb.AppendFormat(": {0}", string.Join(", ", _strings));
					break;
			}
			return sb.ToString();
		}

		#region Creators

		/// <summary>
		/// Each creator sets the kind and fills its private payload fields with an object
		/// initializer; fields it leaves out keep their defaults.
		/// </summary>
		public static StepCondition NotNeedShowWindows()
		{
		    return new StepCondition(StepConditionType.NotNeedShowWindows);
		}

		public static StepCondition OnMap()
		{
			return new StepCondition(StepConditionType.OnMap);
		}

		public static StepCondition HasCard(string cardName)
		{
			return new StepCondition(StepConditionType.HasCard) { _data = cardName };
		}

		public static StepCondition HasAnyCard(params string[] cards)
		{
			// The params form never excludes cards that are in a deck.
			return HasAnyCard(cards, false);
		}

		public static StepCondition HasAnyCard(string[] cards, bool notInDeck)
		{
			return new StepCondition(StepConditionType.HasAnyCard) { _strings = cards, _boolData = notInDeck };
		}

		public static StepCondition HasCard(string cardName, int count)
		{
			return new StepCondition(StepConditionType.HasCard) { _data = cardName, _numData = count };
		}

		public static StepCondition HasCardForEvolve()
		{
			return new StepCondition(StepConditionType.HasCardForEvolve);
		}

		public static StepCondition StepName(ProfileRegistryKeys registryKey, params string[] strings)
		{
			return new StepCondition(StepConditionType.StepName) { _registryKey = registryKey, _strings = strings };
		}

		public static StepCondition RegistryKey(ProfileRegistryKeys registryKey, int value)
		{
			return new StepCondition(StepConditionType.RegistryKey) { _registryKey = registryKey, _numData = value };
		}

		public static StepCondition RegistryFlag(ProfileRegistryKeys registryKey, bool trueIfNotContanes = false)
		{
			// With trueIfNotContanes set, the condition holds only while the key is absent.
			return new StepCondition(StepConditionType.RegistryFlag) { _registryKey = registryKey, _boolData = trueIfNotContanes };
		}

		public static StepCondition None()
		{
			// There is no case for None in Check, so this is false unless inverted.
			return new StepCondition(StepConditionType.None);
		}

		public static StepCondition IsGameBonusUnlocked(GameBonus gameBonus)
		{
			return new StepCondition(StepConditionType.IsGameBonusUnlocked) { _gameBonus = gameBonus };
		}

		public static StepCondition Once()
		{
			return new StepCondition(StepConditionType.OncePerLaunch);
		}

		public static StepCondition IsBossOnMine(string mineName)
		{
			// Check throws NotImplementedException for this kind.
			return new StepCondition(StepConditionType.IsBossOnMine) { _data = mineName };
		}

		public static StepCondition HasPrime(int prime)
		{
			return new StepCondition(StepConditionType.HasPrime) { _numData = prime };
		}

		public static StepCondition IsMapPointVisible(string pointName, bool notCompleted = false)
		{
			return new StepCondition(StepConditionType.IsMapPointVisible) { _data = pointName, _boolData = notCompleted };
		}

		public static StepCondition IsAnyLeaguePvpMapPointVisibleWithReward()
		{
			return new StepCondition(StepConditionType.IsLeaguePvpMapPointVisibleWithReward);
		}

		public static StepCondition IsZoneUnlocked(string zoneName)
		{
			return new StepCondition(StepConditionType.IsZoneUnlocked) { _data = zoneName };
		}

		public static StepCondition IsZoneLocked(string zoneName)
		{
			return new StepCondition(StepConditionType.IsZoneLocked) { _data = zoneName };
		}
		
		// session condition
		public static StepCondition InSession(params SessionManager.State[] sessionStates)
		{
			return new StepCondition(StepConditionType.InSession) { _sessionStates = sessionStates };
		}

		// session condition
		public static StepCondition InSession(string pointName, params SessionManager.State[] sessionStates)
		{
			return new StepCondition(StepConditionType.InSession) { _sessionStates = sessionStates, _data = pointName };
		}

		// session condition
		public static StepCondition InSession(string[] creeps, params SessionManager.State[] sessionStates)
		{
			// This overload sets no point name, so any point matches; no creator sets both a point
			// name and a creep list.
			return new StepCondition(StepConditionType.InSession) { _sessionStates = sessionStates, _strings = creeps };
		}

		public static StepCondition HasLevel(int minLevel, int maxLevel = -1)
		{
			// The default maximum of -1 leaves the level range unbounded above.
			return new StepCondition(StepConditionType.HasLevel) { _numData = minLevel, _numData2 = maxLevel };
		}

		public static StepCondition InLeaguesWindow()
		{
			return new StepCondition(StepConditionType.InLeaguesWindow);
		}

		public static StepCondition NotFinished(bool onlyForCurrentScenario = true)
		{
			// The bool is stored in _numData as 1 or 0, and Check reads it as "nonzero means Owner
			// must not be blocked".
			return new StepCondition(StepConditionType.NotFinished) { _numData = onlyForCurrentScenario ? 1 : 0 };
		}

		public static StepCondition ChestsOnMap(int minCount, bool noCompleted = false)
		{
			return new StepCondition(StepConditionType.ChestsOnMap) { _numData = minCount, _boolData = noCompleted };
		}

		public static StepCondition InRatingsWindow()
		{
			return new StepCondition(StepConditionType.InRatingsWindow);
		}

		public static StepCondition InOpenChestWindow(int keys, bool noCompleted = false)
		{
			// Pass a negative key count to skip the key requirement.
			return new StepCondition(StepConditionType.InOpenChestWindow) { _numData = keys, _boolData = noCompleted };
		}

		public static StepCondition OneFreeSlot()
		{
			return new StepCondition(StepConditionType.OneFreeSlot);
		}

		public static StepCondition InDeckWindow()
		{
			return new StepCondition(StepConditionType.InDeckWindow);
		}

		public static StepCondition HasActivePve(int maxCount = 0)
		{
			return new StepCondition(StepConditionType.HasActivePve) {_numData = maxCount};
		}

		public static StepCondition HasActivePve(DifficultyMode difficultyMode, int minCount)
		{
			// Stored as text and compared with each active PvE's DifficultyMode.ToString().
			return new StepCondition(StepConditionType.HasActivePve) {_data = difficultyMode.ToString(),_numData = minCount};
		}

		public static StepCondition HasForSaleZones(int maxCount)
		{
			return new StepCondition(StepConditionType.HasForSaleZones) { _numData = maxCount };
		}

		public static StepCondition TimeToSpawnPve(TimeSpan minTime)
		{
			return new StepCondition(StepConditionType.TimeToSpawnPve) { _timeSpanData = minTime };
		}

		public static StepCondition HasMineLostMail()
		{
			return new StepCondition(StepConditionType.HasMineLostMail);
		}

		public static StepCondition HasShardInCurrentTab()
		{
			return new StepCondition(StepConditionType.HasShardInCurrentTab);
		}
		public static StepCondition HasRuneAndCardForRune()
		{
			return new StepCondition(StepConditionType.HasRuneAndCardForRune);
		}
		
		public static StepCondition RegistryStepIndexLessThan(ProfileRegistryKeys registryKey, int value)
		{
			return new StepCondition(StepConditionType.RegistryStepIndexLessThan) { _registryKey = registryKey, _numData = value };
		}

		public static StepCondition RateUsCondition(ProfileRegistryKeys registryKey)
		{
			// The registry key holds the stored level that the current level must exceed.
			return new StepCondition(StepConditionType.RateUsCondition) {_registryKey = registryKey};
		}

		public static StepCondition WinInRowCount(int count)
		{
			return new StepCondition(StepConditionType.WinInRowCount) { _numData = count };
		}
		public static StepCondition ClickOnTowerWith0Count()
		{
			return new StepCondition(StepConditionType.ClickOnTowerWith0Count);
		}
		public static StepCondition ClickOnMagicWith0Count()
		{
			return new StepCondition(StepConditionType.ClickOnMagicWith0Count);
		}

		public static StepCondition CanUpgradeTower()
		{
			return new StepCondition(StepConditionType.CanUpgradeTower);
		}

		public static StepCondition CanUseMagic()
		{
			return new StepCondition(StepConditionType.CanUseMagic);
		}

		public static StepCondition HardModeButtonAvalable()
		{
			return new StepCondition(StepConditionType.HardModeButtonAvalable);
		}

		public static StepCondition CanBuildSecondTower(string towerKey)
		{
			return new StepCondition(StepConditionType.CanBuildSecondTower) {_data = towerKey};
		}
		public static StepCondition HasCardsForFuse()
		{
			// Checking this condition also clears the static CardAdded flag.
			return new StepCondition(StepConditionType.HasCardsForFuse);
		}
		#endregion
	}
}
