/*
 * Shows one crew card in a panel, fed either by a crew list item or by a cabin slot. Both Show
 * overloads check that the card is Crew, then fill the name, stars and portrait, and register the
 * panel with the miss-click controller. Hiding deactivates the object, and OnDisable then drops
 * that registration and forgets the list item. Insert mode and the button layout from SetMode are
 * tracked apart from the shown card.
 */
using System.Collections;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class SelectedCrewMemberView : MonoBehaviour, IDismissOnMissClick
    {
        [SerializeField]
        private UILabel _memberName;
        [SerializeField]
        private UILabel _memberDescription;
        [SerializeField]
        private UILabel _memberLoreDescription;
        [SerializeField]
        private GameObject[] _rarityStars;
        [SerializeField]
        private GameObject _memberPoint;
        [SerializeField]
        private BundledUITexture _memberPortrait;
        [SerializeField]
        private GameObject _btnRemove;
        [SerializeField]
        private GameObject _notificationLabel;
        [SerializeField]
        private GameObject _btnInsert;
        [SerializeField]
        private GameObject _btnCancel;
        [SerializeField]
        private UITable _starsTable;

        public bool IsInsertMode { get; private set; }

        public CrewMemberItemView MemberView { get; private set; }
        public CabinItemView CabinView { get; private set; }

        public void Show(CrewMemberItemView memberView)
        {
            // A null item hides the panel, and OnDisable then clears MemberView.
            if (memberView == null)
            {
                Hide();
                return;
            }

            gameObject.SetActive(true);
            MemberView = memberView;
            // For a non-Crew card, the panel is already active and MemberView is already replaced,
            // but the panel is not registered with the miss-click controller.
            if (MemberView.CardInstance.Kind == CardInstanceKind.Crew)
            {
                UpdateCrewMemberInfo(MemberView.CardInstance);
            }
            else
            {
                Log.Error(LogChannels.Ui, "MemberView. CardInstance must be Crew!");
                return;
            }

            Ui.MissClickController.ControlledObject = this;
            // Unity cannot start a coroutine on an inactive object, so SetActive must run first.
            StartCoroutine(DelayedReposition());
        }

        public void Show(CabinItemView cabinView)
        {
            // A cabin slot view may hold no card, so both the view and its card are checked.
            if (cabinView == null || cabinView.CardInstance == null)
            {
                Hide();
                return;
            }

            gameObject.SetActive(true);
            CabinView = cabinView;
            if (CabinView.CardInstance.Kind == CardInstanceKind.Crew)
            {
                UpdateCrewMemberInfo(CabinView.CardInstance);
            }
            else
            {
                Log.Error(LogChannels.Ui, "MemberView. CardInstance must be Crew!");
                return;
            }

            Ui.MissClickController.ControlledObject = this;
            StartCoroutine(DelayedReposition());
        }

        public void Hide()
        {
            // Deactivating runs OnDisable, which releases the miss-click registration and clears
            // MemberView.
            gameObject.SetActive(false);
        }

        public void UpdateCrewMemberInfo(ICardInstance cardInstnce)
        {
            FillText(cardInstnce);
            FillRarity(cardInstnce);
            SetPortrait(cardInstnce);
        }

        private IEnumerator DelayedReposition()
        {
            yield return null;
        }

        private void FillText(ICardInstance cardInstance)
        {
            _memberName.text = TextManager.ParseAndFormat(cardInstance.CardType.TitleKey);
            _memberName.color = UiUtils.GetTextEvolColor(cardInstance.CardType.BaseRarity);
            if (_memberLoreDescription != null)
            {
                // The lore key is the description key plus "_lore", so "crew_a_desc" becomes
                // "crew_a_desc_lore".
                _memberLoreDescription.text = TextManager.ParseAndFormat(string.Format("{0}_{1}",
                    cardInstance.CardType.DescriptionKey, "lore"));
            }
            // The description depends on the ship's HeroEfficiency talent level, so the same card
            // reads differently as that talent grows.
            var level = Core.PlayerProfile.ShipManager.GetTalentLevel(ShipTalentType.HeroEfficiency);
            _memberDescription.text = TextManager.LocalizeCrewDescription(cardInstance.CardType.DescriptionKey,
                (cardInstance as RegularCardInstance).TypeId, level);
        }

        private void FillRarity(ICardInstance cardInstance)
        {
            // Star i is lit when i is at most the card's rarity, so rarity ordinal 2 lights stars
            // 0, 1 and 2 and hides the rest.
            for (int i = 0; i <= CardRarity.Final; ++i)
            {
                _rarityStars[i].SetActive(i <= (int) cardInstance.Upgrades.Rarity);
            }
            // The table is laid out again after the toggles so that the lit stars line up.
            _starsTable.Reposition();
        }

        private void SetPortrait(ICardInstance cardInstance)
        {
            if (_memberPortrait == null)
            {
                return;
            }
            string crewTextureName = UiUtils.GetCrewTextureName(cardInstance);
            _memberPortrait.SetSpriteName(crewTextureName);
            _memberPortrait.ForceRedraw();
        }

        private void OnEnable()
        {
        }

        private void OnDisable()
        {
            // The null check lets the panel be disabled while no controller is available.
            if (Ui.MissClickController != null)
            {
                Ui.MissClickController.ControlledObject = null;
            }

            // After this, TurnOnInsertMode does nothing until a list item is shown again.
            Clear();
        }

        public void Clear()
        {
            MemberView = null;
        }

        public void MissClick()
        {
            GameObject go = UICamera.currentTouch.current;
            if (go != null && go.name != "Background")
            {
                if (go != null && go.layer != gameObject.layer)
                {
                    return;
                }
            }
        }

        public void ForceReset()
        {
        }

        /// <summary>
        /// Gives the miss-click controller the panel's GameObject.
        /// </summary>
        public GameObject GObject
        {
            get { return gameObject; }
        }

        public void TurnOnInsertMode()
        {
            // Insert mode can only start while a crew list item is shown.
            if (MemberView == null)
            {
                return;
            }
            IsInsertMode = true;
        }

        public void TurnOfInsertMode()
        {
            IsInsertMode = false;
            if (MemberView != null)
            {
                // Leaving insert mode refreshes the panel from the stored list item.
                Show(MemberView);
            }
        }

        /// <summary>
        /// Each control is shown only for its matching movement, so Replace hides all three.
        /// InsertDisabled shows the insert button with its animator inactive. The insert button
        /// must carry a UIButtonAnimator, or GetComponent returns null and the assignment throws.
        /// </summary>
        internal void SetMode(CrewMovementType movement)
        {
            if (_btnRemove != null)
            {
                _btnRemove.SetActive(movement == CrewMovementType.Remove);
            }
            if (_notificationLabel != null)
            {
                _notificationLabel.SetActive(movement == CrewMovementType.MissingCrew ||
                                             movement == CrewMovementType.MissingCabin);
            }
            if (_btnInsert != null)
            {
                _btnInsert.SetActive(movement == CrewMovementType.Insert || movement == CrewMovementType.InsertDisabled);
                _btnInsert.GetComponent<UIButtonAnimator>().Active = movement == CrewMovementType.Insert;
            }
        }

        public enum CrewMovementType
        {
            Insert,
            InsertDisabled, 
            Replace,
            Remove,
            MissingCabin,
            MissingCrew
        }
    }
}
