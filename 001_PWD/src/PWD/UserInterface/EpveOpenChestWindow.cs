/*
 * Shows a chest-opening panel. When OnOpen runs, it hides the panel, invokes the callback given to
 * Show once and then clears it.
 */
using System;

namespace PWD.UserInterface
{
    public class EpveOpenChestWindow : UIControllerSubordinate<SessionUiController>
    {
        private Action _callback;

        public void Show(Action callback)
        {
            Enable();
            _callback = callback;
        }

        public void OnOpen()
        {
            Disable();
            if (_callback != null)
                _callback();
            _callback = null;
        }
    }
}
