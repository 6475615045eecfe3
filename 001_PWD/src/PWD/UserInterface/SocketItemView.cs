/*
 * Shows one rune socket: which RuneSlots value it accepts, whether it is locked, and a rune icon
 * when it is filled. SetRune builds a card instance from an active rune's type id and rarity, so
 * the icon and later selection work with card data. HasRune only reports whether that instance
 * exists. Clicking a filled socket passes the socket to the infocard runes panel.
 */
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class SocketItemView : MonoBehaviour
    {
        [SerializeField]
        private RuneSlots _slot;

        [SerializeField]
        private UIAtlasedSprite _runeIcon;

        [SerializeField]
        private GameObject _lockedGo;

        private bool _available;

        public RuneSlots Slot
        {
            get { return _slot; }
        }

        public ICardInstance CardInstance { get; private set; }

        public bool HasRune
        {
            get { return CardInstance != null; }
        }

        public bool Available
        {
            get { return _available; }
            set
            {
                _available = value;
                // The locked overlay is shown exactly when the socket is not available.
                _lockedGo.SetActive(!value);
            }
        }

        public bool CandidateForRune(RuneSlots slot)
        {
            return slot == _slot;
        }

        public void SetRune(ActiveRune rune)
        {
            // The icon and HasRune both come from this instance, which Clear sets back to null.
            CardInstance = CardInstanceHelper.InstantiateCard(rune.CardTypeId, new CardUpgrades(rune.Rarity), CurrencyAction.Temporary);
            _runeIcon.gameObject.SetActive(true);
            _runeIcon.SetSpriteName(CardInstance.CardType.SmallImage);
        }

        public void Clear()
        {
            CardInstance = null;
            _runeIcon.gameObject.SetActive(false);
        }

        private void OnClick()
        {
            // Empty sockets ignore clicks.
            if (HasRune)
            {
                Ui.Get<WindowController>().NewInfocard.RunesPanel.OnRuneSelected(this);
            }
        }
    }
}
