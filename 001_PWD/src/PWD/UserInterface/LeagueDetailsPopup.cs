/*
 * Shows a modal popup that previews the rewards of one league as a grid of cards. Show turns on
 * the shared window background and top info, fills the title and league sprite, and calls
 * ShowCards. ShowCards turns the league's reward names, plus the names listed under League.None,
 * into card instances. Those same instances are kept in _cardsForSwipe, so the infocard window
 * opened from a card can swipe through them in grid order through the IInfoCardCardSwipe methods.
 * Hide undoes the UI state that Show set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PWD.Utils;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface {

    public class LeagueDetailsPopup : Window<LeagueDetailsPopupContext>, IInfoCardCardSwipe {
        [SerializeField]
        private UILabel _title;
        [SerializeField]
        private GameObject _okButton;
        [SerializeField]
        private UIAtlasedSprite _leagueSprite;
        [SerializeField]
        private GameObject _cardPrefab;
        [SerializeField]
        private UIGrid _predictedItemsGrid;
        [SerializeField]
        private UITable _rewardsTable;
        [SerializeField]
        private UIScrollView _scrollView;

        private LeagueDetailsPopupContext _context;
        /// <summary>
        /// A callback taken from the context; OnOk runs it before closing the window.
        /// </summary>
        private Action _ok;

        public override void Show(LeagueDetailsPopupContext context) {
            Ui.Get<CommonUiController>().WindowBg.SetActive(true);
            Ui.Get<MapUiController>().PushTopInfo(true, 2);
            _okButton.SetActive(true);
            _context = context;
            var league = _context.League;
            _ok = _context.ok;
            
            if (_title != null) {
                _title.text = TextManager.LocalizeLeagueTitle(league);
            }
            if (_leagueSprite != null) {
                _leagueSprite.SetSpriteName(Library.Instance.GetLeagueSpriteName(league));
            }
            Enable();
            
            ShowCards(league);

            // The layout runs once now and again at the end of the frame (DelayedReposition), so
            // the grid and table settle after the new children have been added.
            _predictedItemsGrid.Reposition();
            _rewardsTable.Reposition();
            StartCoroutine(DelayedReposition());
        }

        private IEnumerator DelayedReposition() {
            yield return new WaitForEndOfFrame();
            _predictedItemsGrid.Reposition();
            _rewardsTable.Reposition();
        }

        /// <summary>
        /// Reverses Show by turning off the background and pushing top info with the other
        /// arguments. It also leaves modal mode.
        /// </summary>
        public override void Hide(bool overlap) {
            Ui.Get<MapUiController>().PushTopInfo(false, 60);
            Ui.Get<CommonUiController>().WindowBg.SetActive(false);
            Ui.Get<ModalController>().DisableModalMode();
            Disable();
        }

        /// <summary>
        /// The callback runs before the window closes, and only when the context supplied one.
        /// </summary>
        public void OnOk() {
            if (_ok != null) {
                _ok();
            }
            Ui.CloseWindow();
        }

        /// <summary>
        /// Reward names come from two lists: the league's own list and the shared list under
        /// League.None. Both lists must exist. If either is missing, no cards are drawn and
        /// _cardsForSwipe ends up as an empty array rather than null.
        /// </summary>
        private void ShowCards(League league) {
            _predictedItemsGrid.transform.RemoveAllChildren();
            _cardsForSwipe = null;

            var populateList = new List<ICardInstance>();
            var rewardNames = new List<string>();

            string[] ids;
            string[] ids2;
            ConstantData.LeagueRewardsToDraw.TryGetValue(league, out ids);
            ConstantData.LeagueRewardsToDraw.TryGetValue(League.None, out ids2);

            // The shared names are appended after the league's names, so any index at or past
            // ids.Length belongs to the shared list.
            if (ids != null && ids2 != null) {
                rewardNames.AddRange(ids);
                rewardNames.AddRange(ids2);

                var cards = new List<ICardInstance>();

                for (var i = 0; i < rewardNames.Count; i++) {
                    var rewardName = rewardNames[i];
                    ICardInstance cardInstance = null;
                    // Shared entries are resources, and only names ending in "_small" produce a
                    // card; other names are skipped. For example, "herogold_small" becomes an
                    // Essence resource of type HeroGold. A name with an unknown prefix keeps the
                    // default of Prime and Air.
                    if (i >= ids.Length) {
                        if (rewardName.EndsWith("_small")) {
                            var type = ResourceTypes.Prime;
                            var essenceType = EssenceTypes.Air;
                            if (rewardName.StartsWith("premium")) {
                                type = ResourceTypes.Premium;
                            }
                            else if (rewardName.StartsWith("silver")) {
                                type = ResourceTypes.Prime;
                            }
                            else if (rewardName.StartsWith("key")) {
                                type = ResourceTypes.Keys;
                            }
                            else if (rewardName.StartsWith("herogold")) {
                                type = ResourceTypes.Essence;
                                essenceType = EssenceTypes.HeroGold;
                            }
                            // The amount is zero, so the card previews the kind of reward rather
                            // than a quantity.
                            var resource = new PlayerResource {
                                Type = new PlayerResourceType(type, essenceType),
                                Amount = 0
                            };
                            cardInstance = CardInstanceHelper.InstantiateResourceCard(resource, CurrencyAction.Temporary);
                        }
                    }
                    else {
                        // League entries are card type names and become zero-count shard cards. A
                        // name that SettingsStorage does not resolve adds nothing.
                        var card = SettingsStorage.GetCardType(rewardName);
                        if (card != null) {
                            cardInstance = CardInstanceHelper.InstantiateCardShards(card.Id, 0, CurrencyAction.Temporary);
                        }
                    }
                    
                    if (cardInstance != null) {
                        cards.Add(cardInstance);
                        populateList.Add(cardInstance);
                    }
                    // cards holds at most the one instance made in this pass, because it is
                    // cleared after each name. So each reward adds at most one view, in list
                    // order.
                    for (var j = 0; j < cards.Count; j++) {
                        var card = cards[j];
                        var cardGo = NGUITools.AddChild(_predictedItemsGrid.gameObject, _cardPrefab.gameObject);
                        cardGo.SetActive(true);
                        var view = cardGo.GetComponent<CollectionCardView>();
                        view.SetCard(card);
                        view.Mode = CollectionCardView.ViewMode.LootPreview;
                        view.OnCardClick += (CollectionCardView cardView) => {
                            // The window only opens when no infocard is already the active
                            // context. Passing this as CardSwipe lets that window call GetPrevCard
                            // and GetNextCard.
                            if (cardView.CardInstance != null && !(Ui.Get<WindowController>().ActiveContext is InfocardWindowContext)) {
                                Ui.Get<WindowController>().ShowWindow(new InfocardWindowContext(cardView.CardInstance) {
                                        CardSwipe = this
                                    });
                            }
                        };
                    }
                    cards.Clear();
                }
            }
            _cardsForSwipe = populateList.ToArray();
            
            _predictedItemsGrid.Reposition();
        }

        /// <summary>
        /// Unlike the grid's own click handler, this closes any visible infocard first and then
        /// opens a new one with no swipe source.
        /// </summary>
        public void OnCardClick(SmallCardView cardView) {
            if (Ui.Get<WindowController>().NewInfocard.isActiveAndEnabled) {
                Ui.Get<WindowController>().CloseWindow();
            }
            var msg = new InfocardWindowContext(cardView.CardInstance);
            Ui.Get<WindowController>().ShowWindow(msg);
        }
        
        private void OnDisable()
        {
            // Scrolls the view back to its start, so the next time the popup opens it begins at
            // the top.
            _scrollView.SetDragAmount(0f, 0f, false);
        }
        #region IInfoCardCardSwipe
        /// <summary>
        /// Matches the grid order and is rebuilt on every ShowCards call.
        /// </summary>
        private ICardInstance[] _cardsForSwipe;
        /// <summary>
        /// Wraps around the ends: with three cards, the previous card of index 0 is index 2. A card
        /// that is not in the array gives an index of -1, which also wraps to the last card. Fewer
        /// than two cards returns null.
        /// </summary>
        public SwipeData<ICardInstance> GetPrevCard(ICardInstance card) {
            if (_cardsForSwipe == null || _cardsForSwipe.Length < 2) return null;
            
            var currentIndex = Array.IndexOf(_cardsForSwipe, card);
            if (--currentIndex < 0) {
                currentIndex = _cardsForSwipe.Length - 1;
            }
            return new SwipeData<ICardInstance>() { Card = _cardsForSwipe[currentIndex] };
        }
        
        /// <summary>
        /// This is the mirror of GetPrevCard: after the last card comes index 0. A card that is not
        /// in the array gives an index of -1, which moves to 0, the first card.
        /// </summary>
        public SwipeData<ICardInstance> GetNextCard(ICardInstance card) {
            if (_cardsForSwipe == null || _cardsForSwipe.Length < 2) return null;
            
            var currentIndex = Array.IndexOf(_cardsForSwipe, card);
            if (++currentIndex >= _cardsForSwipe.Length) {
                currentIndex = 0;
            }
            return new SwipeData<ICardInstance>() { Card = _cardsForSwipe[currentIndex] };
        }
        #endregion
    }
}
