/*
 * Owns the scenarios, keyed by ScenarioKey, and drives each one as a global coroutine started
 * through Core. Every start or restart goes through RestartScenarioRoutine, which resets the
 * scenario, stops its old routine and starts StartAsync inside CoroutineWrapper. The wrapper
 * flattens nested IEnumerator yields so that a step's sub-coroutines run inline in the same
 * routine. Stop tears down every scenario, Restart starts them all again, and Break and Skip act
 * only on the scenario holding BaseScenario.CurrentScenario.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PWD.UserInterface;
using BELVANEX.UserInterface;

namespace PWD
{
    public class ScenarioController
    {
        private class ScenarioContainer
        {
            public BaseScenario Scenario;
            public IEnumerator Routine;

            public ScenarioContainer(BaseScenario scenario)
            {
                Scenario = scenario;
            }
        }

        private PlayerProfile _playerProfile;
        /// <summary>
        /// InitScenario uses Add, so registering a second scenario under the same ScenarioKey
        /// throws ArgumentException.
        /// </summary>
        private Dictionary<ProfileRegistryKeys, ScenarioContainer> _scenarios;

        public ScenarioController(PlayerProfile playerProfile)
        {
            _playerProfile = playerProfile;
            _scenarios = new Dictionary<ProfileRegistryKeys, ScenarioContainer>();
        }

        /// <summary>
        /// Set by Stop and cleared only by Restart; no other method in this class reads it.
        /// </summary>
        public bool Stopped { get; private set; }

        public void Stop()
        {
            StepCondition.TutorialElementTowerWith0Count = null;
            StepCondition.NameMagicWith0Count = null;
            StepCondition.HardModeAvalableOnVictoryScreen = false;
            foreach (var s in _scenarios.Values)
            {
                s.Scenario.Reset();
                // The routine is set to null after stopping, so a later RestartScenarioRoutine
                // does not stop it a second time.
                if (s.Routine != null)
                {
                    Core.StopGlobalCoroutine(s.Routine);
                    s.Routine = null;
                }    
            }

            var t = Ui.Get<TutorialUi>();
            if (t != null)
            {
                t.Reset();
            }
            
            Stopped = true;
        }
        
		/// <summary>
		/// Resets the scenario holding the lock and the tutorial UI, then restarts that scenario's
		/// routine without marking it finished. If the holder is not registered here, it is only
		/// reset.
		/// </summary>
		public void Break()
		{
			if (BaseScenario.CurrentScenario != null)
			{
				ScenarioContainer container = null;
				foreach(var s in _scenarios.Values)
				{
					if(s.Scenario == BaseScenario.CurrentScenario)
					{
						container = s;
						break;
					}
				}
				BaseScenario.CurrentScenario.Reset();
				var t = Ui.Get<TutorialUi>();
				if (t != null)
				{
					t.Reset();
				}
				
				if(container != null)
				{
					RestartScenarioRoutine(container);
				}
			}
		}
        

        /// <summary>
        /// Works like Break, but calls the scenario's Skip, which sets the completion flag through
        /// Finish before resetting.
        /// </summary>
        public void Skip()
        {
            if (BaseScenario.CurrentScenario != null)
            {
                ScenarioContainer container = null;
                foreach (var s in _scenarios.Values)
                {
                    if (s.Scenario == BaseScenario.CurrentScenario)
                    {
                        container = s;
                        break;
                    }
                }

                BaseScenario.CurrentScenario.Skip();
                var t = Ui.Get<TutorialUi>();
                if (t != null)
                {
                    t.Reset();
                }

                if (container != null)
                {
                    RestartScenarioRoutine(container);
                }
            }
        }
        
        public void Restart()
        {
            Stopped = false;
            var t = Ui.Get<TutorialUi>();
            if (t != null)
            {
                t.Reset();
            }

            foreach (var s in _scenarios.Values)
            {
                RestartScenarioRoutine(s);
            }
        }

        private void RestartScenarioRoutine(ScenarioContainer sc)
        {
            sc.Scenario.Reset();
            if (sc.Routine != null)
            {
                Core.StopGlobalCoroutine(sc.Routine);
            }

            sc.Routine = CoroutineWrapper(sc.Scenario.StartAsync(this, _playerProfile));
            Core.StartGlobalCoroutine(sc.Routine);
        }

        /// <summary>
        /// Runs each yielded IEnumerator to its end, recursively, before resuming the outer one,
        /// and passes every other yielded value to Core unchanged. Example: a step yields X, and X
        /// yields null and then a wait object; Core receives null and then the wait object, and
        /// only after that does the step resume.
        /// </summary>
        private IEnumerator CoroutineWrapper(IEnumerator coroutine)
        {
            while (coroutine.MoveNext())
            {
                var nested = coroutine.Current as IEnumerator;
                if (nested != null)
                {
                    var r = CoroutineWrapper(nested);
                    while (r.MoveNext())
                    {
                        yield return r.Current;
                    }
                }
                else
                {
                    yield return coroutine.Current;
                }
            }
        }

        public void StartCoroutine(IEnumerator coroutine)
        {
            Core.StartGlobalCoroutine(CoroutineWrapper(coroutine));
        }

        /// <summary>
        /// Writes the text "0" to the scenario's step index before restarting it. Keys that are not
        /// registered are ignored.
        /// </summary>
        public void StartScenario(ProfileRegistryKeys scenarioKey)
        {
            ScenarioContainer container;
            if (_scenarios.TryGetValue(scenarioKey, out container))
            {
                _playerProfile.Registry.SetTextValue(container.Scenario.ScenarioIndexKey, "0");
                RestartScenarioRoutine(container);
            }
        }

        /// <summary>
        /// The scenario starts running as soon as it is registered.
        /// </summary>
        public void InitScenario(BaseScenario scenario)
        {
            var container = new ScenarioContainer(scenario);
            _scenarios.Add(scenario.ScenarioKey, container);
            RestartScenarioRoutine(container);
        }
    }
}
