/*
 * Base class for loot-roll views. Subclasses supply the price, currency, card display, open/close
 * and the roll animation as a coroutine. Roll starts that coroutine. The protected On* helpers
 * raise the public Shown, CardClicked and Rerolled events for the subclass.
 */
using System;
using System.Collections;
using UnityEngine;

namespace PWD.UserInterface
{
    public abstract class RollLootViewBase : MonoBehaviour
    {
        protected int _price;
        protected PlayerResourceType _currency;

        public event Action Rerolled;

        public event Action Shown;

        public event Action<ICardInstance> CardClicked;

        /// <summary>
        /// Readable and settable by subclasses only, for example to record that SkipAnimation was
        /// used during a roll.
        /// </summary>
        protected bool Skipped { get; set; }

        public bool Opened { get; protected set; }

        public abstract int Price { get; set; }

        public abstract PlayerResourceType Currency { get; set; }

        public abstract void SetButtonEnabled(bool enabled, string tooltip);

        public abstract void UpdateCards(ICardInstance[] cards, int main, int boost, bool boosted, float[] chances, Action callback);

        public abstract void Open();

        public abstract void Close();

        public abstract void SkipAnimation();

        protected abstract IEnumerator RollCoroutine();

        public void Roll()
        {
            // Each call starts a separate coroutine, so calling again mid-roll runs two
            // RollCoroutine instances at once.
            StartCoroutine(RollCoroutine());
        }

        protected void OnShow()
        {
            // Copying the delegate first keeps an unsubscribe between the check and the call from
            // causing a null call.
            var handler = Shown;
            if (handler != null)
            {
                handler();
            }
        }

        protected void OnCardClick(SmallCardView view)
        {
            var handler = CardClicked;
            // Views without a card instance are ignored, so subscribers only ever receive a
            // non-null card.
            if (handler != null && view.CardInstance != null)
            {
                handler(view.CardInstance);
            }
        }

        protected void OnReroll()
        {
            var handler = Rerolled;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
