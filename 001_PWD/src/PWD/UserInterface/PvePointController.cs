/*
 * PvE map point view that adds a per-difficulty set of markers, a help-request badge and particle
 * effects to the base widgets. A static handler subscribed once to the shared PointClicked event
 * keeps the idle effect playing only on the last clicked PvE point. UpdatePointState plays the
 * spawn effect when a point turns from deactivated to visible. A click also flags any attached
 * TutorialElement as clicked.
 */
using System;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class PvePointController : PointWithLevelView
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
        ParticleSystem _fx_point_spawn;
        [SerializeField]
        ParticleSystem _fx_point_idle;
        [SerializeField]
        ParticleSystem _fx_point_finish;

        [SerializeField]
        MapPointType _mapPointType;

        [SerializeField]
        DifficultyModeView _easyView;
        [SerializeField]
        DifficultyModeView _normalView;
        [SerializeField]
        DifficultyModeView _hardView;

        [SerializeField]
        GameObject _sosStatus;

        private static PvePointController _lastClickedPointPve;

        /// <summary>
        /// The static constructor runs once per type, so FX_Click is subscribed a single time for
        /// all instances.
        /// </summary>
        static PvePointController()
        {
            PointClicked += FX_Click;
        }

        public override MapPointType MapPointType
        {
            get
            {
                return _mapPointType;
            }
        }

        /// <summary>
        /// Visibility seen at the last update made while active in the hierarchy; it is compared
        /// with the new visibility to detect the deactivated-to-visible change.
        /// </summary>
        private MapPointVisibility _lastVisibility;

	
	     public override void ClickEvent ()
	    {
	        base.ClickEvent ();
            var tut = GetComponent<TutorialElement>();
            if (tut != null)
            {
                tut.WasClicked = true;
            }
	    }

        private static void FX_Click(WorldMapPointController clickedPoint)
        {
            // A click on a non-PvE point casts to null: the previous point's idle effect stops,
            // nothing new starts, and the last clicked point becomes null.
            var casted = clickedPoint as PvePointController;
            if (_lastClickedPointPve != null && _lastClickedPointPve != casted && _lastClickedPointPve._fx_point_idle.isPlaying)
            {
                _lastClickedPointPve._fx_point_idle.Stop(true);
            }
            if (casted != null && !casted._fx_point_idle.isPlaying)
            {
                casted._fx_point_idle.Play(true);
            }
            _lastClickedPointPve = casted;
        }

        public override void UpdatePointState(MapPointInfo info, MapPointState state)
        {
            // Returning here before calling the base also skips the base's popup hiding when the
            // input is null.
            if (info == null || state == null) return;

            base.UpdatePointState(info, state);

            if (_sosStatus != null)
            {
                _sosStatus.SetActive(!string.IsNullOrEmpty(state.FriendHelpId));
            }

            // All three roots are hidden first so that only the chosen difficulty's root shows;
            // None uses the normal view.
            _normalView.Root.SetActive(false);
            _hardView.Root.SetActive(false);
            _easyView.Root.SetActive(false);
            DifficultyModeView modeView = null;
            if (state.DifficultyMode == DifficultyMode.Normal || state.DifficultyMode == DifficultyMode.None)
            {
                modeView = _normalView;
            }
            else if (state.DifficultyMode == DifficultyMode.Hard)
            {
                modeView = _hardView;
            }
            else if (state.DifficultyMode == DifficultyMode.Easy)
            {
                modeView = _easyView;
            }
            modeView.Root.SetActive(true);
            modeView.Active.SetActive(state.Visibility == MapPointVisibility.Visible);
            modeView.Deactive.SetActive(state.Visibility == MapPointVisibility.VisibleDeactive && !_isNext); ;
            modeView.Next.SetActive(_isNext);                                


            // While the object is inactive, _lastVisibility is left unchanged, so the spawn check
            // compares against the last state seen while active.
            if (gameObject.activeInHierarchy)
            {
                if (_lastVisibility == MapPointVisibility.VisibleDeactive && state.Visibility == MapPointVisibility.Visible)
                {
                    _fx_point_spawn.Play(true);
                }
                _lastVisibility = state.Visibility;
            }
        }

        void PlayDeactivateFX()
        {
            _fx_point_finish.Play(true);
        }
    }
}
