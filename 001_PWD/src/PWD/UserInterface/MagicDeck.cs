/*
 * Magic card bar in a session. Enable fills card slots from the session's magic deck in slot
 * order, a click selects a usable card for casting, and the next mouse release outside the UI
 * casts it on the tile under the cursor. _casting holds the single selected card; UsingMagic
 * reports it, and CancelCasting or Reset clear it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class MagicDeck : UIControllerSubordinate<SessionUiController>
    {
        [SerializeField]
        private MagicDeckCard[] _cards;

        private MagicDeckCard _casting;

        public bool UsingMagic
        {
            get { return _casting != null; }
        }

        private IEnumerable<MagicDeckCard> ActiveCards
        {
            // Only shown slots that hold a card; the lookups below search these in slot order.
            get { return _cards.Where(c => c.gameObject.activeSelf && c.CardInstance != null); }
        }

        public override void Enable()
        {
            base.Enable();

            var magic = Core.SessionManager.CardCollection.MagicDeck.Where(c => c != null).OrderBy(c => c.DeckSlot).ToArray();
            for (int i = 0; i < _cards.Length; i++)
            {
                // Slots beyond the deck are hidden; e.g. 3 magic cards and 5 slots show slots 0 to
                // 2. Deck cards beyond the slot count are not shown.
                _cards[i].gameObject.SetActive(i < magic.Length);
                if (i < magic.Length)
                {
                    _cards[i].SetCard(magic[i]);
                    _cards[i].OnClick = OnCardClick;
                }
            }
        }

        public override void Reset()
        {
            CancelCasting();
        }

        public MagicDeckCard GetFirstCanUseMagicCard()
        {
            return ActiveCards.FirstOrDefault(c => c.CanUse);
        }

        public MagicDeckCard GetMagicDeckCard(string cardTypeId)
        {
            return ActiveCards.FirstOrDefault(c => c.CardInstance.CardType.Id == cardTypeId);
        }

        public void CancelCasting()
        {
            if (_casting != null)
            {
                _casting.SetSelected(false);
                _casting = null;
            }
        }

        private void OnCardClick(MagicDeckCard card)
        {
            // Clicking the selected card again only deselects it; clicking another card selects it
            // if that card and the session allow magic.
            bool same = _casting == card;
            CancelCasting();
            if (!same && card.CanUse && Core.SessionManager.CanUseMagic())
            {
                _casting = card;
                card.SetSelected(true);
            }
        }

        private void Update()
        {
            // A release over the UI returns early and keeps the selection.
            if (_casting == null || !Input.GetMouseButtonUp(0) || UICamera.Raycast(Input.mousePosition))
            {
                return;
            }

            var card = _casting;
            // The selection is dropped before the raycast, so a release that hits no tile also
            // cancels the cast.
            CancelCasting();

            Ray ray = Core.SessionManager.SessionCamera.ScreenPointToRay(Input.mousePosition);
            foreach (var hit in Physics.RaycastAll(ray))
            {
                var tileView = hit.collider.GetComponent<TileView>();
                if (tileView != null)
                {
                    Core.SessionManager.UseMagic(card.CardInstance, tileView.Node);
                    return;
                }
            }
        }
    }
}
