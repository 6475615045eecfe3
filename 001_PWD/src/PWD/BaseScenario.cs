/*
 * Runs a tutorial scenario as a list of steps, each a coroutine factory guarded by StepCondition
 * checks. StartAsync polls every step forever and runs, one after another, each step whose
 * conditions all pass against the player profile. StartAsync must run before the profile and
 * coroutine helpers are used, since it stores the PlayerProfile and ScenarioController they rely
 * on. The static CurrentScenario acts as a global lock: Lock claims it, Unlock releases it only
 * for its holder, and Blocked reports a different holder. Reset releases the input lock, the
 * global lock and tutorial element ids added at runtime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PWD.UserInterface;
using BELVANEX.UserInterface;
using BELVANEX;


namespace PWD
{
	public abstract class BaseScenario
	{
		/// <summary>
		/// Pairs a step's coroutine factory with the conditions that must all pass in one polling
		/// pass. The factory is called anew each time the step runs, so a step whose conditions
		/// still pass can run again on a later pass.
		/// </summary>
		private class StepContainer
		{
			public Func<IEnumerator> StepCoroutine;
			public StepCondition[] Conditions;
		}
		
    	/// <summary>
    	/// StartAsync checks and runs steps in the order they were added here, within each pass.
    	/// </summary>
    	private List<StepContainer> _steps;
        protected TutorialUi TutorialUi;
        
        private PlayerProfile _playerProfile;
        private ScenarioController _scenarioController;
        
        /// <summary>
        /// Records whether this scenario locked global UI input, so Reset unlocks only when this
        /// scenario took the lock.
        /// </summary>
        private bool _lockInput = false;
        /// <summary>
        /// ShowCardAndWait clears this, the CardTaked callback sets it, and the wait loop polls it
        /// once per frame.
        /// </summary>
        private bool _cardShowed;

        /// <summary>
        /// ScenarioKey is the registry key Finish sets to 1, and ScenarioController files the
        /// scenario under it. ScenarioIndexKey holds the current step name as text, written by
        /// SetStepIndex and matched by StepName conditions.
        /// </summary>
        public abstract ProfileRegistryKeys ScenarioKey { get; }
        public abstract ProfileRegistryKeys ScenarioIndexKey { get; }

        protected BaseScenario()
        {
            _steps = new List<StepContainer>();
            // Looked up once at construction, so the tutorial UI must already be registered with
            // Ui before any scenario is created.
            TutorialUi = Ui.Get<TutorialUi>();
        }

        public static BaseScenario CurrentScenario { get; private set; }
        /// <summary>
        /// True while any scenario, including this one, holds the global lock.
        /// </summary>
        public static bool Locked
        {
            get { return CurrentScenario != null; }
        }

        protected void UnLockInput()
        {
            Ui.UnLockInput();
            _lockInput = false;
        }

        protected void LockInput()
        {
            _lockInput = true;
            Ui.LockInput();
        }
        
        /// <summary>
        /// Runs the coroutine through the controller, which flattens nested IEnumerator yields. The
        /// controller field is set only in StartAsync, so a call made before then throws a
        /// NullReferenceException.
        /// </summary>
        protected void StartCoroutine(IEnumerator coroutine)
        {
            _scenarioController.StartCoroutine(coroutine);
        } 
        
        /// <summary>
        /// The on-map condition goes first. Because checking stops at the first failing condition,
        /// the conditions passed in are not evaluated while the player is off the map.
        /// </summary>
        protected void AddOnMapStep(Func<IEnumerator> step, params StepCondition[] conditions)
        {
            var currentConditions = new List<StepCondition>();
            currentConditions.Add(StepCondition.OnMap());
            currentConditions.AddRange(conditions);
            
            AddStep(step, currentConditions.ToArray());
        }

        /// <summary>
        /// Example: AddOnMapStep(f, "2", extra) produces [OnMap, StepName(ScenarioIndexKey, "2"),
        /// extra]. The step runs only on the map and only while the stored step index matches "2".
        /// </summary>
        protected void AddOnMapStep(Func<IEnumerator> step, string stepName, params StepCondition[] conditions)
        {
            var currentConditions = new List<StepCondition>();
            currentConditions.Add(StepCondition.OnMap());
            currentConditions.Add(StepCondition.StepName(ScenarioIndexKey, stepName));
            currentConditions.AddRange(conditions);
            
            AddStep(step, currentConditions.ToArray());
        }

        protected void AddStep(Func<IEnumerator> step, params StepCondition[] conditions)
        {
            // A params call with no conditions passes an empty array, and that array is rejected
            // here, so every step has at least one condition.
            if (conditions.Length == 0)
            {
                throw new Exception("Conditions must not be null!");
            }
            
            var _stepContainer = new StepContainer();
            _stepContainer.StepCoroutine = step;
            _stepContainer.Conditions = conditions;
            
            if (conditions != null)
            {
                for (int i = 0; i < conditions.Length; i++)
                {
                    // Each condition is given this scenario as Owner. A condition instance that is
                    // added to several steps or scenarios ends up owned by the last one that added
                    // it.
                    conditions[i].Owner = this;
                }
            }

            _steps.Add(_stepContainer);
        }

        protected void AddStep(Func<IEnumerator> step, string stepName, params StepCondition[] conditions)
        {
            var currentConditions = new List<StepCondition>();
            currentConditions.Add(StepCondition.StepName(ScenarioIndexKey, stepName));
            currentConditions.AddRange(conditions);
            
            AddStep(step, currentConditions.ToArray());
        }

        /// <summary>
        /// Overwrites any current holder without checking it.
        /// </summary>
        public void Lock()
        {
            CurrentScenario = this;
        }

        /// <summary>
        /// Clears the lock only for its holder, so resetting a scenario that does not hold the lock
        /// leaves the other scenario's lock in place.
        /// </summary>
        public void Unlock()
        {
            if (CurrentScenario == this)
            {
                CurrentScenario = null;
            }
        }

        /// <summary>
        /// True only when a different scenario holds the lock. It is false when no scenario holds
        /// it or when this scenario does.
        /// </summary>
        public bool Blocked
        {
            get { return CurrentScenario != null && CurrentScenario != this; }
        }

        /// <summary>
        /// An override that does not call base.Reset leaves the input lock, the global lock and the
        /// added tutorial element ids in place.
        /// </summary>
        public virtual void Reset()
        {
			if (_lockInput)
			{
				UnLockInput();
			}
			
            UICamera.ForceTouchEnabled = true;
            Unlock();
			
			// Removes from the tutorial UI every element id registered through
			// AddTutorialElementToGo, then clears the set so a repeated Reset removes nothing.
			if(_addedTutorialElements.Count > 0)
			{
				foreach(var p in _addedTutorialElements)
				{
					TutorialUi.RemoveTutorialElement(p);
				}
				
				_addedTutorialElements.Clear();
			}

        }
		
		/// <summary>
		/// Because this is a set, an id added twice is recorded, and later removed, only once.
		/// </summary>
		private HashSet<string> _addedTutorialElements = new HashSet<string>();

        /// <summary>
        /// Finish runs first, so skipping sets the completion flag and requests a commit before the
        /// reset. This relies on StartAsync having stored the profile.
        /// </summary>
        public void Skip()
        {
            Finish();
            Reset();
        }
        

        /// <summary>
        /// Stores the controller and profile that the helpers use, re-arms OncePerLaunch
        /// conditions, then polls the steps without end.
        /// </summary>
        public IEnumerator StartAsync(ScenarioController scenarioController, PlayerProfile playerProfile)
        {
            _playerProfile = playerProfile;
            _scenarioController = scenarioController;
            
            for (int i = 0; i < _steps.Count; i++)
            {
                var s = _steps[i];
                for (int j = 0; j < s.Conditions.Length; j++)
                {
                    var c = s.Conditions[j];
                    // Resetting only the OncePerLaunch conditions at the start of each routine
                    // lets each such step run once again per launch.
                    if (c.ConditionType == StepConditionType.OncePerLaunch)
                    {
                        c.ResetLaunched();
                    }
                }
            }
            
            // This loop never exits on its own; it ends only when the controller stops the
            // coroutine.
            while (true)
            {
                for (int i = 0; i < _steps.Count; i++)
                {
                    var currentStep = _steps[i];
                    var mustRun = true;

                    // If a step carries several OncePerLaunch conditions, only the last one
                    // checked is marked launched. Reaching that point means every condition before
                    // it passed.
                    StepCondition onceCondition = null;
                    for (int j = 0; j < currentStep.Conditions.Length; j++)
                    {
                        var condition = currentStep.Conditions[j];

                        // Checking stops at the first failing condition, so the order of the array
                        // decides which conditions get evaluated.
                        if (condition.Check(playerProfile, this) == false)
                        {
                            mustRun = false;
                            break;
                        }
                        
                        if (condition.ConditionType == StepConditionType.OncePerLaunch)
                        {
                            onceCondition = condition;
                        }
                    }
                    
                    if (mustRun)
                    {
                        if (onceCondition != null)
                        {
                            // The condition is marked before the step runs, so a step that is
                            // interrupted still counts as launched for this launch.
                            onceCondition.Launched();
                        }
                        
                        Log.Info(LogChannels.Tutorial, "[Scenario] Step {0}", currentStep);
                        // The controller's wrapper runs the step's coroutine inline to its end
                        // before the loop moves on. Steps of this scenario therefore run one after
                        // another, never side by side.
                        yield return currentStep.StepCoroutine();
                    }
                }
              
                // Yields one frame after each full pass, so the loop cannot spin within a frame
                // even when no step runs.
                yield return null;
            }
        }

        /// <summary>
        /// Called with whatever button the card window reports. The button is not checked, so any
        /// callback ends the wait.
        /// </summary>
        private void CardTaked(NewInfocard.Buttons buttons)
        {
            _cardShowed = true;

        }

        /// <summary>
        /// Shows the card with a Take button, then yields each frame until the window's callback
        /// has fired.
        /// </summary>
        protected IEnumerator ShowCardAndWait(ICardInstance cardInstance)
        {
            _cardShowed = false;
            Ui.ShowWindow(new InfocardWindowContext(cardInstance, null, NewInfocard.Buttons.Take, CardTaked, NewInfocard.OpenedFromPlace.Unknown));

            while (_cardShowed == false)
            {
                yield return null;
            }
        }

        protected void FocusPoint(string pointName)
        {
            var mapUiController = Ui.Get<WorldmapUIController>();
            mapUiController.FocusPoint(pointName);
        }

        protected void FocusZone(string zoneName)
        {
            var mapUiController = Ui.Get<WorldmapUIController>();
            mapUiController.FocusZone(zoneName);
        }

        protected void UnFocusPoint(string pointName)
        {
            var mapUiController = Ui.Get<WorldmapUIController>();
            mapUiController.UnFocusPoint(pointName);
        }

        protected void UnFocusZone(string zoneName)
        {
            var mapUiController = Ui.Get<WorldmapUIController>();
            mapUiController.UnFocusZone(zoneName);
        }
        
        /// <summary>
        /// Tints the boss grid and polls until a boss is selected, then tints the start button and
        /// waits for a click on it before hiding the tint.
        /// </summary>
        protected IEnumerator WaitForBossSelect()
        {
            yield return TutorialUi.FocusTintOn("BossGrid", TintType.Square, TintAnimMode.ScaleDown, 1.1f, 0.5f);
            var panel = Ui.Get<SessionUiController>().SelectBossPanel;
            while (panel.IsBossSelected() == false)
            {
                yield return null;
            }

            yield return TutorialUi.FocusTintOn("StartMineButton", TintType.Square, TintAnimMode.Move, 1.1f, 0.5f);
            yield return TutorialUi.WaitForClickOn("StartMineButton");
            
            TutorialUi.HideTint();
        }

        /// <summary>
        /// Localizes each message through TextManager.ParseAndFormat, keeping their order, then
        /// shows them all as one tinted sequence.
        /// </summary>
        protected IEnumerator ShowMessageSequence(params string[] messages)
        {
            var localized = new string[messages.Length];
            for (int i = 0; i < messages.Length; i++)
            {
                localized[i] = TextManager.ParseAndFormat(messages[i]);
            }
            yield return TutorialUi.ShowSequenceWithTint(localized);
        }

        protected void ForgetMessage()
        {
        }

        /// <summary>
        /// Each frame, scans the whole collection for a card whose type id equals cardName, and
        /// ends once such a card is found.
        /// </summary>
        protected IEnumerator WaitForCardInCollection(string cardName)
        {
            while (_playerProfile.Collection.AllCards().FirstOrDefault( ci => ci.CardType.Id == cardName) == null)
            {
                yield return null;
            }
        }

        protected void SetCustomClick(string elementId, EventDelegate.Callback clickAction)
        {
            TutorialUi.SetCustomClick(elementId, clickAction);
        }

        /// <summary>
        /// The click handler starts the message sequence as a separate coroutine, so the handler
        /// returns at once while the messages play.
        /// </summary>
        protected void SetCustomClickMessage(string elementId, params string[] messages)
        {
            EventDelegate.Callback clickAction = () =>
            {
                StartCoroutine(ShowMessageSequence(messages));
            };
            
            TutorialUi.SetCustomClick(elementId, clickAction);
        }

        protected void RemoveCustomClick(string elementId)
        {
            TutorialUi.RemoveCustomClick(elementId);
        }

        /// <summary>
        /// With commit set, asks Core.Client to commit the profile. Otherwise the profile is only
        /// saved locally.
        /// </summary>
        protected void SetRegistryValue(ProfileRegistryKeys key, int value, bool commit = false)
        {
            _playerProfile.Registry.SetNumberValue(key, value);
            if (commit)
                Core.Client.RequestProfileCommit();
            else
                _playerProfile.SaveLocal();
        }

        protected void SetRegistryValue(ProfileRegistryKeys key, string value)
        {
            _playerProfile.Registry.SetTextValue(key, value);
            _playerProfile.SaveLocal();
        }

        /// <summary>
        /// Only a stored number above zero reads as true. A missing key, zero or a negative value
        /// reads as false.
        /// </summary>
        protected bool GetRegistryFlag(ProfileRegistryKeys key)
        {
            int value;
            if(_playerProfile.Registry.GetNumberValue(key, out value))
            {
                return value > 0;
            }
            
            return false;
        }

        /// <summary>
        /// Replaces the point's single CustomAction, so the last callback set on a point wins.
        /// ClearMapCallback sets it back to null.
        /// </summary>
        protected void SetMapCallback(string pointName, Action<WorldMapPoint> action)
        {
            var controller = Ui.Get<WorldmapUIController>().GetWMPoint(pointName);
            controller.Controller.CustomAction = action;
        }

        protected void SetMapCallbackMessage(string pointName, params string[] messages)
        {
            var controller = Ui.Get<WorldmapUIController>().GetWMPoint(pointName);
            Action<WorldMapPoint> action = (point) =>
            {
                StartCoroutine(ShowMessageSequence(messages));
            };
            
            controller.Controller.CustomAction = action;
        }

        protected void ClearMapCallback(string pointName)
        {
            var controller = Ui.Get<WorldmapUIController>().GetWMPoint(pointName);
            controller.Controller.CustomAction = null;
        }

        protected void ShowTintMessage(string message)
        {
            TutorialUi.ShowMessage(message, TMAlign.Center, false);
        }

        protected void HideTintMessage()
        {
            TutorialUi.HideMessage();
        }
         
        protected void HideTint()
        {
            Log.Info(LogChannels.Tutorial, "[Scenario] Hide Tint");
            TutorialUi.HideTint();
        }

        /// <summary>
        /// Polls once per frame and uses the same rule as GetRegistryFlag: the value must exist and
        /// be above zero.
        /// </summary>
        protected IEnumerator WaitForRegistryFlag(ProfileRegistryKeys registryKey)
        {
            while (true)
            {
                int value;
                if(_playerProfile.Registry.GetNumberValue(registryKey, out value) && value > 0)
                {
                    break;
                }
                
                yield return null;
            }
        }
		
		
		/// <summary>
		/// Acts only when the point's controller is a MinePointController; any other controller is
		/// ignored.
		/// </summary>
		protected void TakeMined(string pointName)
        {
            var point = Ui.Get<WorldmapUIController>().GetWMPoint(pointName);
			var mine = point.Controller as MinePointController;
			if (mine != null)
			{
				mine.TakeMined();
			}
        }
		
		protected IEnumerator FadeInAndOut()
		{
			yield return TutorialUi.FadeInAndOut();
		}
		
		/// <summary>
		/// Ends once the key count reaches count. A count of zero or less ends at once.
		/// </summary>
		protected IEnumerator WaitForKeys(int count)
		{
			while(_playerProfile.Resources.Keys < count)
			{
				yield return null;
			}
		}
		
		/// <summary>
		/// Yields each frame until Core.CanShowDialog returns true.
		/// </summary>
		protected IEnumerator WaitForOnMap()
		{
			while (!Core.CanShowDialog())
			{
				yield return null;
			}
		}

        protected void DisplayLocalPVP(string pointName, string previewBossId, int reward, string playerName, ProfileRegistryKeys winRegistryKey)
        {
            throw new NotImplementedException();
        }

		protected void DisplayLocalMine(string pointName, int primeAmount)
		{
            throw new NotImplementedException("Local mines not implemented");
		}

        protected void HideLocalPVP(string pointName)
        {
            throw new NotImplementedException();
        }

        protected void GiveQuest(string questName)
        {
            _playerProfile.TaskManager.GiveScenarioQuest(questName);
        }

        protected void BlockTimeProgress()
        {
            _playerProfile.BlockTimeProgress();
        }

        protected void ClearAllQuests()
        {
            _playerProfile.TaskManager.ClearQuests();
        }
        
        protected void UnblockTimeProgress()
        {
            _playerProfile.UnblockTimeProgress();
        }

        protected IEnumerator FocusTintOn (string target, TintType tintType)
        {
            yield return TutorialUi.FocusTintOn(target, tintType, TintAnimMode.ScaleDown);
        }

        protected IEnumerator WaitForClickOn(string target, Func<bool> stopPredicate = null)
        {
            yield return TutorialUi.WaitForClickOn(target, stopPredicate);
        }

        protected string LastClicked
        {
            get
            {
                return TutorialUi.LastClicked;
            }

            set
            {
                TutorialUi.LastClicked = value;
            }
        }

        protected IEnumerator WaitForClickOn(string[] targets)
        {
            yield return TutorialUi.WaitForClickOn(targets);
        }

        protected IEnumerator FocusAndWaitClick(string target, TintType tintType)
        {
            Log.Info(LogChannels.Tutorial, "[Scenario] FocusAndWaitClick {0}", target);
            yield return TutorialUi.FocusTintOn(target, tintType, TintAnimMode.ScaleDown);
            yield return WaitForClickOn(target);
        }

        protected void LockAllPoints(string[] except)
        {
            _playerProfile.LockAllPoints(except);
        }

        protected void DisplayPoint(string name, ProfileRegistryKeys winRegistryKey = ProfileRegistryKeys.None)
        {
            throw new NotImplementedException();
        }

        protected void HidePoint(string name)
        {
            throw new NotImplementedException();
        }

        protected void ProgressLocalMine(string mine, int secondsLeft)
        {
            throw new Exception("Not implemented");
        }

        protected void RobLocalMine(string mine, int amount, string opponentName, int minutesAgo)
        {
            throw new NotImplementedException();
        }

        protected void DefendLocalMine(string mine, string opponentName, int minutesAgo)
        {
            _playerProfile.DefendLocalMine(mine, opponentName, minutesAgo);
        }

        protected void AddLocalCaptureMessage(string mineName, string opponentName)
        {
            _playerProfile.AddLocalCaptureMessage(mineName, opponentName);
        }

        /// <summary>
        /// Clears the collection, then adds each prototype as a card that is not marked new. Towers
        /// and magic cards fill their own deck slots from 0, one counter per kind. Example with
        /// deck sizes of 2 and prototypes [tower A, magic M, tower B, tower C]: A takes tower slot
        /// 0, M takes magic slot 0, B takes tower slot 1, and C goes only into the collection.
        /// </summary>
        protected void SetupCollection(params object[] prototypes)
        {
            _playerProfile.Collection.Clear();

            var towerCounter = 0;
            var magicCounter = 0;
            foreach (var prototype in prototypes)
            {
                var card = CardInstanceHelper.InstantiateCardFromObject(prototype, CurrencyAction.Scenario);
                _playerProfile.Collection.SetCardNotNew(card);
                _playerProfile.Collection.AddCard(card);
                if (card.Kind == CardInstanceKind.Tower && towerCounter < _playerProfile.Collection.TowerDeckSize)
                {
                    _playerProfile.Collection.AssignCardToDeckSlot(card, towerCounter);
                    towerCounter++;
                }

                if (card.Kind == CardInstanceKind.Magic && magicCounter < _playerProfile.Collection.MagicDeckSize)
                {
                    _playerProfile.Collection.AssignCardToDeckSlot(card, magicCounter);
                    magicCounter++;
                }
            }
        }
		
		protected void AddCard(string cardName)
		{
			var card = CardInstanceHelper.InstantiateEmptyCard(cardName, CurrencyAction.Scenario);
			_playerProfile.Collection.AddCard(card);
		}
		
		protected IEnumerable<ICardInstance> GetAllCards()
		{
			return _playerProfile.Collection.AllCards();
		}
		
		protected bool IsPointVisible(string pointName)
		{
			var pointState = _playerProfile.GetPointState(pointName);
			return pointState.Visibility == MapPointVisibility.Visible;
		}

		/// <summary>
		/// Wraps each string in a CardPrototype by name. Any other item is cast to CardPrototype,
		/// and that cast throws InvalidCastException for other types.
		/// </summary>
		protected void AddPredefinedShopItems(params System.Object[] items)
		{
			var list = new List<CardPrototype>();
			foreach(var item in items)
			{
				if(item is string)
				{
					list.Add(new CardPrototype(item as string));
				}
				else
				{
					list.Add((CardPrototype)item);
				}
			}
			
			_playerProfile.LootSystem.AddPredefinedShopItems(list);
		}
		
		protected void Fuse(ICardInstance card, IEnumerable<ICardInstance> cards)
		{
			_playerProfile.Collection.Fuse(card, _playerProfile.Level, cards);
		}

        protected void Evolve(ICardInstance card)
        {
            _playerProfile.Collection.Evolve(card);
        }

		protected void TakeKey()
		{
			_playerProfile.Resources.TakeKeys(1, CurrencyAction.Scenario);
		}

    protected void AddExp(int exp)
    {
      _playerProfile.Resources.UpdateResource(ResourceTypes.Exp, exp, CurrencyAction.Scenario, EssenceTypes.Air, 0);
    }

		/// <summary>
		/// Adds the difference needed so that exp ends at the level's base exp plus delta. Example:
		/// if GetExpByLevel(3) returns 500, delta is 20 and the current exp is 450, the call adds
		/// 70 and exp becomes 520.
		/// </summary>
		protected void SetExp(int baseLevel, int delta)
		{
      _playerProfile.Resources.UpdateResource(ResourceTypes.Exp, ConstantData.GetExpByLevel(baseLevel) + delta - _playerProfile.Resources.Exp,
                  CurrencyAction.Scenario, EssenceTypes.Air, 0);
		}

		protected void SetPrime(int amount)
		{
			_playerProfile.SetScenarioPrime(amount);
		}
		
		protected void OverridePointLevel(string pointName, string levelName)
		{
			_playerProfile.OverridePointLevel(pointName, levelName);
		}
		
		protected void ResetPointLevelOverride(string pointName)
		{
			_playerProfile.ResetPointLevelOverride(pointName);
		}

		protected void SetMaximumMinePointsIncrease(int value)
		{
			_playerProfile.SetMaximumMainPointsIncrease(value);
		}

		protected void DisableStopMining(bool disable)
		{
			_playerProfile.DisableStopMining(disable);
		}
			
		/// <summary>
		/// Reuses the TutorialElement component already on the GameObject, or adds one, then
		/// records the id so Reset can remove it.
		/// </summary>
		protected void AddTutorialElementToGo(GameObject go, string id)
		{
			var element = go.GetComponent<TutorialElement>();
			if(element == null)
			{
				element = go.AddComponent<TutorialElement>();
			}
			
			element.ApplyTutorialElementId(id);
			_addedTutorialElements.Add(id);
		}
        
		/// <summary>
		/// StepName conditions compare against this text, so the new value decides which named
		/// steps can pass on the next polling pass.
		/// </summary>
		protected void SetStepIndex(string index)
		{
			SetRegistryValue(ScenarioIndexKey, index);
            _playerProfile.SaveLocalDeferred();
		}


		/// <summary>
		/// Sets ScenarioKey to 1 and requests a profile commit, then tells the context offer
		/// manager that the scenario has ended.
		/// </summary>
		protected void Finish()
		{
			SetRegistryValue(ScenarioKey, 1, true);
      Core.PlayerProfile.ContextOfferManager.ScenarioEnded(ScenarioKey);
		}

        void SendTutorialStatistic(string eventName, string v = null)
        {
        }
        
        protected void StartScenarioStatistic(int tutorialNumber, string helperName)
        {
            SendTutorialStatistic("activated", null);
        }

        protected void EndScenarioStatistic()
        {
            SendTutorialStatistic("deactivated", null);
        }

        protected void StartStepStatistic(int stepNumber)
        {
            SendTutorialStatistic("activated", stepNumber.ToString());
        }

        protected void EndStepStatistic(int stepNumber)
        {
            SendTutorialStatistic("deactivated", stepNumber.ToString());
        }
    }
}
