/*
 * Builds a fixed number of deck slots from a template when Init is called, and puts a fresh card
 * view inside each slot. Every slot's click and tooltip events are passed on as this view's
 * events, with the slot as the sender. Callers fill the slots by index through GetSlotView.
 * ShowInfoMark switches the info marker on the cards that are currently filled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace PWD.UserInterface
{
    public class CrewDeckView : CommonView
    {
        public event Action<CrewDeckSlotView> OnItemClickEvent;
        public event Action<CrewDeckSlotView, bool> OnItemTooltipEvent;

        [SerializeField] protected CrewDeckSlotView slotViewTemplate;
        [SerializeField] protected CollectionCardView cardViewPrefab;
        [SerializeField] protected Transform slotsContainer;
        [SerializeField] protected UIScrollView scrollView;
        [Space]
        [SerializeField] protected UILabel counterLabel;
        /// <summary>
        /// Number of slots to build. It is set in the inspector and defaults to 20.
        /// </summary>
        [SerializeField] protected int slotViews = 20;

        private readonly List<CrewDeckSlotView> _slotViews = new List<CrewDeckSlotView>();

        public void Init()
        {
            InstantiateViews();
        }

        public void SetCounterText(string text)
        {
            counterLabel.text = text;
        }

        /// <summary>
        /// Returns the configured number, not the number of slots actually built. Before Init,
        /// GetSlotView returns null for every index below this value.
        /// </summary>
        public int GetViewsCount()
        {
            return slotViews;
        }

        /// <summary>
        /// An index at or past the built count returns null. A negative index throws from the list.
        /// </summary>
        public CrewDeckSlotView GetSlotView(int index)
        {
            return (index < _slotViews.Count) ? _slotViews[index] : null;
        }

        /// <summary>
        /// Changes only filled slots. Empty and locked slots keep whatever InfoShown value they
        /// already had.
        /// </summary>
        public void ShowInfoMark(bool showInfo)
        {
            foreach (CrewDeckSlotView slotView in _slotViews)
            {
                if (slotView.ViewState != CrewDeckSlotView.State.Filled) continue;

                slotView.CardView.InfoShown = showInfo;
            }
        }

        private void InstantiateViews()
        {
            // Clear only empties the list. Slot objects from an earlier call are not destroyed.
            _slotViews.Clear();

            for (int i = 0; i < slotViews; i++)
            {
                CrewDeckSlotView slotableView = Instantiate(slotViewTemplate, slotsContainer, false);
                GameObject cardViewObj = NGUITools.AddChild(slotableView.gameObject, cardViewPrefab.gameObject);
                CollectionCardView cardView = cardViewObj.GetComponent<CollectionCardView>();

                // DataIndex is the slot's position, and ShipCrewPanel uses it as the cabin index.
                slotableView.DataIndex = i;
                slotableView.Init(scrollView, cardView);
                slotableView.OnClickEvent += OnItemClickHandler;
                slotableView.OnTooltipEvent += OnItemTooltipHandler;
                _slotViews.Add(slotableView);
            }
        }

        private void OnItemClickHandler(CrewDeckSlotView source)
        {
            this.InvokeInputEvent(OnItemClickEvent, source);
        }

        private void OnItemTooltipHandler(CrewDeckSlotView source, bool show)
        {
            this.InvokeInputEvent(OnItemTooltipEvent, source, show);
        }
    }
}
