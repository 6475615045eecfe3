/*
 * Shows the end-of-session result. Show fills the win or loss root and the waves, experience and
 * prime labels, then starts a coroutine. The coroutine waits out the result animation time unless
 * skipped, sets ResAnimationDone, then waits until ReadyToMainAnimation or Closing is set. Only
 * after that does it fill and open the loot view, and only if loot was received. The state flags
 * are reset by Show and then only gain bits. Hide closes the loot view, disables the window and
 * runs the callback at most once.
 */
using System;
using System.Collections;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class VictoryWindow : BaseWindow
    {
        /// <summary>
        /// Values are bits that combine; HasState(Closing | Restart) is true only when both bits
        /// are set.
        /// </summary>
        [Flags]
        public enum States
        {
            None = 0,
            ResAnimationDone = 1,
            ReadyToMainAnimation = 2,
            Closing = 4,
            Restart = 8,
            Challenge = 16
        }

        [SerializeField]
        private GameObject _winRoot;

        [SerializeField]
        private GameObject _lossRoot;

        [SerializeField]
        private UILabel _wavesLabel;

        [SerializeField]
        private UILabel _expLabel;

        [SerializeField]
        private UILabel _primeLabel;

        [SerializeField]
        private RollLootViewBase _lootView;

        [SerializeField]
        private float _resultAnimationDuration = 1f;

        private States _state;
        private SessionEndReport _report;
        private Action _callback;
        private bool _skip;

        public SessionEndReport Report
        {
            get { return _report; }
        }

        private void Awake()
        {
            if (_lootView != null)
            {
                _lootView.CardClicked += OnLootCardClick;
            }
        }

        private void OnLootCardClick(ICardInstance card)
        {
            Ui.ShowWindow(new InfocardWindowContext(card));
        }

        public bool HasState(States state)
        {
            return (_state & state) == state;
        }

        public void SetState(States state)
        {
            _state |= state;
        }

        public void Show(SessionEndReport report, Action callback)
        {
            _report = report;
            _callback = callback;
            // Resetting the state and the skip flag here lets each showing start fresh.
            _state = States.None;
            _skip = false;

            Enable();

            _winRoot.SetActive(report.Result == SessionResult.Win);
            _lossRoot.SetActive(report.Result != SessionResult.Win);
            // Counts are truncated to ints, giving text such as "3/10".
            _wavesLabel.text = string.Format("{0}/{1}", (int)report.WavesDefended, (int)report.WavesTotal);
            _expLabel.text = ((int)report.ExpBonus).ToString();
            _primeLabel.text = ((int)report.BonusPrime).ToString();

            StartCoroutine(ShowCoroutine());
        }

        private IEnumerator ShowCoroutine()
        {
            float time = 0f;
            // Adds up frame times until the duration passes; SkipAnimation ends the wait on the
            // next frame.
            while (time < _resultAnimationDuration && !_skip)
            {
                time += Time.deltaTime;
                yield return null;
            }

            SetState(States.ResAnimationDone);

            // Either flag ends this wait. This class never sets ReadyToMainAnimation itself, so
            // that bit arrives through SetState from other code.
            while (!HasState(States.ReadyToMainAnimation) && !HasState(States.Closing))
            {
                yield return null;
            }

            if (_lootView != null && _report.ReceivedLoot.Count > 0)
            {
                // Boosted is true only when SessionRewards exists and is boosted; the remaining
                // arguments are fixed zeros and nulls.
                _lootView.UpdateCards(_report.ReceivedLoot.ToArray(), 0, 0, _report.SessionRewards != null && _report.SessionRewards.Boosted, null, null);
                _lootView.Open();
            }
        }

        public void SkipAnimation()
        {
            _skip = true;
            if (_lootView != null)
            {
                _lootView.SkipAnimation();
            }
        }

        public void OnContinue()
        {
            // The flags are set before Hide, so the callback can read them through HasState.
            SetState(States.Closing);
            Hide();
        }

        public void OnRestart()
        {
            SetState(States.Closing | States.Restart);
            Hide();
        }

        public void OnChallenge()
        {
            // Sets the flags but does not hide, so the window stays up and the callback does not
            // run here.
            SetState(States.Closing | States.Challenge);
        }

        public void Hide()
        {
            if (_lootView != null)
            {
                _lootView.Close();
            }

            Disable();

            // The callback is cleared before it runs, so a second Hide, even one started from
            // inside the callback, does not run it again.
            var callback = _callback;
            _callback = null;
            if (callback != null)
            {
                callback();
            }
        }
    }
}
