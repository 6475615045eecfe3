/*
 * Shows a roll of cards for the victory screen in six slot points. Awake clones one card view into
 * each point, and UpdateCards places up to five cards into those slots by count, using a fixed
 * pattern whose first slot is always the central one. OnEnable either reveals the central card
 * with a delay while input is locked, or, if it is already visible, just turns the spark effects
 * off; SkipAnimation jumps straight to the end of that reveal. RollCoroutine hides the chances,
 * plays the roll animations, calls OnReroll, then fires sparks and shows the chances again. The
 * price and currency setters update the label and icon, and the button handlers show the tooltip,
 * run the callback and hide the tooltip.
 */
using System;
using System.Collections;
using System.Linq;
using BELVANEX.UserInterface;
using PWD.Utils;
using UnityEngine;
using PWD;
using PWD.UserInterface;

namespace BELVANEX.UserInterface
{
    public class Victory3dScene : RollLootViewBase
    {
        /// <summary>
        /// CentralCard is the slot index of the central card, and every row of _patterns lists it
        /// first.
        /// </summary>
        private const int CentralCard = 2;
        private const int LeftCard = 0;
        private const int RightCard = 1;

        [SerializeField]
        public float _showCardDelay = 0.6f;

        [SerializeField]
        private Animation[] _cardsAnimations;
        [SerializeField]
        private Transform[] _sixCardPoint;
        [SerializeField]
        private UIAtlasedSprite _priceCurrency;
        [SerializeField]
        private UILabel _priceLabel;
        [SerializeField]
        private GameObject _button;
        [SerializeField]
        private Transform _toolTipPivot;
        [SerializeField]
        private SmallCardView _smallCardViewInstance;
        [SerializeField]
        private GameObject _sparkFx;
        [SerializeField]
        private GameObject _sparkFx2;

        private SmallCardView[] _createdCards;
        private UIEventTrigger _buttonTrigger;
        private int _cardCount;
        private float[] _chances;
        private bool _firstRoll;

        private string _tooltip;
        private Action _callback;
        private bool _lock;
        private bool _btnEnabled = true;
        private Coroutine _delayShowCoroutine;

        /// <summary>
        /// Rows are indexed by card count minus one, and each row gives the slots in placement
        /// order; with three cards, cards 0, 1 and 2 go to slots 2, 3 and 4.
        /// </summary>
        private readonly int[][] _patterns = {
                new[] {2},
                new[] {2, 5},
                new[] {2, 3, 4},
                new[] {2, 5, 3, 4},
                new[] {2, 0, 1, 3, 4}
            };

        public override int Price
        {
            get { return _price; }

            set
            {
                _price = value;
                _priceLabel.text = _price.ToString();
            }
        }

        public override PlayerResourceType Currency
        {
            get { return _currency; }

            set
            {
                _currency = value;
                // Essence gives "essences_" plus the lowercased essence type, Prime gives a fixed
                // sprite, and anything else, null included, gives the money icon.
                var spriteName = _currency != null && _currency.Type == ResourceTypes.Essence
                    ? String.Format("essences_{0}", _currency.EssenceType.ToString().ToLower())
                    : _currency != null && _currency.Type == ResourceTypes.Prime
                        ? "silver_simetric"
                        : "money_icon";

                if (_priceCurrency != null)
                {
                    _priceCurrency.SetSpriteName(spriteName);
                }
            }
        }

        void Awake()
        {
            _firstRoll = true;
            // One card view is created per slot point and each one forwards its clicks to
            // OnCardClick.
            _createdCards = new SmallCardView[_sixCardPoint.Length];

            for(int i = 0; i < _sixCardPoint.Length; i++)
            {
                var go = NGUITools.AddChild(_sixCardPoint[i].gameObject, _smallCardViewInstance.gameObject);
                _createdCards[i] = go.GetComponent<SmallCardView>();
                _createdCards[i].OnClick += OnCardClick;
            }
        }

