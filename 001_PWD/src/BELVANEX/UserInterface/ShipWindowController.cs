/*
 * Drives a window with three panels for ship talents, crew and crew boosters, picked by the tab
 * state held in the window's Context. Show initialises the crew panel once, copies the requested
 * state, enables the window and shows only the matching panel. ShowTalents, ShowCrew and
 * ShowCrewBoosters switch tabs while the window is open. After each switch the tab buttons are
 * refreshed from the serialized tab preference list. Hide closes or hides every panel, then
 * disables the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PWD;
using PWD.UserInterface;

namespace BELVANEX.UserInterface
{
    public class ShipWindowController : Window<ShipWindowContext>
    {
        #region Fields

        [SerializeField] 
        private ShipTalentsPanel _shipTalentsPanel;

        [SerializeField] 
        private ShipCrewPanel _shipCrewPanel;

        [SerializeField] 
        private ShipCrewBoostersPanel _shipCrewBoostersPanel;

        [SerializeField]
        private List<CollectionWindow.TabCategorySelection> _tabPreferences;

        /// <summary>
        /// Set by Init, so the crew panel is initialised only on the first Show.
        /// </summary>
        private bool _isReady;

        #endregion Fields

        #region Methods

        public override void Show(ShipWindowContext context)
        {
            if (!_isReady)
            {
                Init();
            }

            // Only the state is copied from the argument onto the existing Context; nothing else
            // on the argument is read.
            Context.State = context.State;

            Enable();

            switch (Context.State)
            {
                case CollectionWindow.TabKind.ShipTalents:
                    _shipTalentsPanel.Show();
                    _shipCrewPanel.Hide();
                    _shipCrewBoostersPanel.Hide();
                    break;
                case CollectionWindow.TabKind.ShipCrew:
                    _shipTalentsPanel.Hide();
                    _shipCrewPanel.Show();
                    _shipCrewBoostersPanel.Hide();
                    break;
                case CollectionWindow.TabKind.ShipCrewBoosters:
                    _shipTalentsPanel.Hide();
                    _shipCrewPanel.Hide();
                    _shipCrewBoostersPanel.Show();
                    break;
                default:
                    // Any tab kind other than the three ship tabs throws, after the window has
                    // already been enabled.
                    throw new ArgumentOutOfRangeException();
            }

            UpdateTabButtons();
            UpdateCountInfos();
        }

        public override void Hide(bool overlap)
        {
            _shipTalentsPanel.Hide();
            _shipCrewPanel.Hide();
            // The boosters panel is closed here, not hidden as in the tab switches.
            _shipCrewBoostersPanel.Close();

            Disable();
        }

        public void Invalidate()
        {
            if (Context == null)
            {
                return;
            }

            switch (Context.State)
            {
                case CollectionWindow.TabKind.ShipTalents:
                    // Only the talents panel is refreshed; the crew and boosters tabs do nothing
                    // here, but counters are still updated below.
                    _shipTalentsPanel.Invalidate();
                    break;
                case CollectionWindow.TabKind.ShipCrew:
                case CollectionWindow.TabKind.ShipCrewBoosters:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            UpdateCountInfos();
        }

        public void ShowTalents()
        {
            // Unlike Show, the tab switches call neither Enable nor UpdateCountInfos.
            Context.State = CollectionWindow.TabKind.ShipTalents;

            _shipTalentsPanel.Show();
            _shipCrewPanel.Hide();
            _shipCrewBoostersPanel.Hide();

            UpdateTabButtons();
        }

        public void ShowCrew()
        {
            Context.State = CollectionWindow.TabKind.ShipCrew;

            _shipTalentsPanel.Hide();
            _shipCrewPanel.Show();
            _shipCrewBoostersPanel.Hide();

            UpdateTabButtons();
        }

        public void ShowCrewBoosters()
        {
            Context.State = CollectionWindow.TabKind.ShipCrewBoosters;

            _shipTalentsPanel.Hide();
            _shipCrewPanel.Hide();
            _shipCrewBoostersPanel.Show();

            UpdateTabButtons();
        }

        public void Exit()
        {
            Ui.CloseWindow();
        }

        private void UpdateTabButtons()
        {
            foreach (var setting in _tabPreferences)
            {
                // Example: with State ShipCrew, the ShipCrew entry turns on its Active objects and
                // turns off its Deactevated ones, while every other entry does the reverse.
                var isSelected = Context.State == setting.Kind;

                foreach (var tabObject in setting.Active)
                {
                    tabObject.SetActive(isSelected);
                }

                foreach (var deactivation in setting.Deactevated)
                {
                    deactivation.SetActive(!isSelected);
                }
            }
        }

        private void Init()
        {
            // Reads Core.PlayerProfile, so the profile must be available by the first Show.
            _shipCrewPanel.Init(Core.PlayerProfile.ShipManager);

            _isReady = true;
        }

        private void UpdateCountInfos()
        {
            // Every counter is hidden whatever the tab; no count is computed.
            foreach (var tabPreference in _tabPreferences)
            {
                tabPreference.Counter.SetActive(false);
            }
        }

        #endregion Methods
    }
}
