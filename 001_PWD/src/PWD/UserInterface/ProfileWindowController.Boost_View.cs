/*
 * Shows the boost status text and a fixed set of top-up buttons, and tells listeners which button
 * was pressed. Awake gives each button its position in the list as DataIndex. Clicks are then
 * forwarded through OnTopUpEvent with the button as sender, so a handler can match the index to
 * its own item list.
 */
using System;
using System.Collections.Generic;

namespace PWD.UserInterface
{
    public class BoostFrameView : CommonView
    {
        public event Action<CommonView> OnTopUpEvent;

        [UnityEngine.SerializeField] protected UILabel statusLabel;
        [UnityEngine.SerializeField] protected UIGrid topUpButtonsGrid;
        [UnityEngine.SerializeField] protected List<TopUpButtonView> topUpButtonViews;
        [UnityEngine.SerializeField] protected UnityEngine.GameObject lockedMessageObj;

        private void Awake()
        {
            for (var i = 0; i < this.topUpButtonViews.Count; i++)
            {
                var view = this.topUpButtonViews[i];
                // The list position becomes the button's DataIndex. Button 0 maps to item 0 in the
                // controller's list.
                view.DataIndex = i;
                view.OnClickEvent += OnTopUpButtonClickHandler;
            }
        }

        public void SetStatus(string value)
        {
            this.statusLabel.text = value;
        }

        public int GetTotalButtonsCount()
        {
            return this.topUpButtonViews.Count;
        }

        public void SetVisibleButtonsCount(int value)
        {
            // The locked message shows only when no buttons are visible.
            this.lockedMessageObj.SetActive(value == 0);
            for (var i = 0; i < this.topUpButtonViews.Count; i++)
            {
                // Shows the first value buttons and hides the rest. With value 2 and 4 buttons,
                // buttons 0 and 1 show.
                this.topUpButtonViews[i].Visible = i < value;
            }

            this.topUpButtonsGrid.Reposition();
        }

        public void SetButton(int index, string value, string price)
        {
            // Indexes beyond the button list are ignored.
            if (index >= this.topUpButtonViews.Count) return;
            var view = this.topUpButtonViews[index];
            view.SetText(value, price);
        }

        private void OnTopUpButtonClickHandler(CommonClickableView sender)
        {
            this.InvokeInputEvent(this.OnTopUpEvent, sender);
        }
    }
}
