/*
 * Shows a tutorial status icon for one screen. Show stores the screen and requests a refresh.
 * Update redraws when that request or the profile's Changed flag for the screen is set, using the
 * first tutorial helper for that screen. ShowTutorialWindow opens a tutorial window for the same
 * screen.
 */
using UnityEngine;
using PWD;
using PWD.UserInterface;

namespace BELVANEX.UserInterface {
    public class TutorialButton : UIControllerSubordinate<CommonUiController> {
        [SerializeField]
        private GameObject _grayIcon;
        [SerializeField]
        private GameObject _redIcon;
        [SerializeField]
        private GameObject _blueIcon;
        
        private TutorialScreens _currentScreen;
        private bool _needUpdate;

        public void Show(TutorialScreens screen) {
            _currentScreen = screen;
            _needUpdate = true;
            Enable();
        }

        /// <summary>
        /// All three icons are hidden first, so each listed state shows exactly one icon, and a
        /// state not listed here shows none.
        /// </summary>
        private void UpdateState(TutorialHelper helper) {
            _grayIcon.SetActive(false);
            _redIcon.SetActive(false);
            _blueIcon.SetActive(false);

            switch (helper.State) {
                case TutorialHelperStates.None:
                    _grayIcon.SetActive(true);
                    break;
                case TutorialHelperStates.Completed:
                    _grayIcon.SetActive(true);
                    break;
                case TutorialHelperStates.Activated:
                    _blueIcon.SetActive(true);
                    break;
                case TutorialHelperStates.New:
                    _redIcon.SetActive(true);
                    break;
            }
        }

        private void Update() {
            if (NeedUpdateButton()) {
                _needUpdate = false;
                // Cleared before the helper is read, so the profile's flag works as a one-shot
                // signal that this button consumes.
                Core.PlayerProfile.Tutorial.Changed[(int)_currentScreen] = false;
                var helper = Core.PlayerProfile.Tutorial.GetFirstTutorialHelperForScreen(_currentScreen);
                UpdateState(helper);
            }
        }

        private bool NeedUpdateButton() {
            // While the tutorial data is null nothing is read, and a pending _needUpdate stays set
            // until the data appears.
            return Core.PlayerProfile.Tutorial != null &&
                (_needUpdate || Core.PlayerProfile.Tutorial.Changed[(int)_currentScreen]);
        }

        public void ShowTutorialWindow() {
            Ui.Get<WindowController>().ShowWindow(new TutorialWindowContext(_currentScreen));
        }

    }
}
