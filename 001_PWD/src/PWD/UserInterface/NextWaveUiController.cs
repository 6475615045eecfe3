/*
 * Rate-limits the next-wave button. A click is ignored unless at least _minCallInterval seconds
 * have passed since _lastChange. The last enabled instance is exposed as a static Instance.
 */
using UnityEngine;

namespace PWD.UserInterface
{
    public class NextWaveUiController : MonoBehaviour
    {
        [SerializeField]
        private GameObject _button;

        [SerializeField]
        private float _minCallInterval = 0.5f;

        private float _lastChange;

        public static NextWaveUiController Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            // Clears Instance only if it still points here, so a newer instance that has already
            // replaced it is not wiped.
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void Restart()
        {
            // Starting one interval in the past makes the very first click pass the check at once,
            // since Time.time − (−0.5) is at least 0.5.
            _lastChange = -_minCallInterval;
            _button.SetActive(true);
        }

        public void ResetLastChange()
        {
            _lastChange = Time.time;
        }

        public void OnNextWaveClick()
        {
            // Example with the default 0.5 s: after ResetLastChange at 10.0, a click at 10.3 is
            // ignored and one at 10.5 starts the waves. A successful click does not update
            // _lastChange.
            if (Time.time - _lastChange < _minCallInterval)
            {
                return;
            }

            SpawnManager.Instance.StartSpawningNextWaves();
        }
    }
}
