/*
 * Currency counter showing a value and an icon, with a top-up button that SetTopUpButton shows or
 * hides. Each public handler raises its matching event through InvokeInputEvent, with this view as
 * the sender. The counter has tooltip show, tooltip hide and force-touch events, and the top-up
 * button has its own tooltip show, tooltip hide and click events.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface
{
    public class CurrencyCounterView : CommonView
    {
        [SerializeField] protected GameObject topUpButton;

        [SerializeField] protected UILabel valueText;
        [SerializeField] protected UIAtlasedSprite valueIcon;

        public event Action<CommonView> OnShowTooltipEvent;
        public event Action<CommonView> OnHideTooltipEvent;
        public event Action<CommonView> OnForceTouchEvent;
        /// <summary>
        /// The top-up events are raised only by the top-up handlers below, apart from the counter's
        /// own tooltip events.
        /// </summary>
        public event Action<CommonView> OnTopUpShowTooltipEvent;
        public event Action<CommonView> OnTopUpHideTooltipEvent;
        public event Action<CommonView> OnTopUpClickEvent;

        public void SetValueText(string value)
        {
            valueText.text = value;
        }

        public void SetValueIcon(string spriteName)
        {
            valueIcon.SetSpriteName(spriteName);
        }

        public void SetTopUpButton(bool active)
        {
            topUpButton.SetActive(active);
        }

        public void OnShowTooltip()
        {
            InvokeInputEvent(OnShowTooltipEvent, this);
        }

        public void OnHideTooltip()
        {
            InvokeInputEvent(OnHideTooltipEvent, this);
        }

        public void OnForceTouch()
        {
            InvokeInputEvent(OnForceTouchEvent, this);
        }

        public void OnTopUpShowTooltip()
        {
            InvokeInputEvent(OnTopUpShowTooltipEvent, this);
        }

        public void OnTopUpHideTooltip()
        {
            InvokeInputEvent(OnTopUpHideTooltipEvent, this);
        }

        public void OnTopUpClick()
        {
            InvokeInputEvent(OnTopUpClickEvent, this);
        }
    }
}
