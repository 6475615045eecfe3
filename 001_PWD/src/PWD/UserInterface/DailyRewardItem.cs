/*
 * One day's cell in the daily reward grid. It shows either a reward view or a random-loot icon,
 * toggles the claimed and selected overlays, and plays claim animations. PlayClaim enables the
 * animator and sets PlayingClaim; ShowRandom disables the animator and clears the flag, so the
 * owning window can tell whether a claim animation is already running. Clicks go to OnClickEvent
 * subscribers through InvokeInputEvent.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface
{
    public class DailyRewardItem : CommonView
    {
        [SerializeField]
        protected GMEventRewardView rewardView;
        [SerializeField]
        protected UIAtlasedSprite randomLootIcon;
        [SerializeField]
        protected GameObject selectionOverlay;
        [SerializeField]
        protected GameObject claimOverlay;
        [SerializeField]
        protected Animator claimAnimator;

        public GMEventRewardView RewardView { get { return rewardView; } }
        public ICardInstance Card { get; private set; }
        public event Action<CommonView> OnClickEvent;

        public bool PlayingClaim { get; private set; }

        public void PlayClaim(string stateName)
        {
            claimOverlay.SetActive(true);
            selectionOverlay.SetActive(true);
            claimAnimator.enabled = true;
            // A normalized time of 0 starts the named state from its beginning, even when it is
            // already playing.
            claimAnimator.Play(stateName, -1, 0);
            PlayingClaim = true;
        }

        public void ShowRandom(string iconName)
        {
            claimAnimator.enabled = false;
            PlayingClaim = false;
            // A null or empty icon name shows the regular reward view and hides the icon.
            // Otherwise the reward view is hidden and the icon shows the named sprite.
            if (string.IsNullOrEmpty(iconName))
            {
                rewardView.Visible = true;
                randomLootIcon.gameObject.SetActive(false);
            }                
            else
            {
                rewardView.Visible = false;
                randomLootIcon.gameObject.SetActive(true);
                randomLootIcon.SetSpriteName(iconName);
            }            
        }

        public void SetState(bool claimed, bool selected)
        {
            claimOverlay.SetActive(claimed);
            selectionOverlay.SetActive(selected);
            // The reward view is unlocked on every call, whatever the flags are.
            rewardView.SetLock(false);
        }

        public void OnClick()
        {
            InvokeInputEvent(OnClickEvent, this);
        }
    }
}
