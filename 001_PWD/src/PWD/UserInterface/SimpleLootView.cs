/*
 * Shows a reward screen with one card, four loot-box slots, and reroll and claim buttons. Awake
 * builds the card view and the slot views. The Set methods then fill in content and button state,
 * and clicks are passed on as events. Each button stores an enabled flag and a tooltip: a disabled
 * button ignores clicks but can still show its tooltip on press. DesaturateBoostSlot acts on slot
 * 1, and DesaturatePreviewSlots acts on slots 2 and 3.
 */
using System;
using System.Collections.Generic;
using Data.LootBox;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class SimpleLootView : CommonView
    {
        /// <summary>
        /// Number of slots built. lootBoxContainers needs at least this many entries, otherwise
        /// Awake throws.
        /// </summary>
        private const int Slots = 4;

        public event Action<CommonView> OnRerollEvent;
        public event Action<CommonView> OnClaimEvent;
        public event Action<ICardInstance> OnCardInfoEvent;
        public event Action<string> OnLootBoxInfoEvent;

        [SerializeField] protected SmallCardView cardTemplate;
        [SerializeField] protected LootBoxSlotView lootBoxTemplate;
        [Space]
        [SerializeField] protected Transform cardContainer;
        [SerializeField] protected List<Transform> lootBoxContainers;
        [Space]
        [SerializeField] protected UIGrid buttonGrid;
        [SerializeField] protected UIButtonAnimator rerollButton;
        [SerializeField] protected UIButtonAnimator claimButton;
        [SerializeField] protected Transform tooltipPivot;
        [Space]
        [SerializeField] protected UILabel rerollPriceText;
        [SerializeField] protected UIAtlasedSprite rerollCurrencyImage;
        [Space]
        [SerializeField] protected GameObject boostDecoObj;

        private SmallCardView _cardView;
        private bool _rerollEnabled;
        private string _rerollTooltip;
        private bool _claimEnabled;
        private string _claimTooltip;
        private int _price;

        private readonly List<LootBoxSlotView> _lootBoxViews = new List<LootBoxSlotView>();

        private void Awake()
        {
            _cardView = Instantiate(cardTemplate, cardContainer, false);
            _cardView.OnClick += OnCardClickHandler;
            // Hides the chance display on the loot card.
            _cardView.ShowChance(false, 0.0f);

            for (int i = 0; i < Slots; i++)
            {
                LootBoxSlotView lootBoxView = Instantiate(lootBoxTemplate, lootBoxContainers[i], false);
                lootBoxView.OnClickEvent += OnLootBoxClickHandler;
                _lootBoxViews.Add(lootBoxView);
            }
        }

        public void SetRerollPrice(PlayerResourceType currency, int price)
        {
            string currencyIconName = UiUtils.GetCurrencyIconName(currency.Type, currency.EssenceType);
            rerollCurrencyImage.SetSpriteName(currencyIconName);
            rerollPriceText.text = price.ToString();
        }

        /// <summary>
        /// When the button is hidden, the method returns before storing anything, so the earlier
        /// enabled flag and tooltip stay in place.
        /// </summary>
        public void SetRerollButton(bool isVisible, bool isEnabled, string tooltip)
        {
            rerollButton.gameObject.SetActive(isVisible);

            if (!isVisible) return;

            _rerollEnabled = isEnabled;
            _rerollTooltip = tooltip;
            rerollButton.Active = isEnabled;
            UiUtils.Desaturate(rerollButton.gameObject, !isEnabled);
        }

        /// <summary>
        /// When the button is hidden, the method returns before storing anything, so the earlier
        /// enabled flag and tooltip stay in place.
        /// </summary>
        public void SetClaimButton(bool isVisible, bool isEnabled, string tooltip)
        {
            claimButton.gameObject.SetActive(isVisible);

            if (!isVisible) return;

            _claimEnabled = isEnabled;
            _claimTooltip = tooltip;
            claimButton.Active = isEnabled;
            UiUtils.Desaturate(claimButton.gameObject, !isEnabled);
        }

        /// <summary>
        /// Call this after changing button visibility so the grid arranges the buttons again.
        /// </summary>
        public void UpdateButtonsPosition()
        {
            buttonGrid.Reposition();
        }

        public void DesaturateBoostSlot(bool value)
        {
            LootBoxSlotView slot = _lootBoxViews[1];
            UiUtils.Desaturate(slot.gameObject, value);
        }

        public void DesaturatePreviewSlots()
        {
            UiUtils.Desaturate(_lootBoxViews[2].gameObject, true);
            UiUtils.Desaturate(_lootBoxViews[3].gameObject, true);
        }

        /// <summary>
        /// An index of 4 or more throws NotSupportedException, and a negative index throws from the
        /// list. A slot set to hidden keeps its earlier data. The chance is formatted by
        /// TextManager.GetChance before it is shown.
        /// </summary>
        public void SetLootBox(int index, bool visible, string id, int amount, float chance)
        {
            if (index >= Slots) throw new NotSupportedException();

            LootBoxSlotView slot = _lootBoxViews[index];
            slot.Visible = visible;

            if (!visible) return;

            slot.SetLootBox(id, amount);
            slot.SetIconTexture(id.GetTextureId());
            slot.SetChance(true, TextManager.GetChance(chance));
        }

        /// <summary>
        /// Null hides the card view. Any other card is shown in VictoryScreen mode.
        /// </summary>
        public void SetLootCard(ICardInstance lootCard)
        {
            _cardView.gameObject.SetActive(lootCard != null);

            if (lootCard == null) return;

            _cardView.SetCardType(lootCard, SmallCardView.Mode.VictoryScreen);
        }

        public void SetBoostDeco(bool visible)
        {
            boostDecoObj.SetActive(visible);
        }

        private void OnCardClickHandler(SmallCardView sender)
        {
            this.InvokeInputEvent(OnCardInfoEvent, sender.CardInstance);
        }

        private void OnLootBoxClickHandler(LootBoxSlotView sender)
        {
            this.InvokeInputEvent(OnLootBoxInfoEvent, sender.LootBoxId);
        }

        /// <summary>
        /// The button still receives clicks while disabled; the stored flag is what stops the
        /// event.
        /// </summary>
        public void OnRerollButtonClick()
        {
            if (!_rerollEnabled) return;

            this.InvokeInputEvent(OnRerollEvent, this);
        }

        /// <summary>
        /// Shows the tooltip even when the button is disabled. A null or empty tooltip shows
        /// nothing.
        /// </summary>
        public void OnRerollButtonPress()
        {
            if (String.IsNullOrEmpty(_rerollTooltip)) return;

            Ui.Get<ModalController>().Tooltip.Show(tooltipPivot, _rerollTooltip);
        }

        /// <summary>
        /// Always hides the shared modal tooltip, whichever control opened it.
        /// </summary>
        public void OnRerollButtonRelease()
        {
            Ui.Get<ModalController>().Tooltip.Hide();
        }

        public void OnClaimButtonClick()
        {
            // The stored flag blocks the event while the button is disabled.
            if (!_claimEnabled) return;

            this.InvokeInputEvent(OnClaimEvent, this);
        }

        public void OnClaimButtonPress()
        {
            // Shows the tooltip even when the button is disabled. A null or empty tooltip shows
            // nothing.
            if (String.IsNullOrEmpty(_claimTooltip)) return;

            Ui.Get<ModalController>().Tooltip.Show(tooltipPivot, _claimTooltip);
        }

        public void OnClaimButtonRelease()
        {
            Ui.Get<ModalController>().Tooltip.Hide();
        }
    }
}
