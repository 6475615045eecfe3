/*
 * Presents a context's loot as pages of card tiles. Show stores the context, applies its
 * transition, enables the window and fills page 0. FillPage turns on one tile per card on the page
 * and clears them all. It opens every card at once unless the context is a chest; in that case
 * cards stay hidden until clicked. OnShuffle reorders the page only while no card is open.
 * OnCollect moves to the next page, or after the last page it reverts the transition, disables the
 * window and fires the context's callbacks. _pageCards, _opened and OpenedCount are reset together
 * by FillPage and are indexed like the tiles.
 */
using System;
using System.Linq;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class TakeCardWindow : BaseWindow
    {
        [SerializeField]
        private SmallCardView[] _cards;

        [SerializeField]
        private UIButtonAnimator _shuffleButton;

        [SerializeField]
        private UIButtonAnimator _collectButton;

        private ICardInstance[] _pageCards;
        private bool[] _opened;
        private int _page;

        public TakeCardWindowContext Context { get; private set; }

        public bool ShowCompleted { get; private set; }

        public int OpenedCount { get; private set; }

        public bool ShuffleBtnEnabled
        {
            get { return _shuffleButton.Active; }
            set { _shuffleButton.Active = value; }
        }

        public bool CollectBtnEnabled
        {
            get { return _collectButton.Active; }
            set { _collectButton.Active = value; }
        }

        private void Awake()
        {
            // Wiring the tiles in Awake means clicks reach OnCardClick before the first Show.
            foreach (var card in _cards)
            {
                card.OnClick = OnCardClick;
            }
        }

        public void Show(TakeCardWindowContext context)
        {
            Context = context;
            _page = 0;
            // ShowCompleted stays false through Show's steps and becomes true only after the page
            // is filled and OnTinted has run.
            ShowCompleted = false;

            context.ApplyTransition();
            Enable();
            FillPage();

            if (context.OnTinted != null)
            {
                context.OnTinted();
            }

            ShowCompleted = true;
        }

        private void FillPage()
        {
            // Each Loots entry is one page; ToArray takes an array of that page's cards for
            // indexing and shuffling.
            _pageCards = Context.Loots[_page].ToArray();
            _opened = new bool[_pageCards.Length];
            OpenedCount = 0;

            for (int i = 0; i < _cards.Length; i++)
            {
                _cards[i].gameObject.SetActive(i < _pageCards.Length);
                _cards[i].Clear();
                // In chest mode nothing is opened here; cards wait for clicks.
                if (i < _pageCards.Length && !Context.IsChest)
                {
                    OpenCard(i);
                }
            }

            _shuffleButton.gameObject.SetActive(Context.IsChest);
        }

        private void OpenCard(int index)
        {
            _opened[index] = true;
            ++OpenedCount;
            _cards[index].SetCardType(_pageCards[index], SmallCardView.Mode.SkipShopAnimation);
        }

        private void OnCardClick(SmallCardView view)
        {
            int index = Array.IndexOf(_cards, view);
            // Ignores tiles outside this page and tiles already opened, so OpenedCount counts each
            // card once.
            if (index < 0 || index >= _pageCards.Length || _opened[index])
            {
                return;
            }

            OpenCard(index);
        }

        public void OnShuffle()
        {
            // Once any card is open, shuffling is refused, so open tiles keep matching _pageCards
            // by index.
            if (OpenedCount > 0)
            {
                return;
            }

            // Sorts by a fresh random key per card. No tile is redrawn, because nothing is shown
            // face-up yet.
            _pageCards = _pageCards.OrderBy(c => UnityEngine.Random.value).ToArray();
        }

        public void OnCollect()
        {
            // With 3 pages, collecting on pages 0 and 1 advances to the next page; collecting on
            // page 2 closes the window.
            if (_page + 1 < Context.Loots.Length)
            {
                ++_page;
                FillPage();
                return;
            }

            ShowCompleted = false;
            Context.RevertTransition();
            Disable();

            // OnCardTaken runs before Callback.
            if (Context.OnCardTaken != null)
            {
                Context.OnCardTaken();
            }

            if (Context.Callback != null)
            {
                Context.Callback();
            }
        }
    }
}
