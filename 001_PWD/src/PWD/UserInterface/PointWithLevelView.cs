/*
 * Shared map point view that turns a point's state into widgets: the difficulty number, the
 * active, deactive and next markers, the new and reset badges and a countdown timer.
 * UpdatePointState first hides any popups open for the parent point, then records the session and
 * difficulty modes. Update uses those modes to fetch the next spawn cooldown text each frame while
 * the point is in its next state. Every widget reference is optional and is skipped when
 * unassigned.
 */
using System;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class PointWithLevelView : WorldMapPointController
    {
        [System.Serializable]
        private class DifficultyModeView
        {
            [SerializeField]
            public GameObject Root;
            [SerializeField]
            public GameObject Active;
            [SerializeField]
            public GameObject Deactive;
            [SerializeField]
            public GameObject Next;
        }

        [SerializeField]
        UILabel _difficulty;
        [SerializeField]
        GameObject _difficultyGo;

        [SerializeField]
        GameObject _active;
        [SerializeField]
        GameObject _deactive;
        [SerializeField]
        GameObject _next;

        [SerializeField]
        GameObject _resetStatus;
        [SerializeField]
        GameObject _newStatus;

        [SerializeField]
        GameObject _timerGo;
        [SerializeField]
        UILabel _timer;

        public UILabel Timer
        {
            get { return _timer; }
        }

        /// <summary>
        /// True when the point is shown deactivated and its status is Next; it drives the next
        /// marker, the timer and the per-frame cooldown refresh, and subclasses read it.
        /// </summary>
        protected bool _isNext;

        private DifficultyMode _curretDifficultyMode;
        private SessionMode _curretSessionMode;

        public override void UpdatePointState(MapPointInfo info, MapPointState state)
        {
            // Popups are hidden before the null check, so they close even when the call carries no
            // info or state.
            Ui.Get<MapUiController>().PopUpMenu.HideForPoint(Parent);
            Ui.Get<MapUiController>().ChangeBattlePopUp.HideForPoint(Parent);

            if (info == null || state == null) return;

            _curretDifficultyMode = state.DifficultyMode;
            _curretSessionMode    = state.SessionMode;

            if (_difficulty != null)
            {
                var diff = state.BattleDifficulty;
                // A difficulty of zero or less clears the label instead of showing 0.
                if (diff > 0)
                    _difficulty.text = diff.ToString();
                else
                    _difficulty.text = string.Empty;

            }

            _isNext = state.Visibility == MapPointVisibility.VisibleDeactive && state.Status == MapPointStatus.Next;

            if (_active != null)
            {
                _active.SetActive(state.Visibility == MapPointVisibility.Visible);
            }

            if (_difficultyGo != null)
            {
                _difficultyGo.SetActive(state.Visibility == MapPointVisibility.Visible);
            }

            if (_deactive != null)
            {
                // Deactive and next markers are exclusive: a deactivated point in Next status
                // shows only the next marker.
                _deactive.SetActive(state.Visibility == MapPointVisibility.VisibleDeactive && !_isNext);
            }
            if (_next != null)
            {
                _next.SetActive(_isNext);
            }

            if (_timerGo != null)
            {
                _timerGo.SetActive(_isNext);
            }

            if (_newStatus != null)
            {
                _newStatus.SetActive(state.Status == MapPointStatus.New);
            }

            if (_resetStatus != null)
            {
                // The reset badge appears only for CanReset status and a player profile level of
                // at least 5.
                _resetStatus.SetActive(  Core.PlayerProfile.Level >= 5 && state.Status == MapPointStatus.CanReset );
            }
        }

        public virtual MapPointType MapPointType
        {
            get
            {
                return MapPointType.Story;
            }
        }

        protected virtual void Update()
        {
            if (_isNext)
            {
                var str = Core.GetNextPveSpawnCooldown(_curretSessionMode, _curretDifficultyMode);
                if (_timer != null)
                {
                    _timer.text = str;
                }
            }
        }
    }
}