        public void OnButtonPress()
        {
            if (!String.IsNullOrEmpty(_tooltip))
            {
                Ui.Get<ModalController>().Tooltip.Show(_toolTipPivot, _tooltip, 0);
            }
        }

        public void OnButtonClick()
        {
            if (_btnEnabled && _callback != null)
            {
                _callback();
            }
        }

        public void OnButtonRelease()
        {
            Ui.Get<ModalController>().Tooltip.Hide();
        }

        private void OnEnable()
        {
            // When the central animation object or its card is inactive, the delayed reveal runs
            // with input locked; otherwise only the two spark effects are switched off.
            var needFastShow = !(_cardsAnimations[CentralCard].gameObject.activeSelf && _createdCards[CentralCard].gameObject.activeSelf);
            if (needFastShow)
            {
                OnShow();
                Ui.LockInput();
                _delayShowCoroutine = StartCoroutine(DelayShow());
            }
            else
            {
                _sparkFx2.gameObject.SetActive(false);
                _sparkFx.gameObject.SetActive(false);
            }
        }

        private IEnumerator DelayShow()
        {
            _sparkFx2.gameObject.SetActive(true);
            yield return new WaitForSeconds(_showCardDelay);

            // The coroutine ends here if Skipped was set during the wait.
            if(Skipped)
                yield break;

            _cardsAnimations[CentralCard].gameObject.SetActive(true);
            _createdCards[CentralCard].gameObject.SetActive(true);
            _cardsAnimations[CentralCard].enabled = false;
            _cardsAnimations[CentralCard].enabled = true;
            _cardsAnimations[CentralCard].Play("start");
            // Input unlocks one second after the card starts, and the spark effect goes off two
            // seconds after that.
            yield return new WaitForSeconds(1f);

            Ui.UnLockInput();

            yield return new WaitForSeconds(2f);

            _sparkFx2.gameObject.SetActive(false);
        }

        private void FastShow()
        {
            if (_delayShowCoroutine != null)
            {
                StopCoroutine(_delayShowCoroutine);
                _delayShowCoroutine = null;
            }

            _cardsAnimations[CentralCard].gameObject.SetActive(true);
            _createdCards[CentralCard].gameObject.SetActive(true);
            _cardsAnimations[CentralCard].enabled = false;
            _cardsAnimations[CentralCard].enabled = true;
            _cardsAnimations[CentralCard].Play("start");
            // Setting the clip time to its length jumps "start" to its final frame, so the card
            // appears fully revealed at once.
            _cardsAnimations[CentralCard]["start"].time = _cardsAnimations[CentralCard]["start"].length;
            Ui.UnLockInput();
            _sparkFx2.gameObject.SetActive(false);
            Skipped = true;
        }

        public override void SetButtonEnabled(bool btnEnabled, String tooltip)
        {
            // Shaders and the animator change only when the state actually changes (grayscale when
            // disabled), but the tooltip text is stored on every call.
            if (_btnEnabled != btnEnabled)
            {
                var btnSprites = _button.GetComponentsInChildrenRecursivly<UIBasicSprite>();
                foreach (var btnSprite in btnSprites)
                {
                    btnSprite.shader = !btnEnabled ? Library.Instance.grayscaleShader : Library.Instance.spriteShader;
                }

                _button.GetComponent<UIButtonAnimator>().Active = btnEnabled;
                _btnEnabled = btnEnabled;
            }

            _tooltip = tooltip;
        }

        public void ShowChances(bool show)
        {
            if (show)
            {
                // Chances follow the pattern order, so _chances[i] goes to the i-th slot listed;
                // after the swap in UpdateCards, chance 0 belongs to the central slot.
                var pattern = _patterns[_cardCount];
                int i = 0; 
                foreach (var cardIndex in pattern)
                {
                    _createdCards[cardIndex].ShowChance(true,_chances[i]);
                    i++;
                }
            }
            else
            {
                foreach (var card in _createdCards)
                {
                    card.ShowChance(false, 0f);
                }
            }
        }

