/*
 * Shows one loot box slot with its title, icon, optional multiplier and optional chance, and
 * raises OnClickEvent with itself when clicked.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface
{
    public class LootBoxSlotView : CommonView
    {
        [SerializeField]
        private UILabel slotLabel;
        [SerializeField]
        private UIAtlasedSprite slotIcon;
        [SerializeField]
        private BundledUITextureAutoloader slotTexture;
        [SerializeField]
        private UILabel multiplierLabel;
        [SerializeField]
        private GameObject chanceObj;
        [SerializeField]
        private UILabel chanceLabel;

        /// <summary>
        /// Set even when the id is empty, so callers can always read back what was assigned.
        /// </summary>
        public string LootBoxId { get; private set; }
        public event Action<LootBoxSlotView> OnClickEvent;

        public void SetIconTexture(string textureName)
        {
            slotTexture.SetTextureName(textureName);
        }

        public void SetLootBox(string lootBoxId, int multiplier = 1)
        {
            LootBoxId = lootBoxId;

            // An empty id leaves every label and icon as it was.
            if (string.IsNullOrEmpty(lootBoxId))
            {
                return;
            }

            if (slotLabel != null)
            {
                // The title locale key is looked up for the id and then localized.
                string titleId = Data.LootBox.LootBoxExt.GetTitleLocale(lootBoxId);
                slotLabel.text = TextManager.GetText(titleId);
            }

            if (slotIcon != null)
            {
                // The sprite name is the loot box id itself; ForceRedraw makes the change show.
                slotIcon.SetSpriteName(lootBoxId);
                slotIcon.ForceRedraw();
            }

            if (multiplierLabel != null)
            {
                // The multiplier shows only above 1: a multiplier of 3 shows x3, while 1 hides the
                // label.
                if (multiplier > 1)
                {
                    multiplierLabel.gameObject.SetActive(true);
                    multiplierLabel.text = string.Format("x{0}", multiplier);
                }
                else
                {
                    multiplierLabel.gameObject.SetActive(false);
                }
            }
        }

        public void SetChance(bool visible, string value)
        {
            // The text is written only when the chance is visible; hiding it keeps the old text.
            chanceObj.SetActive(visible);
            if (visible)
            {
                chanceLabel.text = value;
            }
        }

        protected void OnClick()
        {
            // The base InvokeInputEvent raises OnClickEvent with this slot.
            InvokeInputEvent(OnClickEvent, this);
        }
    }
}
