/*
 * Shows a deck slot in one of three looks: an empty background, a locked background, or a hosted
 * card view. It passes clicks and tooltip press and release on as its own events, with itself as
 * the sender. Init must run before SetState or the card handlers, because they use CardView. When
 * no card is shown, a collider raises the tooltip events; when a card is shown, the card raises
 * them.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface
{
    public class CrewDeckSlotView : CommonView
    {
        public event Action<CrewDeckSlotView> OnClickEvent;
        public event Action<CrewDeckSlotView, bool> OnTooltipEvent;

        public enum State
        {
            Empty,
            Filled,
            Locked
        }

        [SerializeField] protected GameObject emptyBg;
        [SerializeField] protected GameObject lockedBg;
        [SerializeField] protected GameObject colliderBox;
        [SerializeField] protected UIDragScrollView drag;

        public CollectionCardView CardView { get; set; }
        public State ViewState { get; private set; }

        /// <summary>
        /// Sets the Empty visuals by hand. ViewState already holds the default Empty, so calling
        /// SetState(Empty) here would return early and change nothing.
        /// </summary>
        public void Init(UIScrollView scrollView, CollectionCardView cardView)
        {
            emptyBg.SetActive(true);
            lockedBg.SetActive(false);
            colliderBox.SetActive(true);
            drag.scrollView = scrollView;

            CardView = cardView;
            CardView.OnCardClick += OnCardClickHandler;
            CardView.OnCardTooltip += OnCardTooltipHandler;
            CardView.gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns early when the state is unchanged, so calling it again with the same state does
        /// not touch any objects.
        /// </summary>
        public void SetState(State newState)
        {
            if (ViewState == newState) return;

            ViewState = newState;
            emptyBg.SetActive(ViewState == State.Empty);
            lockedBg.SetActive(ViewState == State.Locked);
            // The collider is live only while no card is shown. A filled slot gets its tooltip
            // events from the card instead.
            colliderBox.SetActive(ViewState != State.Filled);
            CardView.gameObject.SetActive(ViewState == State.Filled);
        }

        public void OnColliderPressHandler()
        {
            this.InvokeInputEvent(OnTooltipEvent, this, true);
        }

        public void OnColliderReleaseHandler()
        {
            this.InvokeInputEvent(OnTooltipEvent, this, false);
        }

        private void OnCardClickHandler(CollectionCardView source)
        {
            this.InvokeInputEvent(OnClickEvent, this);
        }

        private void OnCardTooltipHandler(CollectionCardView source, bool show)
        {
            this.InvokeInputEvent(OnTooltipEvent, this, show);
        }
    }
}
