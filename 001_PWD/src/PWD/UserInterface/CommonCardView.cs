/*
 * Card view that tells a tap from a long press. A press starts a timer in unscaled time, holding
 * past one second raises OnPressEvent once, and release clears the timer. OnEnable resets this
 * state so a card disabled mid-press starts fresh.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface
{
    public class CommonCardView : CommonView
    {
        [SerializeField] protected SmallCardView smallCardView;

        private float _pressingTime;
        private bool _pressing;

        public SmallCardView SmallCardView { get { return smallCardView; } }

        public event Action<CommonCardView> OnClickEvent;
        public event Action<CommonCardView> OnPressEvent;

        private void OnEnable()
        {
            _pressingTime = 0;
            _pressing = false;
        }

        private void Update()
        {
            if (!_pressing)
            {
                return;
            }
            _pressingTime += Time.unscaledDeltaTime;
            // The second test fires the event only on the frame that crosses one second: with 0.98
            // accumulated and a 0.03 step, 1.01 > 1 and 0.98 <= 1.
            if (_pressingTime > 1f && _pressingTime - Time.unscaledDeltaTime <= 1f)
            {
                InvokeInputEvent(OnPressEvent, this);
            }
        }

        public void OnClickHandler()
        {
            // A click that arrives while the press flag is still set is dropped.
            if (_pressing)
            {
                return;
            }
            InvokeInputEvent(OnClickEvent, this);
        }

        public void OnPressHandler()
        {
            _pressing = true;
        }

        public void OnReleaseHandler()
        {
            _pressing = false;
            _pressingTime = 0;
        }
    }
}
