/*
 * Runs an animated loot roll panel. UpdateCards fills one slot per supplied card, hides and clears
 * the remaining slots, passes the visible count to the Animator "CardsCount" parameter, and wires
 * the optional button callback. Open and Close move the Animator "State" parameter between 1 and
 * 0. RollCoroutine steps "State" up to 5 and pauses at each step until IncreseState is called. It
 * locks UI input for the whole roll, and OnDisable releases that lock if the object is disabled
 * mid-roll.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Serialization;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class RollLootView : RollLootViewBase
    {
        [SerializeField]
        Animator _animator = null;

        [SerializeField]
        GameObject[] _cardRoots = null;

        [SerializeField]
        SmallCardView[] _cardViews = null;

        [SerializeField]
        GameObject _selection = null;

        [SerializeField]
        ParticleSystem _selectionFx = null;

        [SerializeField]
        GameObject _button = null;
        [SerializeField]
        GameObject _buttonTitle = null;

        [SerializeField]
        UIAtlasedSprite _priceCurrency = null;

        [SerializeField]
        UILabel _priceLabel = null;

        [SerializeField]
        float[] _statesDuration = null;

        [FormerlySerializedAs("ToolTipPivot")]
        public Transform _toolTipPivot;

        /// <summary>
        /// Cached in Awake from _button. UpdateCards uses it when a callback is given, so Awake has
        /// to run before UpdateCards.
        /// </summary>
        UIEventTrigger _buttonTrigger;

        /// <summary>
        /// Number of cards shown by the last UpdateCards call. Start reads it, and RollCoroutine
        /// steps only while it is above 1.
        /// </summary>
        int _cardsCount;

        /// <summary>
        /// True while RollCoroutine holds the UI input lock, so OnDisable knows it has to release
        /// it.
        /// </summary>
        bool _lock;
        /// <summary>
        /// Handshake flag. It is cleared before each "State" change and set by IncreseState to let
        /// the roll advance.
        /// </summary>
        bool _finishState;

        void Awake()
        {
            _buttonTrigger = _button.GetComponent<UIEventTrigger>();
        }

        /// <summary>
        /// The setter also writes the number into the price label, so the label always matches the
        /// value.
        /// </summary>
        public override int Price
        {
            get
            {
                return _price;
            }
            set
            {
                _price = value;
                _priceLabel.text = _price.ToString();
            }
        }

        public override PlayerResourceType Currency
        {
            get
            {
                return _currency;
            }
            set
            {
                _currency = value;
                // Essence currencies use "essences_" plus the lowercased essence type name. Prime
                // uses "silver_simetric". A null or any other currency falls back to "money_icon".
                var sprite = 
                    _currency != null && _currency.Type == ResourceTypes.Essence
                    ? string.Format("essences_{0}", _currency.EssenceType.ToString().ToLower()) 
                : _currency != null && _currency.Type == ResourceTypes.Prime 
                    ? "silver_simetric"
                : "money_icon";
                
                // The currency sprite is optional, so only the stored value changes when it is not
                // assigned.
                if (_priceCurrency != null)
                {
                    _priceCurrency.SetSpriteName(sprite);
                }
            }
        }

        public override void SetButtonEnabled(bool enabled, string tooltip)
        {
            // Looks up UIButtonAnimator on each call and switches its Active flag.
            _button.GetComponent<UIButtonAnimator>().Active = enabled;
        }

        public override void UpdateCards(ICardInstance[] cards, int main, int boost, bool boosted, float[] chances, Action callback)
        {
            // Traced: with 3 card views and 2 cards, slots 0 and 1 are shown, slot 2 is hidden and
            // cleared, and _cardsCount ends at 2. Cards beyond the number of views are never
            // shown.
            _cardsCount = 0;

            for (int i=0; i<_cardViews.Length; ++i)
            {
                if (cards.Length > i)
                {
                    ++_cardsCount;
                    _cardRoots[i].SetActive(true);
                    _cardViews[i].SetCardType(cards[i], SmallCardView.Mode.VictoryScreen);
                }
                else
                {
                    _cardRoots[i].SetActive(false);
                    _cardViews[i].Clear();
                }
            }

            // The parameter is pushed only when the Animator is ready. Otherwise Start pushes the
            // stored count later.
            if (_animator.isInitialized)
            {
                _animator.SetInteger("CardsCount", _cardsCount);
            }

            // The selection is shown only when there is more than one card to pick from.
            _selection.SetActive(_cardsCount > 1);

            if (callback != null)
            {
                _button.SetActive(true);
                // Clearing before adding keeps repeated UpdateCards calls from stacking several
                // click handlers.
                _buttonTrigger.onClick.Clear();
                _buttonTrigger.onClick.Add(new EventDelegate(() => callback()));
            }
            else
            {
                _button.SetActive(false);
            }
        }

        public void Start()
        {
            // Starts in "State" 0 (closed) with the count from any UpdateCards call made earlier.
            _animator.SetInteger("CardsCount", _cardsCount);
            _animator.SetInteger("State", 0);
        }

        public override void Open()
        {
            // The Opened guard stops repeated calls from resetting the Animator state.
            if(!Opened)
            {
                _animator.SetInteger("State", 1);

                Opened = true;
            }
        }

        public override void Close()
        {
            if(Opened)
            {
                _animator.SetInteger("State", 0);

                Opened = false;
            }
        }

        public override void SkipAnimation()
        {
        }

        protected override IEnumerator RollCoroutine()
        {
            _selectionFx.Stop();

            _lock = true;
            Ui.LockInput();

            // Chooses the starting step. 0 starts at 1 and 5 restarts at 2, so a second roll plays
            // steps 2 through 5. Any other value resumes from that value.
            var state = _animator.GetInteger("State");

            if (state == 0)
            {
                state = 1;
            }
            else if (state == 5)
            {
                state = 2;
            }

            // The loop never runs with one card or none, so input is locked and then released
            // straight away.
            for (int i = state; i <= 5 && _cardsCount > 1; ++i)
            {
                // Step 4 is where OnReroll runs and the selection effect starts playing.
                if (i == 4)
                {
                    OnReroll();
                    _selectionFx.Play();
                }

                _finishState = false;
                _animator.SetInteger("State", i);
                // Waits one frame at a time. If IncreseState is never called, input stays locked
                // until OnDisable.
                while(!_finishState)
                {
                    yield return null;
                }
            }

            Ui.UnLockInput();

            _lock = false;
        }

        void OnDisable()
        {
            // Releases an input lock left over from a roll cut short by disabling the object.
            if (_lock)
            {
                Ui.UnLockInput();
            }
        }

        /// <summary>
        /// Ends the current wait in RollCoroutine so the loop moves on to the next "State" value.
        /// </summary>
        public void IncreseState()
        {
            _finishState = true;
        }
    }
}
