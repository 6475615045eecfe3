/*
 * Drives one store tile's widgets: callers toggle the icon, video, price and bonus parts and fill
 * in the text, and SetPrice re-lays out the price row so its background follows the new width.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface
{
	public class ShopItemView : CommonView
	{
		[SerializeField]
		protected BundledUITextureAutoloader itemTexture;

		[SerializeField]
		protected GameObject videoObj;

		[SerializeField]
		protected GameObject priceObj;

		[Space, SerializeField]
		protected UITable priceTable;

		[SerializeField]
		protected UIAtlasedSprite currencyIcon;

		[SerializeField]
		protected UILabel priceLabel;

		[SerializeField]
		protected UIWidget priceBg;

		[Space, SerializeField]
		protected UILabel descriptionLabel;

		[Space, SerializeField]
		protected GameObject bonusObj;

		public event Action<CommonView> OnClickEvent;

		public void SetIconTexture(string textureName)
		{
			// A null or empty name hides the icon and skips loading, so no texture lookup runs for
			// an empty name.
			bool flag = !string.IsNullOrEmpty(textureName);
			itemTexture.gameObject.SetActive(flag);
			if (flag)
			{
				itemTexture.SetTextureName(textureName);
			}
		}

		public void ShowVideo(bool visible)
		{
			videoObj.SetActive(visible);
		}

		public void ShowPrice(bool visible)
		{
			priceObj.SetActive(visible);
		}

		public void ShowBonus(bool visible)
		{
			bonusObj.SetActive(visible);
		}

		public void SetPrice(string currencyIconName, string priceValue)
		{
			currencyIcon.SetSpriteName(currencyIconName);
			priceLabel.text = priceValue;
			// The table is repositioned after the label text and sprite change, and the
			// background's anchors are updated after that, so it matches the new layout rather
			// than the old one.
			priceTable.Reposition();
			priceBg.UpdateAnchors();
		}

		public void SetDescription(string value)
		{
			descriptionLabel.text = value;
		}

		public void OnClickHandler()
		{
			// Passes this tile to OnClickEvent subscribers through the base class's
			// InvokeInputEvent.
			InvokeInputEvent(OnClickEvent, this);
		}
	}
}
