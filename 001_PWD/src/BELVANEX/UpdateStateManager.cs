/*
 * Times named phases of play and the frames inside them. StartState stops the running phase's
 * stopwatch, saves its time and starts the next phase. Update, called by Unity each frame, adds
 * the milliseconds since the previous frame to the running phase's list. All state lives on the
 * single Instance. StopAndGetResult ends the running phase and hands over both tables, and
 * StopAndGetResultString prints them.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using UnityEngine;

namespace BELVANEX
{
    public class UpdateStateManager : MonoBehaviour
    {
        public static UpdateStateManager Instance { get; private set; }
        private string _currentStateName = null;
        private Stopwatch _stopwatch;
        private Stopwatch _stopwatchUpdate;

        /// <summary>
        /// For each phase, every frame interval recorded while it ran; a phase that is started
        /// again keeps adding to the same list.
        /// </summary>
        private Dictionary<string, List<float>> _dict = new Dictionary<string, List<float>>();
        /// <summary>
        /// For each phase, the milliseconds of its latest run only, because a later run of the same
        /// name overwrites the value.
        /// </summary>
        private Dictionary<string, float> _dictDuration = new Dictionary<string, float>();

        public UpdateStateManager() {
        }

        public static void Create() {
            if (Instance != null)
                return;

            GameObject obj = new GameObject();
            obj.name = "UpdateStateManager";
            Instance = obj.AddComponent<UpdateStateManager>();
        }

        private void Awake()
        {
            Instance = this;

            _stopwatch = new Stopwatch();
            // Starts at once so the first Update has an interval to measure.
            _stopwatchUpdate = Stopwatch.StartNew();
        }

        public static void StartState(string stateName)
        {
            if (Instance == null)
                return;

            if (stateName == null)
                return;

            // Starting the phase that is already running does nothing, so its stopwatch keeps
            // counting instead of being split.
            if (Instance._currentStateName == stateName)
                return;

            if (Instance._currentStateName != null)
            {
                Instance._stopwatch.Stop();
                
                Instance._dictDuration[Instance._currentStateName] = Instance._stopwatch.ElapsedMilliseconds;
                Instance._stopwatch.Reset();
            }

            Instance._stopwatch.Start();
            Instance._currentStateName = stateName;

            if (!Instance._dict.ContainsKey(stateName))
                Instance._dict.Add(stateName, new List<float>());
        }

        private void Update()
        {
            _stopwatchUpdate.Stop();

            // Frames with no running phase are discarded, but the reset below still runs. For
            // example, frames 16 ms apart during "Load" each add 16.
            if (_currentStateName != null)
                _dict[_currentStateName].Add(_stopwatchUpdate.ElapsedMilliseconds);

            _stopwatchUpdate.Reset();
            _stopwatchUpdate.Start();
        }

        public static Dictionary<string, List<float>> StopAndGetResult(out Dictionary<string, float> stateDurations)
        {
            stateDurations = null;

            if (Instance == null)
                return null;

            if (Instance._currentStateName != null)
            {
                Instance._stopwatch.Stop();

                Instance._dictDuration[Instance._currentStateName] = Instance._stopwatch.ElapsedMilliseconds;
                Instance._stopwatch.Reset();
            }

            Instance._currentStateName = null;

            // The old tables are handed over as they are, and fresh ones replace them, so later
            // timing never changes the returned data.
            var result = Instance._dict;
            Instance._dict = new Dictionary<string, List<float>>();
            
            stateDurations = Instance._dictDuration;
            Instance._dictDuration = new Dictionary<string, float>();

            return result;
        }

        public static string StopAndGetResultString()
        {
            if (Instance == null)
                return string.Empty;

            Dictionary<string, float> durations;
            var dict = StopAndGetResult(out durations);

            StringBuilder sb = new StringBuilder();

            foreach (var val in dict)
            {
                // Every phase in the frame table has a duration, because its time is saved when
                // the next phase starts or when StopAndGetResult runs.
                sb.Append(" state: " + val.Key + " duration: " + durations[val.Key] + " updates count: " + val.Value.Count + " [ ");

                foreach (var val2 in val.Value)
                {
                    sb.Append(val2 + " ");
                }

                sb.Append("]");
            }

            return sb.ToString();
        }

        public static void Destroy()
        {
            if (Instance != null)
            {
                Destroy(Instance.gameObject);
                Instance = null;
            }
        }

        /// <summary>
        /// Clears Instance only when it refers to this component, so destroying a stray copy leaves
        /// the live one registered.
        /// </summary>
        private void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }
    }
}
