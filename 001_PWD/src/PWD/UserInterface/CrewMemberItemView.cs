/*
 * Shows one crew card as an icon with a new-item mark and a selection glow. Init must run first
 * with a Crew instance; it loads the icon texture, shows the mark from IsNew and starts
 * unselected. SetViewMode toggles the glow and picks the animator state. OnClick clears the new
 * flag, plays a click sound and calls the callback given to SetOnClick.
 */
using System;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class CrewMemberItemView : MonoBehaviour
    {
        public enum ViewMode
        {
            WithoutGlow,
            Selected
        }

        [SerializeField] private BundledUITexture _icon;
        [SerializeField] private UIAtlasedSprite _glowIcon;
        [SerializeField] private Animator     _animController;
        [SerializeField] private GameObject   _newMark;

        private string _iconName;
        private Action<CrewMemberItemView> _onClick;

        public RuneCardType RuneCardType { get; private set; }

        public ICardInstance CardInstance { get; private set; }
        
        public GameObject Icon { get { return _icon.gameObject; } }

        public void Init(ICardInstance cardInstance)
        {
            // The instance is stored before the kind check, so a non-crew instance stays assigned
            // even though its icon and mark are never set up.
            CardInstance = cardInstance;
            if (CardInstance.Kind != CardInstanceKind.Crew)
            {
                Log.Error(LogChannels.Ui, "CrewMemberItemView. CardInstance must be Crew!");
                return;
            }
            LoadIcons();
            _newMark.SetActive(CardInstance.IsNew);
            SetViewMode(ViewMode.WithoutGlow);
        }

        private void LoadIcons()
        {
            _iconName = UiUtils.GetCrewTextureName(CardInstance);
            _icon.SetSpriteName(_iconName);
            _icon.ForceRedraw();
        }

        public void SetViewMode(ViewMode mode)
        {
            _glowIcon.gameObject.SetActive(mode == ViewMode.Selected);
            _animController.Play(mode ==  ViewMode.Selected ? "HeroSelected" : "Static");
        }

        public void SetOnClick(Action<CrewMemberItemView> onClick)
        {
            _onClick = onClick;
        }

        public void OnClick()
        {
            // Clicks before Init are ignored.
            if (CardInstance == null)
                return;
            if (CardInstance.IsNew)
            {
                // The profile collection clears the flag, and the mark is then refreshed from
                // IsNew rather than simply hidden.
                Core.PlayerProfile.Collection.SetCardNotNew(CardInstance);
                _newMark.SetActive(CardInstance.IsNew);
            }
            Ui.PlaySound("ui_click_1");
            if (_onClick != null)
                _onClick(this);
        }
    }
}
