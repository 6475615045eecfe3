/*
 * Shows a currency amount on a label: Init with a positive amount records and shows it, while a
 * zero or negative amount, or the parameterless Init, hides the label.
 */
using UnityEngine;

namespace PWD.UserInterface
{
    public class CurrencyItemView : MonoBehaviour
    {
        [SerializeField]
        private UILabel _amount;
        [SerializeField]
        private UIAtlasedSprite _icon;

        public int Amount { get; private set; }

        public void Init(int amount)
        {
            Amount = amount;
            _amount.text = amount.ToString();
            _amount.gameObject.SetActive(amount > 0);
        }

        public void Init()
        {
            Amount = 0;
            _amount.gameObject.SetActive(false);
        }
    }
}
