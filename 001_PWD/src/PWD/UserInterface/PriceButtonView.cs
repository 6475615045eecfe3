/*
 * Price button showing a value label and a currency icon; OnClickHandler raises OnClickEvent with
 * this view as the sender.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface
{
    public class PriceButtonView : CommonView
    {
        [SerializeField] protected UILabel valueText;
        [SerializeField] protected UIAtlasedSprite valueIcon;

        public event Action<CommonView> OnClickEvent;

        public void SetValueText(string value)
        {
            valueText.text = value;
        }

        public void SetValueIcon(string spriteName)
        {
            valueIcon.SetSpriteName(spriteName);
        }

        public void OnClickHandler()
        {
            InvokeInputEvent(OnClickEvent, this);
        }
    }
}
