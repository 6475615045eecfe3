/*
 * Shows the detail panel for one rune picked in a RunesPanel. There are two entry points.
 * Show(socket) is for a rune already inserted in a socket and offers only Remove. Show(runeView)
 * is for a rune from the list and offers Sell and Insert. Both paths fill the name, description,
 * rarity stars, preview and merge button through UpdateRuneInfo, then register the panel as the
 * miss-click target. OnDisable unregisters it and clears both properties, and MissClick asks the
 * runes panel to deselect the active rune.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class SelectedRuneView : MonoBehaviour, IDismissOnMissClick
    {
        [SerializeField]
        private UILabel _runeName;
        [SerializeField]
        private UILabel _runeDescription;
        [SerializeField]
        private GameObject[] _rarityStars;
        [SerializeField]
        private GameObject _runePoint;
        [SerializeField]
        private GameObject _btnRemove;
        [SerializeField]
        private GameObject _btnSell;
        [SerializeField]
        private GameObject _btnInsert;
        [SerializeField]
        private GameObject _btnMerge;
        [SerializeField]
        private UITable _buttonsTable;
        [SerializeField]
        private UILabel _mergeBtnText;
        [SerializeField]
        private UILabel _sellPrice;     
        [SerializeField]
        private UITable _starsTable;
        /// <summary>
        /// Taken from whichever Show ran last; MissClick uses it to deselect the active rune.
        /// </summary>
        private RunesPanel _runesPanel;
        [SerializeField]
        private RuneItemView _runePrefab;
        private RuneItemView _runeItem;

        public RuneItemViewSelectable RuneView
        {
            get;
            private set;
        }

        public SocketItemView SocketItemView
        {
            get;
            private set;
        }

        /// <summary>
        /// Socket path: only the remove button is shown. RuneView is left as it was, and
        /// SocketItemView identifies the socket.
        /// </summary>
        public void Show(SocketItemView socket, RunesPanel runesPanel)
        {
            _runesPanel = runesPanel;
            SocketItemView = socket;
            _btnSell.SetActive(false);
            _btnRemove.SetActive(true);
            _btnInsert.SetActive(false);
            UpdateRuneInfo(socket.CardInstance);

            Ui.MissClickController.ControlledObject = this;
        }

        public void Show(RuneItemViewSelectable runeView, RunesPanel runesPanel)
        {
            RuneView = runeView;
            // RuneView is assigned before this check, but no buttons, texts or registration change
            // for a non-rune card.
            if (RuneView.RuneItem.CardInstance.Kind != CardInstanceKind.Rune)
            {
                Log.Error(LogChannels.simulation, "RuneItemView. CardInstance must be Rune!");
                return;
            }

            var runeCardType = RuneView.RuneItem.RuneCardType;

            // The sell price comes from ConstantData indexed by the rune's rarity as an int; the
            // label's parent table is laid out again because the label width may change.
            _sellPrice.text = ConstantData.GetPriceForSellRune((int)RuneView.RuneItem.CardInstance.Upgrades.Rarity).ToString();
            _sellPrice.gameObject.GetComponentInParent<UITable>().Reposition();

            _runesPanel = runesPanel;
            _btnRemove.SetActive(false);
            _btnSell.SetActive(true);
            _btnInsert.SetActive(true);
            var cardInstance = RuneView.RuneItem.CardInstance;
            UpdateRuneInfo(cardInstance);

            Ui.MissClickController.ControlledObject = this;

            // Insert is clickable only when the panel has a free slot of the rune's slot type, the
            // rune's category fits the panel, and InfocardHelpers allows this rune and rarity for
            // the card open in the infocard window.
            _btnInsert.GetComponent<UIButtonAnimator>().Active = 
                _runesPanel.HasFreeSlotForRune(runeCardType.Slot, false) &&
                _runesPanel.IsRuneForThisCategory(runeCardType.Category) &&
                InfocardHelpers.IsRuneAvailable(runeCardType, (int)cardInstance.Upgrades.Rarity,
                Ui.Get<WindowController>().NewInfocard.CardInstance);

            // Lays out the buttons table again one frame later, after the activation changes made
            // during this call.
            StartCoroutine(DelayedReposition());
        }

        private void UpdateRuneInfo(ICardInstance runeInstance) 
        {
            FillText(runeInstance);
            FillRarity(runeInstance);

            InitRune(runeInstance);

            // The merge button is shown only for rarity values below 6. When shown, it is
            // clickable only if the collection holds enough runes to merge with this one.
            var hasMergeFaze = (int)runeInstance.Upgrades.Rarity < 6;
            _btnMerge.SetActive(hasMergeFaze);
            if (hasMergeFaze)
            {
                var haveEnoughRunesForMerge = Core.PlayerProfile.Collection.HaveEnoughRunesForMerge(runeInstance);
                _btnMerge.GetComponent<UIButtonAnimator>().Active = haveEnoughRunesForMerge;
            }
            _buttonsTable.Reposition();
        }

        private IEnumerator DelayedReposition()
        {
            yield return null;

            _buttonsTable.Reposition();
        }

        private void InitRune(ICardInstance cardInstance)
        {
            // The preview is created once under _runePoint and reused; later calls only
            // re-initialise it with the new card.
            if (_runeItem == null)
            {
                var runeItem = NGUITools.AddChild(_runePoint, _runePrefab.gameObject);
                _runeItem = runeItem.GetComponent<RuneItemView>();
                _runeItem.gameObject.SetActive(true);
            }

            _runeItem.Init(cardInstance, false, false);
        }

        private void FillText(ICardInstance cardInstance)
        {
            _runeName.text = TextManager.ParseAndFormat(cardInstance.CardType.TitleKey);
            _runeName.color = UiUtils.GetTextEvolColor(cardInstance.CardType.BaseRarity);
            _runeDescription.text = TextManager.ParseAndFormat(cardInstance.CardType.DescriptionKey,
                Contexts.GetRuneContext(cardInstance, Ui.Get<WindowController>().NewInfocard.CardInstance));
        }

        private void FillRarity(ICardInstance cardInstance)
        {
            // Indexes 0 through 6, so _rarityStars needs at least seven entries. Stars up to and
            // including the rarity value are lit: rarity 2 lights stars 0, 1 and 2 and hides 3 to
            // 6.
            for (int rarity = 0; rarity <= 6; rarity++)
            {
                _rarityStars[rarity].SetActive(rarity <= (int)cardInstance.Upgrades.Rarity);
            }
            _starsTable.Reposition();
        }

        void OnEnable()
        {
            _buttonsTable.Reposition();
        }

        private void OnDisable()
        {
            // Unregisters as the miss-click target and drops both views, so a hidden panel keeps
            // no stale socket or rune reference.
            Ui.MissClickController.ControlledObject = null;
            Clear();
        }

        public void Clear()
        {
            RuneView = null;
            SocketItemView = null;
        }

        public void MissClick()
        {
            // A touch on nothing, or on an object named "Background" on this panel's layer,
            // deselects the rune. A "Background" object on another layer is ignored, and so is any
            // object with another name.
            var target = UICamera.currentTouch.current;
            if ((target == null || target.name == "Background"))
            {
                if (target != null && target.layer != gameObject.layer)
                {
                    return;
                }
                _runesPanel.DeselectActiveRune();
            }
        }

        public void ForceReset()
        {
        }

        public GameObject GObject
        {
            get
            {
                return gameObject;
            }
        }
    }
}