        public override void UpdateCards(ICardInstance[] cards, int main, int boost, bool boosted,float[] chances, Action callback)
        {
            _chances = chances;

            foreach (var card in _createdCards)
            {
                card.gameObject.SetActive(false);
                card.ShowChance(false,0f);
                card.Clear();
            }

            // With more than five cards one is dropped along with its chance. If main is 1, card 0
            // goes and main becomes 0; otherwise card 1 goes and main shifts down unless it is 0.
            // For example, six cards with main 3 drop card 1 and leave main at 2.
            if (cards.Length > 5)
            {
                ICardInstance toRemove = null;
                int removedIndex = -1;
                if (main == 1)
                {
                    toRemove = cards[0]; //удаляем самую первую
                    removedIndex = 0;
                    main--;
                }
                else
                {
                    toRemove = cards[1];
                    removedIndex = 1;
                    if (main != 0)
                        main--;
                }

                cards = cards.Where(c => c != toRemove).ToArray();
                _chances = _chances.RemoveAt(removedIndex);
            }

            // _cardCount holds the count minus one and indexes _patterns; five cards give 4 and
            // the pattern {2, 0, 1, 3, 4}.
            _cardCount = cards.Length - 1;
            var pattern = _patterns[_cardCount];

            // Card main is swapped with card 0, and the chances are swapped the same way so they
            // stay aligned; the pattern's first, central slot then receives the main card.
            ArrayUtils.Swap(cards, main, 0);
            ArrayUtils.Swap(_chances, main, 0);
            var j = 0;

            foreach (var cardIndex in pattern)
            {
                // On the first roll the slots stay hidden here and RollCoroutine activates them.
                if (!_firstRoll)
                {
                    _createdCards[cardIndex].gameObject.SetActive(true);
                }

                _createdCards[cardIndex].SetCardType(cards[j], SmallCardView.Mode.VictoryScreen);

                // Every card after the first is desaturated when its position is at most main;
                // with main 2, cards 1 and 2 are dimmed and cards 3 and 4 are not.
                if (j != 0)
                {
                    _createdCards[cardIndex].Desaturate(j <= main);
                }

                if (_firstRoll && cardIndex == CentralCard)
                {
                    _cardsAnimations[cardIndex].PlayQueued("start");
                }

                j++;
            }

            _callback = callback;
            // The button is shown only when a callback is supplied.
            _button.SetActive(_callback != null);
        }

        public override void Open()
        {
            if (!Opened)
            {
                Opened = true;
            }
        }

        public override void Close()
        {
            if (Opened)
            {
                Opened = false;
            }
        }

        public override void SkipAnimation()
        {
            FastShow();
        }

        private void PlayFX()
        {
            StartCoroutine(SparkFx());
        }

        private IEnumerator SparkFx()
        {
            _sparkFx.SetActive(false);
            _sparkFx.SetActive(true);
            yield return new WaitForSeconds(1f);
            _sparkFx.SetActive(false);
        }

        protected override IEnumerator RollCoroutine()
        {
            // On the first roll the pattern's slots are switched on here, because UpdateCards left
            // them hidden.
            ShowChances(false);

            if (_firstRoll)
            {
                var pattern = _patterns[_cardCount];

                foreach (var cardIndex in pattern)
                {
                    _createdCards[cardIndex].gameObject.SetActive(true);
                }
            }

            yield return null;
            Ui.LockInput();
            
            for (var i = 0; i < _cardsAnimations.Length; i++)
            {
                // Every card animation plays "first_roll" on the first roll and "next roll"
                // afterwards.
                _cardsAnimations[i].Play(_firstRoll ? "first_roll" : "next roll");
            }

            // Clearing the flag lets later UpdateCards calls activate the slots directly.
            _firstRoll = false;
            yield return new WaitForSeconds(1.8f);

            // OnReroll runs 1.8 seconds into the roll animation, and the sparks, input unlock and
            // chances follow 0.9 seconds later.
            OnReroll();

            yield return new WaitForSeconds(0.9f);
            PlayFX();
            Ui.UnLockInput();
            ShowChances(true);
        }
    }
}
