/*
 * Fills a purchase dialog with an amount and one visible currency icon, or hides it.
 */
using UnityEngine;

namespace PWD.UserInterface {
	public class BuyForResourceModal : MonoBehaviour {
		[SerializeField] UILabel _text;
		[SerializeField] UILabel _toCount;
		[SerializeField] GameObject[] _toCurrencies;
		
		public void FillContent(ResourceTypes toType, int to, string text)
		{
			ShowCurrency(toType, _toCurrencies);
			_text.text = text;
			_toCount.text = to.ToString(); 
		}
		
		public void Hide()
		{
			gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Array order must match the enum's integer values: type 2 shows only gos[2], and an
		/// out-of-range value hides every icon.
		/// </summary>
		void ShowCurrency(ResourceTypes type, GameObject[] gos)
		{
			for (int i=0;i<gos.Length;i++)
				gos[i].SetActive(i == (int)type);
		}
	}
}
