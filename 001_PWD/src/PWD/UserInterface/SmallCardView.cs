/*
 * Renders one card instance as a compact tile. SetCardType stores the card and view mode, shows
 * its small image, lights one base-rarity frame and a run of evolution stars, and shows a count
 * label only when the count is above one. Clear hides all of these and drops the card, so the same
 * view can be filled again later. ShowChance, Desaturate and the count label are skipped when
 * their serialized references are not set. OnCardClick passes the click to the OnClick handler, if
 * one is set.
 */
using System;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class SmallCardView : MonoBehaviour
    {
        public enum Mode
        {
            None,
            VictoryScreen,
            SkipShopAnimation
        }

        [SerializeField]
        private UIAtlasedSprite _icon;

        [SerializeField]
        private GameObject[] _baseRaritySprites;

        [SerializeField]
        private GameObject[] _starsEvol;

        [SerializeField]
        private UILabel _countLabel;

        [SerializeField]
        private GameObject _chanceRoot;

        [SerializeField]
        private UILabel _chanceLabel;

        [SerializeField]
        private UIWidget _tintWidget;

        /// <summary>
        /// This is a plain delegate field, not an event, so assigning it replaces any earlier
        /// handler; TakeCardWindow assigns it in its Awake.
        /// </summary>
        public Action<SmallCardView> OnClick;

        public ICardInstance CardInstance { get; private set; }

        public Mode ViewMode { get; private set; }

        public void SetCardType(ICardInstance card, Mode mode = Mode.None)
        {
            CardInstance = card;
            ViewMode = mode;

            _icon.gameObject.SetActive(true);
            _icon.SetSpriteName(card.CardType.SmallImage);

            // Clamps the rarity to the last frame, so a rarity beyond the array still shows a
            // frame: rarity 7 with 5 frames lights frame 4. A negative rarity matches no index and
            // lights no frame.
            int baseRarity = Mathf.Min(card.CardType.BaseRarity, _baseRaritySprites.Length - 1);
            for (int i = 0; i < _baseRaritySprites.Length; i++)
            {
                _baseRaritySprites[i].SetActive(i == baseRarity);
            }

            for (int i = 0; i < _starsEvol.Length; i++)
            {
                // Star i is lit when the upgrade rarity is at least i, so rarity 0 lights the
                // first star and rarity 2 lights stars 0 to 2.
                _starsEvol[i].SetActive((int)card.Upgrades.Rarity >= i);
            }

            if (_countLabel != null)
            {
                // Shards show their shard count; other cards show the resource amount truncated to
                // an int, or 0 when there is no resource. The label is hidden for counts of 0 or
                // 1.
                int count = card.IsShard ? card.ShardsCount : card.Resource != null ? (int)card.Resource.Amount : 0;
                _countLabel.gameObject.SetActive(count > 1);
                _countLabel.text = count.ToString();
            }
        }

        public void Clear()
        {
            CardInstance = null;
            _icon.gameObject.SetActive(false);
            foreach (var go in _baseRaritySprites)
            {
                go.SetActive(false);
            }

            foreach (var go in _starsEvol)
            {
                go.SetActive(false);
            }

            if (_countLabel != null)
            {
                _countLabel.gameObject.SetActive(false);
            }
        }

        public void ShowChance(bool show, float chance = 0f)
        {
            if (_chanceRoot == null)
            {
                return;
            }

            _chanceRoot.SetActive(show);
            if (show)
            {
                // The chance is a fraction, so 0.256 is shown as "26%".
                _chanceLabel.text = string.Format("{0}%", Mathf.RoundToInt(chance * 100f));
            }
        }

        public void Desaturate(bool desaturate)
        {
            if (_tintWidget != null)
            {
                _tintWidget.color = desaturate ? Color.gray : Color.white;
            }
        }

        public void OnCardClick()
        {
            if (OnClick != null)
            {
                OnClick(this);
            }
        }
    }
}
