/*
 * Pops up a grid of the session's magic deck cards and reports which one is touched. Open fills
 * the grid and plays the scale tween backward to grow the panel. Hide empties the grid and plays
 * the tween forward to shrink the panel to zero, and the background is re-fitted both on Hide and
 * when the tween finishes.
 */
using System;
using PWD.Utils;
using UnityEngine;

namespace PWD.UserInterface
{
    public class MagicPanel : MonoBehaviour
    {
        [SerializeField]
        private CardItemView _defaultItemView;

        private UIGrid _grid;

        /// <summary>
        /// Called with the touched card view after the light on the previous selection is hidden.
        /// </summary>
        public System.Action<CardItemView> OnMagicTouch;

        [SerializeField]
        private EnvelopContent _background;

        public bool IsOpened { get; private set; }

        private TweenScale _scaleTween;

        public void Awake()
        {
            // The grid is the first UIGrid among the children, found once.
            _grid = GetComponentInChildren<UIGrid>();
        }

        public void Start()
        {
            // A 0.1 second tween from full size to zero: playing forward shrinks the panel and
            // playing in reverse grows it.
            _scaleTween = UITweener.Begin<TweenScale>(gameObject, 0.1f);
            _scaleTween.from = Vector3.one;
            _scaleTween.to = Vector3.zero;
            _scaleTween.AddOnFinished(() => { _background.Execute(); });
        }

        CardItemView _selectedView = null;
        /// <summary>
        /// Only one view keeps its light, because the previous selection is dimmed before the new
        /// one is stored.
        /// </summary>
        private void TouchMagic(CardItemView obj)
        {
            if (_selectedView != null)
            {
                _selectedView.HideLight();
            }
            _selectedView = obj;
            if (OnMagicTouch != null) { OnMagicTouch.Invoke(obj); }
        }

        public void Open()
        {
            IsOpened = true;
            SetMagicFromDeck(Core.SessionManager.CardCollection);
            // Needs the tween that Start creates.
            _scaleTween.PlayReverse();
        }

        public void Hide()
        {
            RemoveItems();
            IsOpened = false;
            // The null check covers a Hide call before Start has run.
            if (_scaleTween != null) { _scaleTween.PlayForward(); }

            _background.Execute();
        }

        /// <summary>
        /// Appends without clearing, so Open relies on an earlier Hide having emptied the grid.
        /// </summary>
        public void SetMagicFromDeck(ICardCollection cardCollection)
        {
            foreach (ICardInstance tower in cardCollection.MagicDeck)
            {
                CardItemView item = CreateCard(tower);
                _grid.AddChild(item.transform);
                item.transform.localScale = Vector3.one;
                item.callback = TouchMagic;
            }

            _grid.Reposition();
        }

        public void RemoveItems()
        {
            _grid.transform.RemoveAllChildren();
            _grid.Reposition();
        }

        /// <summary>
        /// Copies the template, activates it and sets its small image and card; returns null when
        /// instantiation gives nothing.
        /// </summary>
        private CardItemView CreateCard(ICardInstance tower)
        {
            CardItemView item = Instantiate(_defaultItemView);

            if (item != null)
            {
                item.gameObject.SetActive(true);
                item.sptire.SetTexture(tower.CardType.SmallImage);
                item.Card = tower;
                return item;
            }
            return null;
        }
    }
}
