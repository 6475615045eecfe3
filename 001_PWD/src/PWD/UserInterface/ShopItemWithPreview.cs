/*
 * Extends a shop item with a row of card previews. SetItemInfo fills the base item, then shows one
 * preview card per supplied card and hides the rest. A buy click runs the base handling first,
 * then raises OnItemWithPreviewClick with the item's setting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PWD.UserInterface
{
    public class ShopItemWithPreview : ShopItem
    {
        [SerializeField]
        private List<SmallCardView> _previewCards;

        public event Action<ShopItemSetting> OnItemWithPreviewClick;

        public void SetItemInfo(ShopItemSetting setting, ICardInstance[] preview)
        {
            SetItemInfo(setting);

            for (int i = 0; i < _previewCards.Count; i++)
            {
                // Slots beyond the supplied cards are hidden, and a null array hides every slot.
                // For example, 2 cards in 4 slots shows slots 0 and 1.
                bool show = preview != null && i < preview.Length;
                _previewCards[i].gameObject.SetActive(show);
                if (show)
                {
                    _previewCards[i].SetCardType(preview[i], SmallCardView.Mode.None);
                }
            }
        }

        protected override void OnBuyClickHandler()
        {
            // Base handling runs before the preview event, so subscribers see whatever state the
            // base click leaves.
            base.OnBuyClickHandler();
            if (OnItemWithPreviewClick != null)
            {
                OnItemWithPreviewClick(Setting);
            }
        }
    }
}
