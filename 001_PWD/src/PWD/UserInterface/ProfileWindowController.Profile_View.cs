/*
 * Shows the player's name, level, experience bar, rating, ID, subscription overlay, country flag
 * and avatar on the profile window. Each setter writes straight to its widget. SetPlayerName
 * shortens names that the label cannot fit. SetAvatar switches between a bundled avatar texture
 * and a directly supplied texture. It also marks the bundle as persistent in the texture cache, or
 * releases that mark when the bundle is cleared.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface
{
    public class ProfileFrameView : CommonView
    {
        public event Action<CommonView> OnChangeNameEvent;

        [SerializeField] protected UILabel playerNameText;
        [SerializeField] protected UILabel playerLevelText;
        [SerializeField] protected UILabel playerExpText;
        [SerializeField] protected UILabel playerRatingText;
        [SerializeField] protected UILabel playerIdText;
        [SerializeField] protected GameObject subscriptionOverlayObj;
        [SerializeField] protected BundledUITexture genericAvatarTexture;
        [SerializeField] protected UITexture steamAvatarTexture;
        [SerializeField] protected UIAtlasedSprite expFillImage;
        [SerializeField] protected LocationView countryFlagView;

        public void SetPlayerName(string value)
        {
            this.playerNameText.text = value;
            // processedText is what the label can actually show, and it differs from value when
            // the name was cut to fit.
            var text = this.playerNameText.processedText;
            if (value.Equals(text, StringComparison.Ordinal) == false)
            {
                // Replaces the last visible character with an ellipsis. If "Alexander" is shown as
                // "Alexand", the label becomes "Alexan...".
                text = text.Substring(0, text.Length - 1) + "...";
                this.playerNameText.text = text;
            }
            
        }

        public void SetPlayerLevel(string value)
        {
            this.playerLevelText.text = value;
        }

        public void SetPlayerExp(string value, float fill)
        {
            this.playerExpText.text = value;
            this.expFillImage.fillAmount = fill;
        }

        public void SetPlayerRating(string value)
        {
            this.playerRatingText.text = value;
        }

        public void SetPlayerId(string value)
        {
            this.playerIdText.text = value;
        }

        public void SetSubscription(bool active)
        {
            this.subscriptionOverlayObj.SetActive(active);
        }

        public void SetAvatar(string textureName, Texture texture)
        {
            // With no texture name, a supplied texture goes to the second widget. With no texture
            // either, the generic widget is shown.
            if (string.IsNullOrEmpty(textureName))
            {
                this.genericAvatarTexture.gameObject.SetActive(texture == null);
                this.steamAvatarTexture.gameObject.SetActive(texture != null);
                this.steamAvatarTexture.mainTexture = texture;
                // Any bundle loaded earlier is unmarked as persistent in the cache and cleared
                // from the generic widget.
                if (string.IsNullOrEmpty(this.genericAvatarTexture.BundleName) == false)
                {
                    Core.TextureCache.MarkAsPersistent(this.genericAvatarTexture.BundleName, false);
                    this.genericAvatarTexture.SetTexture(null);
                }
            }
            else
            {
                this.genericAvatarTexture.gameObject.SetActive(true);
                this.steamAvatarTexture.gameObject.SetActive(false);
                // A bundle is loaded only when none is set yet, so a different name is ignored
                // until an empty-name call clears the current one.
                if (string.IsNullOrEmpty(this.genericAvatarTexture.BundleName))
                {
                    this.genericAvatarTexture.SetTexture(textureName);
                    Core.TextureCache.MarkAsPersistent(this.genericAvatarTexture.BundleName, true);
                }
            }
        }

        public void SetCountryFlag(string value)
        {
            this.countryFlagView.Init(value);
        }

        public void OnChangeNameClick()
        {
            this.InvokeInputEvent(this.OnChangeNameEvent, this);
        }
    }
}
