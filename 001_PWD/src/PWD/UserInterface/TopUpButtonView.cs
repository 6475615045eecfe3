/*
 * A top-up button that shows a value text and a price text, set together by SetText.
 */
using UnityEngine;

namespace PWD.UserInterface
{
    public class TopUpButtonView : CommonClickableView
    {
        [SerializeField] protected UILabel valueText;
        [SerializeField] protected UILabel priceText;

        public void SetText(string value, string price)
        {
            this.valueText.text = value;
            this.priceText.text = price;
        }
    }
}
