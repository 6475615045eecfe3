/*
 * Card-type cell holding a card, its type id and display parts; OnClick and OnPress forward to
 * callback and OnPressCallback when these are set, passing the view and the press state.
 */
using System;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class CardTypeItemView : MonoBehaviour
    {
        public BundledUITexture sptire;

        public UIWidget CardEvol;

        public GameObject Lock;

        [SerializeField]
        private GameObject _shard;

        [SerializeField]
        private UIWidget _shardRarity;

        public ICardInstance Card;

        public string CardTypeId;

        public Action<CardTypeItemView> callback;

        public Action<CardTypeItemView, bool> OnPressCallback;

        /// <summary>
        /// The shard marker follows isShard; rarity only recolors the shard tint while a shard is
        /// shown and is ignored otherwise.
        /// </summary>
        public void EnableShard(bool isShard, int rarity)
        {
            _shard.SetActive(isShard);
            if (isShard)
            {
                _shardRarity.color = UiUtils.GetBackgroundRarityColor(rarity);
            }
        }

        private void OnClick()
        {
            if (callback != null)
            {
                callback(this);
            }
        }

        private void OnPress(bool down)
        {
            if (OnPressCallback != null)
            {
                OnPressCallback(this, down);
            }
        }
    }
}
