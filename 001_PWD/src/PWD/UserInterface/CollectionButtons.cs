/*
 * Drives the action buttons on the collection screen. Each ButtonComponent groups a view mode, a
 * button type and an animator with several lists of objects and a Locker object. Clicks route to
 * ShowInfoCard with a view mode, and Runes and Evolve do so only after the matching unlock. The
 * panel appears and disappears through named animation clips.
 */
using System;
using System.Collections.Generic;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class CollectionButtons : UIControllerSubordinate<CommonUiController>
    {
        [Serializable]
        public class ButtonComponent
        {
            public NewInfocard.ViewMode Mode;
            public NewInfocard.Buttons BType;
            public UIButtonAnimator Animator;
            public List<UnityEngine.GameObject> Active;
            public List<UnityEngine.GameObject> Deactevated;
            public List<UnityEngine.GameObject> DisableOnLock;
            public UnityEngine.GameObject Locker;
        }

        [UnityEngine.SerializeField]
        public List<ButtonComponent> _buttons;

        public void ApplySelection(NewInfocard.ViewMode mode)
        {
        }

        public void ResetSelection()
        {
            // Returns every button to its normal state by hiding the objects in Active and showing
            // the objects in Deactevated.
            foreach (var element in _buttons)
            {
                foreach (var deac in element.Active)
                {
                    deac.SetActive(false);
                }
                foreach (var active in element.Deactevated)
                {
                    active.SetActive(true);
                }
            }
        }

        public void ClickInfo()
        {
            ShowInfoCard(NewInfocard.ViewMode.Info);
        }
        public void ClickFuse()
        {
            ShowInfoCard(NewInfocard.ViewMode.Fuse);
        }
        public void ClickRunes()
        {
            // When the feature is locked, the click does nothing and shows no message.
            if (!Core.PlayerProfile.IsUnlocked(GameBonus.UnlockRunes))
                return;

            ShowInfoCard(NewInfocard.ViewMode.Runes);
        }
        public void ClickEvol()
        {
            if (!Core.PlayerProfile.IsUnlocked(GameBonus.UnlockEvolve))
                return;

            ShowInfoCard(NewInfocard.ViewMode.Evolve);
        }

        public void ShowInfoCard()
        {
        }

        public void ShowInfoCard(NewInfocard.ViewMode mode)
        {
        }

        public void ShowLockTooltip(UnityEngine.GameObject btn)
        {
        }

        public void HideStatTooltip()
        {
            Ui.Get<ModalController>().Tooltip.Hide();
        }

        public void ShowAnimated()
        {
            // Needs an Animation component on this object holding clips named show_buttons and
            // hide_buttons. Without that component, GetComponent returns null and the call fails
            // with a null reference.
            GetComponent<UnityEngine.Animation>().Play("show_buttons");
        }

        public void HideAnimated()
        {
            GetComponent<UnityEngine.Animation>().Play("hide_buttons");
        }
    }
}
