/*
 * Shows the player's tower deck as cards in a grid that scales in and out. Start builds a scale
 * tween from full size to zero. Open plays it in reverse and fills the grid, Hide plays it forward
 * and empties the grid, and each finish refits the background. Touching a card hides the
 * previously touched card's light and forwards the card to OnTowerTouch.
 */
using UnityEngine;
using PWD.Utils;
using System;

namespace PWD.UserInterface
{
    public class TowersPanel : MonoBehaviour
    {
        public Action<CardItemView> OnTowerTouch;

        public bool IsOpened { get; private set; }

        [SerializeField]
        private CardItemView _defaultItemView;

        [SerializeField]
        private EnvelopContent _background;

        private UIGrid _grid;
        public void Awake()
        {
            _grid = GetComponentInChildren<UIGrid>();
        }

        private TweenScale _scaleTween;
        /// <summary>
        /// Open uses this tween without a null check, so it must run after Start. UITweener.Begin
        /// starts playing at once, so the panel shrinks to zero right after Start.
        /// </summary>
        public void Start()
        {
            _scaleTween = UITweener.Begin<TweenScale>(gameObject, 0.1f);
            _scaleTween.from = Vector3.one;
            _scaleTween.to = Vector3.zero;
            _scaleTween.AddOnFinished(() =>
            {
                _background.Execute();
            });
        }

        private CardItemView _selectedView;
        private void TouchTower(CardItemView obj)
        {
            // Only the previously touched card's light is hidden here; the new card is stored and
            // passed on.
            if(_selectedView != null)
            {
                _selectedView.HideLight();
            }

            _selectedView = obj;

            if (OnTowerTouch != null)
                OnTowerTouch(obj);
        }

        public void Open()
        {
            IsOpened = true;
            _scaleTween.PlayReverse();
            SetTowersFromDeck();
        }

        public void Hide()
        {
            IsOpened = false;

            if(_scaleTween != null)
                _scaleTween.PlayForward();
            RemoveItems();
        }

        public void RemoveItems()
        {
            // Clears the grid's children and repositions the now empty grid.
            _grid.transform.RemoveAllChildren();
            _grid.Reposition();
        }

        public void SetTowersFromDeck()
        {
            var cards = Core.PlayerProfile.Collection.TowerDeck;
            foreach(var card in cards)
            {
                var cardItem = CreateCard(card);
                _grid.AddChild(cardItem.transform);
                // Scale is reset after parenting so each card shows at unit local scale under the
                // grid.
                cardItem.transform.localScale = Vector3.one;
                cardItem.callback = TouchTower;
            }
            _grid.Reposition();
        }

        private CardItemView CreateCard(ICardInstance tower)
        {
            // Clones the template view, activates it and points it at the tower's small image.
            var card = Instantiate<CardItemView>(_defaultItemView);
            if(card != null)
            {
                card.gameObject.SetActive(true);
                card.sptire.SetTexture(tower.CardType.SmallImage);
                card.Card = tower;
                return card;
            }

            return null;
        }
    }
}
