/*
 * Fills the player profile button: avatar, level, name, experience fill and boost status.
 * SetAvatar with no argument cancels any pending download and shows the default avatar. SetAvatar
 * with a URL first does that reset, then starts a download coroutine. If the download succeeds,
 * the coroutine swaps in the loaded texture.
 */
using System;
using System.Collections;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class PlayerProfileButtonView : MonoBehaviour
    {
        [SerializeField]
        private UITexture _avatar;

        [SerializeField]
        private GameObject _defaultAvatar;

        [SerializeField]
        private UILabel _levelLabel;

        [SerializeField]
        private UILabel _nameLabel;

        [SerializeField]
        private UIBasicSprite _expFill;

        [SerializeField]
        private GameObject _boostActive;

        [SerializeField]
        private UILabel _boostTimeLabel;

        public Transform ratingIndicatorRoot;

        public Transform expIndicatorRoot;

        public void SetAvatar()
        {
            // Stopping coroutines here cancels an earlier download that could otherwise finish
            // later and overwrite the avatar.
            StopAllCoroutines();
            _avatar.gameObject.SetActive(false);
            _defaultAvatar.SetActive(true);
        }

        public void SetAvatar(string url)
        {
            SetAvatar();
            // Unity cannot start coroutines on an inactive object, so an inactive button just
            // keeps the default avatar.
            if (!string.IsNullOrEmpty(url) && gameObject.activeInHierarchy)
            {
                StartCoroutine(LoadAvatar(url));
            }
        }

        private IEnumerator LoadAvatar(string url)
        {
            var www = new WWW(url);
            yield return www;

            // On any error or a missing texture, the default avatar set by SetAvatar stays
            // visible.
            if (string.IsNullOrEmpty(www.error) && www.texture != null)
            {
                _avatar.mainTexture = www.texture;
                _avatar.gameObject.SetActive(true);
                _defaultAvatar.SetActive(false);
            }
        }

        public void SetLevel(int level)
        {
            _levelLabel.text = level.ToString();
        }

        public void SetPlayerName(string playerName)
        {
            _nameLabel.text = playerName;
        }

        public void SetExpFill(float fill)
        {
            _expFill.fillAmount = fill;
        }

        public void SetBoostStatus(bool active, TimeSpan remaining)
        {
            _boostActive.SetActive(active);
            // The time label is only refreshed while the boost is active. When the boost is
            // inactive, its container is hidden anyway.
            if (active)
            {
                _boostTimeLabel.text = UiUtils.LocalizeTimeSpan(remaining);
            }
        }
    }
}
