/*
 * Shows a card's sell price as one currency icon plus an amount. Every icon is hidden first, then
 * the icon matching the price's resource type, or for essence its hero essence tier, is turned on.
 */
using UnityEngine;

namespace PWD.UserInterface
{
	public class CardSellPriceItemView : MonoBehaviour
	{
		[SerializeField]
		private UIAtlasedSprite _heroEssenceGoldSprite;

		[SerializeField]
		private UIAtlasedSprite _heroEssenceSilverSprite;

		[SerializeField]
		private UIAtlasedSprite _heroEssenceBronseSprite;

		[SerializeField]
		private UIAtlasedSprite _primeSprite;

		[SerializeField]
		private UILabel _heroEssenceCount;

		private void HideIcons()
		{
			_heroEssenceGoldSprite.gameObject.SetActive(false);
			_heroEssenceSilverSprite.gameObject.SetActive(false);
			_heroEssenceBronseSprite.gameObject.SetActive(false);
			_primeSprite.gameObject.SetActive(false);
		}

		public void SetSellPrice(PlayerResource price)
		{
			HideIcons();

			if (price.Type.Type == ResourceTypes.Essence)
			{
				switch (price.Type.EssenceType)
				{
					case EssenceTypes.HeroBronze:
						_heroEssenceBronseSprite.gameObject.SetActive(true);
						break;
					case EssenceTypes.HeroSilver:
						_heroEssenceSilverSprite.gameObject.SetActive(true);
						break;
					case EssenceTypes.HeroGold:
						_heroEssenceGoldSprite.gameObject.SetActive(true);
						break;
					// An unknown essence type shows no icon but still falls through to set the
					// amount.
					default:
						Log.Warning(LogChannels.UserInterface, $"CardSellPriceItemView don't support essence type {price.Type.EssenceType.ToString()}'");
						break;
				}
			}
			else if (price.Type.Type == ResourceTypes.Prime)
			{
				_primeSprite.gameObject.SetActive(true);
			}
			else
			{
				// Any other resource type leaves the count label untouched, so it keeps its
				// previous text.
				Log.Warning(LogChannels.UserInterface, $"CardSellPriceItemView don't support resource type {price.Type.Type.ToString()}'");
				return;
			}

			// The cast drops any fractional part of the amount.
			var count = (int)price.Amount;
			_heroEssenceCount.text = count.ToString();
		}
	}
}
