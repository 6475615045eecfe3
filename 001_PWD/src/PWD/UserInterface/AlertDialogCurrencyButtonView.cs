/*
 * Button view that adds a price: the count as text and one visible icon for the chosen currency.
 */
using UnityEngine;

namespace PWD.UserInterface
{
	public class AlertDialogCurrencyButtonView : AlertDialogButtonView
	{
		[SerializeField] private UILabel _currencyCount;
		[SerializeField] private GameObject[] _currencies;

		public void Init(string btnName, ResourceTypes currency, int count)
		{
			Init(btnName);
			_currencyCount.text = count.ToString();
			FillCurrency(currency);
		}

		private void FillCurrency(ResourceTypes currency)
		{
			for (int i = 0; i < _currencies.Length; i++)
			{
				// Shows only the icon whose array index equals the enum's integer value; for
				// example, value 2 shows _currencies[2] and hides the rest.
				_currencies[i].SetActive(i == (int) currency);
			}
		}
	}
}
