/*
 * Tracks the state of every tutorial helper for one player profile and writes each state change
 * both to the in-memory TutorialHelper and to the persisted PlayerProfileTutorialData, so the two
 * stay in step. The constructor builds the helpers from the settings storage with their saved
 * states, indexes them by screen in priority order and then fires the Start trigger. SetTrigger
 * moves waiting helpers to New and moves New or Activated helpers to Completed, and
 * TutorialHelperViewed moves New helpers to Activated. Every change raises the Changed flag for
 * the helper's screen, and nothing in this class clears those flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PWD
{
    public class PlayerProfileTutorial
    {
        /// <summary>
        /// Persisted states keyed by helper key; every state change made here is written into
        /// _data.States as well as onto the helper.
        /// </summary>
        private PlayerProfileTutorialData _data;
        /// <summary>
        /// Keyed by the settings key; ToDictionary throws at construction if two settings share a
        /// key.
        /// </summary>
        private Dictionary<string, TutorialHelper> _tutorialHelpers;
        /// <summary>
        /// One array per screen, sorted ascending by Settings.Priority. A screen with no helpers
        /// gets no entry, so looking it up throws KeyNotFoundException.
        /// </summary>
        private Dictionary<TutorialScreens, TutorialHelper[]> _tutorialHelpersByScreens;
        /// <summary>
        /// One flag per TutorialScreens member, indexed by the enum value cast to int.
        /// </summary>
        public bool[] Changed; // Indicate that some activation trigger or TutorialHelper.State has changed

        public PlayerProfileTutorial(PlayerProfileTutorialData data)
        {
            _data = data;

            _tutorialHelpers = SettingsStorage.TutorialHelpers.ToDictionary(th => th.Key,
                                                                            th => new TutorialHelper(th, _data.GetState(th.Key)));

            _tutorialHelpersByScreens = _tutorialHelpers.Values.GroupBy(th => th.Settings.Screen).ToDictionary(group => group.Key,
                                                                                                               group => group.OrderBy(th => th.Settings.Priority).ToArray());

            Changed = new bool[Enum.GetValues(typeof(TutorialScreens)).Length];

            // Because value is null, the ActivationMinValue check is skipped, so every waiting
            // helper whose activation trigger is Start becomes New at once.
            SetTrigger(TutorialHelperTriggers.Start);
        }

        /// <summary>
        /// When sorting is false this returns the cached array itself, so callers share it.
        /// Otherwise it builds a fresh array keyed by priority plus a state bonus: +3000 for
        /// WaitingForActivation, +2000 for New or Activated, and +0 for any other state. For
        /// example, a Completed helper with priority 5 (key 5) sorts before a New helper with
        /// priority 1 (key 2001). OrderBy is stable, so helpers with equal keys keep their priority
        /// order.
        /// </summary>
        public TutorialHelper[] GetTutorialHelpersForScreen(TutorialScreens tutorialScreen, bool sorting)
        {
            if(!sorting)
                return _tutorialHelpersByScreens[tutorialScreen];

            TutorialHelper[] tutorialHelpers = _tutorialHelpersByScreens[tutorialScreen]
                .OrderBy( th => th.State == TutorialHelperStates.WaitingForActivation
                                    ? th.Settings.Priority + 3000
                                    : th.State == TutorialHelperStates.New || th.State == TutorialHelperStates.Activated
                                        ? th.Settings.Priority + 2000  // New and Activated
                                        : th.Settings.Priority
                    ).ToArray();

            return tutorialHelpers;
        }

        /// <summary>
        /// Picks the helper whose TutorialHelperStates has the highest underlying value. The -1
        /// starting point lets the first helper win whatever its state. Because the comparison is
        /// strict, a tie keeps the helper that comes earlier in priority order.
        /// </summary>
        public TutorialHelper GetFirstTutorialHelperForScreen(TutorialScreens tutorialScreen)
        {
            TutorialHelper tutorialHelper = null;

            foreach (var th in GetTutorialHelpersForScreen(tutorialScreen, false))
            {
                if (th.State > (tutorialHelper != null ? tutorialHelper.State : (TutorialHelperStates)(-1)))
                    tutorialHelper = th;
            }

            return tutorialHelper;
        }

        /// <summary>
        /// Only a New helper changes state here, becoming Activated, and only that change returns
        /// true. An unknown key throws KeyNotFoundException.
        /// </summary>
        public bool TutorialHelperViewed(string key)
        {
            TutorialHelper th = _tutorialHelpers[key];
            if(th.State == TutorialHelperStates.New)
            {
                th.State = TutorialHelperStates.Activated;
                _data.States[th.Key] = TutorialHelperStates.Activated;
                Changed[(int)th.Settings.Screen] = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each helper is checked once against the state it had on entry, so a helper made New by
        /// this trigger is not also completed in the same call, even if its deactivation trigger is
        /// the same trigger. Returns true if any helper changed.
        /// </summary>
        public bool SetTrigger(TutorialHelperTriggers trigger, float? value = null)
        {
            bool result = false;

            foreach (var th in _tutorialHelpers.Values)
            {
                switch (th.State)
                {
                    case TutorialHelperStates.WaitingForActivation:
                        if (th.Settings.ActivationTrigger == trigger)
                        {
                            // A null value activates the helper regardless of its minimum.
                            // Otherwise the value must reach ActivationMinValue: with a minimum of
                            // 3, a value of 2.5 leaves the helper waiting and 3 activates it.
                            if (value == null || th.Settings.ActivationMinValue <= value.Value)
                            {
                                th.State = TutorialHelperStates.New;
                                _data.States[th.Key] = TutorialHelperStates.New;
                                Changed[(int)th.Settings.Screen] = true;
                                result = true;
                            }
                        }
                        break;
                    case TutorialHelperStates.Activated:
                    case TutorialHelperStates.New:
                        if (th.Settings.DeactivationTrigger == trigger)
                        {
                            th.State = TutorialHelperStates.Completed;
                            _data.States[th.Key] = TutorialHelperStates.Completed;
                            Changed[(int)th.Settings.Screen] = true;
                            result = true;
                        }
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Sets the given state on every helper with no trigger checks, and flags every screen that
        /// has at least one helper.
        /// </summary>
        public void SetStateForAll(TutorialHelperStates state)
        {
            foreach (var th in _tutorialHelpers.Values)
            {
                th.State = state;
                _data.States[th.Key] = state;
                Changed[(int)th.Settings.Screen] = true;
            }
        }
    }
}
