/*
 * Builds one card view per container at Awake and forwards their click and press events, plus the
 * take button, as its own events. Each card's DataIndex is its container position, which the
 * controller uses to look up the offered id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PWD.UserInterface
{
    public class ChooseThreeWindowView : CommonView
    {
        [SerializeField]
        protected CommonCardView cardTemplate;

        [SerializeField]
        protected List<Transform> cardContainers;

        private readonly List<CommonCardView> _cardViews = new List<CommonCardView>();

        public event Action<CommonCardView> OnCardClickEvent;
        public event Action<CommonCardView> OnCardPressEvent;
        public event Action<CommonView> OnTakeEvent;

        // ----------------------------------------------------------------------
        private void Awake()
        {
            for (var i = 0; i < cardContainers.Count; i++)
            {
                var container = cardContainers[i];
                // Passing false keeps the template's local transform under the container instead
                // of its world position.
                var cardView = Instantiate(cardTemplate, container, false);
                cardView.DataIndex = i;
                cardView.OnClickEvent += OnCardClickHandler;
                cardView.OnPressEvent += OnCardPressHandler;

                _cardViews.Add(cardView);
            }
        }

        // ----------------------------------------------------------------------
        public CommonCardView GetView(int index)
        {
            // Throws ArgumentOutOfRangeException when the index is outside the created cards.
            var view = _cardViews[index];
            return view;
        }

        public void Highlight(int index)
        {
            // Desaturates every card except the one at index. For index 1 of 3 cards, cards 0 and
            // 2 are greyed, and any index outside the range greys them all.
            for (var i = 0; i < _cardViews.Count; i++)
            {
                var view = _cardViews[i];
                UiUtils.Desaturate(view.gameObject, i != index);
            }
        }

        // ----------------------------------------------------------------------
        private void OnCardClickHandler(CommonCardView sender)
        {
            InvokeInputEvent(OnCardClickEvent, sender);
        }

        private void OnCardPressHandler(CommonCardView sender)
        {
            InvokeInputEvent(OnCardPressEvent, sender);
        }

        public void OnTakeClickHandler()
        {
            InvokeInputEvent(OnTakeEvent, this);
        }
    }
}
