/*
 * Drives the shared CommonUiController touch mark from a pressed touch where force touch is
 * supported. OnPress stores the current touch, and Update then moves the mark each frame and shows
 * it only above a force threshold. Release, drag start, a force press and disabling each hide the
 * mark; the first three also drop the stored touch.
 */
using System;

using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class ForceTouchVisualizer : MonoBehaviour
    {
        private bool _pressed;
        private UICamera.MouseOrTouch _touch;

        /// <summary>
        /// Optional gate checked on press; null lets every press through.
        /// </summary>
        public Func<bool> VisualizeCondition;

        /// <summary>
        /// VisualizeCondition is checked only on press, so the release is still handled if it turns
        /// false while the object is pressed.
        /// </summary>
        public void OnPress(bool pressed)
        {
            if (!UICamera.ForceTouchSupported())
                return;

            if (pressed && VisualizeCondition != null && !VisualizeCondition.Invoke())
                return;


            _pressed = pressed;
            if (pressed)
            {
                _touch = UICamera.currentTouch;
                // Called at once so the mark follows the touch in the press frame itself.
                Update();
            }
            else
            {
                Ui.Get<CommonUiController>().TouchMark.Disable();
                _touch = null;
            }
        }

        public void OnDragStart()
        {
            if (!UICamera.ForceTouchSupported())
                return;

            _pressed = false;
            Ui.Get<CommonUiController>().TouchMark.Disable();
            _touch = null;
        }

        public void OnForcePress()
        {
            if (!_pressed)
                return;

            _pressed = false;
            Ui.Get<CommonUiController>().TouchMark.Disable();
            _touch = null;
        }

        private void Update()
        {
            if (_pressed && _touch != null)
            {
                var mark = Ui.Get<CommonUiController>().TouchMark;
                // Below 0.2 the mark is hidden but still repositioned, so it appears in the right
                // place once force rises.
                if (_touch.force > 0.2f)
                {
                    mark.Enable();
                }
                else
                {
                    mark.Disable();
                }
                mark.SetForce(_touch.pos, _touch.force);
            }
        }

        private void OnDisable()
        {
            // Unity's bool check on both objects skips the hide when the controller or its mark no
            // longer exists.
            if (Ui.Get<CommonUiController>() && Ui.Get<CommonUiController>().TouchMark)
            {
                Ui.Get<CommonUiController>().TouchMark.Disable();
            }
        }
    }
}
