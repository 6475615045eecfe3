/*
 * Recolors a button's labels by state (red for Alert, grey for Disable, yellow for Normal). When
 * _hideOnDisable is set, it also hides the _content objects while disabled and shows them in the
 * other states.
 */
using UnityEngine;

namespace BELVANEX.UserInterface
{
    public class UIButtonController : MonoBehaviour
    {
        public enum ButtonState
        {
            Normal,
            Disable,
            Alert
        }

        [SerializeField] private UILabel[] _labels;
        [SerializeField] private GameObject[] _content;
        [SerializeField] private bool _hideOnDisable;

        private ButtonState _currentState;

        private void UpdateContentVisible()
        {
            if (_hideOnDisable)
                SetContentVisible(_currentState != ButtonState.Disable);
        }

        private void SetContentVisible(bool flag)
        {
            foreach (var item in _content)
            {
                item.SetActive(flag);
            }
        }

        private void SetLabelColor(Color color)
        {
            foreach (var item in _labels)
            {
                item.color = color;
            }
        }

        public void SetState(ButtonState state)
        {
            // _currentState starts as Normal, the enum default, so a first SetState(Normal)
            // returns here without coloring the labels or updating visibility.
            if (_currentState == state) return;

            switch (state)
            {
                case ButtonState.Alert:
                    SetLabelColor(Color.red);
                    break;
                case ButtonState.Disable:
                    SetLabelColor(Color.grey);
                    break;
                case ButtonState.Normal:
                    SetLabelColor(Color.yellow);
                    break;
            }

            _currentState = state;

            UpdateContentVisible();
        }
    }
}
