/*
 * Turns a loot id into a preview card and paints it onto a reward slot view. The first request for
 * an id asks the player's loot system for one card with a temporary currency action, then resolves
 * the sprites, colour and offset for its kind into a per-id cache entry; later requests reuse that
 * entry. FillRewardView holds the view and the entry in instance fields only for the length of one
 * call and dispatches on card kind to a filler that sets every part except the lock. The static
 * task and roll helpers then adjust lock and counter, and CacheClear drops all entries and
 * memoized strings.
 */
using System;
using System.Collections.Generic;
using SharedTypes;
using UnityEngine;
using BELVANEX;

namespace PWD.UserInterface
{
    public class GMEventRewardViewModel
    {




        /// <summary>
        /// Meaningful only during FillRewardView; outside it they hold null and an empty entry.
        /// </summary>
        private GMEventRewardView _view;
        private CacheItem _data;

        private readonly Dictionary<string, CacheItem> _cache = new Dictionary<string, CacheItem>();
        /// <summary>
        /// Maps a final display count to its "x{count}" text so resource rewards reuse the same
        /// string.
        /// </summary>
        private readonly Dictionary<int, string> _countStringCache = new Dictionary<int, string>();

        /// <summary>
        /// Read-only lookup: returns null for an empty id, an id never added, or an id whose
        /// generation produced no card; it never generates.
        /// </summary>
        public ICardInstance CacheGet(string lootId)
        {
            if (string.IsNullOrEmpty(lootId)) { return null; }

            CacheItem cacheItem;
            if (_cache.TryGetValue(lootId, out cacheItem))
            {
                return cacheItem.card;
            }
            return null;
        }
        
        /// <summary>
        /// Empty ids are ignored, and an id already cached is not regenerated because FillCache
        /// returns early.
        /// </summary>
        public void CacheAdd(string lootId)
        {
            if (string.IsNullOrEmpty(lootId))
            {
                return;
            }

            FillCache(lootId);
        }
        
        public void CacheClear()
        {
            _cache.Clear();
            _countStringCache.Clear();
        }
        
        
        /// <summary>
        /// Both arguments are required and throw ArgumentNullException otherwise. If the entry has
        /// no card the view is left untouched. The fields are reset afterwards so the view is not
        /// retained between calls.
        /// </summary>
        public void FillRewardView(GMEventRewardView view, string lootId)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            if (string.IsNullOrEmpty(lootId))
            {
                throw new ArgumentNullException("lootId");
            }

            _view = view;

            _data = GetData(lootId);
            if (_data.card != null) 
            {
                FillCardView(); 
            }

            _data = new CacheItem();
            _view = null;
        }
        
        /// <summary>
        /// Only applies the lock state and hides the counter.
        /// </summary>
        public static void FillRollRewardView(GMEventRewardView view, bool locked, int left)
        {
            view.SetLock(locked);
            view.SetCounter(false);
        }

        /// <summary>
        /// Call after FillRewardView, since that hides the counter. The lock shows only when the
        /// task is both ready and taken. The counter shows while not ready and total is positive,
        /// clamped to total: count 7 of 5 reads "5/5", count 2 of 5 reads "2/5", and in that case
        /// the multiplier is hidden.
        /// </summary>
        public static void FillTaskRewardView(GMEventRewardView view, bool ready, bool taken, int count, int total)
        {
            view.SetLock(ready && taken);

            if (ready || total <= 0)
            {
                view.SetCounter(false);
            }
            else
            {
                string value = string.Format("{0}/{1}", count > total ? total : count, total);
                view.SetCounter(true, value);
                view.SetMultiplier(false);
            }
        }

        
        
        /// <summary>
        /// Generates on a miss and looks up again. FillCache stores an entry even when no card was
        /// generated, so such an id yields an entry with a null card and is not retried until
        /// CacheClear.
        /// </summary>
        private CacheItem GetData(string lootId)
        {
            CacheItem cacheItem;
            if (_cache.TryGetValue(lootId, out cacheItem))
            {
                return cacheItem;
            }

            CacheAdd(lootId);
            
            if (_cache.TryGetValue(lootId, out cacheItem))
            {
                return cacheItem;
            }

            Log.Error(LogChannels.UI, "Can't cache loot ID: {0}", lootId);

            return new CacheItem();
        }

        /// <summary>
        /// Kinds other than the five listed paint nothing but still hide the counter, which every
        /// path ends with.
        /// </summary>
        private void FillCardView()
        {
            switch (_data.kind)
            {
                case CardInstanceKind.Magic:
                case CardInstanceKind.Tower:
                case CardInstanceKind.Crew:
                    FillCollectibleCardView();
                    break;
                
                case CardInstanceKind.Rune:
                    FillRuneCardView();
                    break;
                
                case CardInstanceKind.Resource:
                    FillResourceCardView();
                    break;
            }

            _view.SetCounter(false);
        }

        /// <summary>
        /// Star count is upgrade rarity plus one, so rarity 0 shows one star; foil shows when the
        /// base foil level is above zero. Shard cards add a multiplier with the shard count, e.g.
        /// 15 shards gives "x15".
        /// </summary>
        private void FillCollectibleCardView()
        {
            var card = _data.card;
            var shards = card.IsShard;

            _view.SetIconSprite(true, _data.icon);

            _view.SetRune(false);

            _view.SetRarityBorder(true, card.CardType.BaseRarity);
            _view.SetShards(shards);
            _view.SetStars(true, (card.CardType.BaseFoilLevel > 0), (int)card.Upgrades.Rarity + 1);
            _view.SetTop(false);

            if (shards)
            {
                string multiplierText = string.Format("x{0}", card.ShardsCount.ToString());
                _view.SetMultiplier(true, multiplierText);
            }
            else
            {
                _view.SetMultiplier(false);
            }
        }

        /// <summary>
        /// The entry's runeIcon sprite is passed as the stone, and its icon, which FillRuneCache
        /// fills with the category sprite, becomes the rune symbol.
        /// </summary>
        private void FillRuneCardView()
        {
            _view.SetIconSprite(false);

            _view.SetRune(true, _data.runeIcon, _data.runeGlow, _data.icon, _data.runeColor, _data.runeOffset);

            _view.SetRarityBorder(false);
            _view.SetShards(false);
            _view.SetStars(false);

            _view.SetMultiplier(false);
            _view.SetTop(false);
        }

        /// <summary>
        /// The amount is truncated to int, then boost-hour amounts of a day or more are shown in
        /// whole days by integer division: 48 gives x2, 30 gives x1, while 12 stays x12.
        /// </summary>
        private void FillResourceCardView()
        {
            _view.SetIconSprite(true, _data.icon);
            _view.SetRune(false);

            _view.SetRarityBorder(false);
            _view.SetShards(false);
            _view.SetStars(false);

            var resource = _data.card.Resource;
            int count = (int) resource.Amount;
            if (resource.Type.Type == ResourceTypes.BoostHour && count >= 24)
            {
                count /= 24;
            }
            
            string multiplierText;
            if (!_countStringCache.TryGetValue(count, out multiplierText))
            {
                multiplierText = string.Format("x{0}", count);
                _countStringCache[count] = multiplierText;
            }
            _view.SetMultiplier(true, multiplierText);
            _view.SetTop(false);
        }

        /// <summary>
        /// Only the first card of a one-card generation is kept. Collectible kinds need only their
        /// small image; runes and resources use helpers that take the entry by ref, because
        /// CacheItem is a struct and would otherwise be changed as a copy. The entry is stored even
        /// if nothing was generated.
        /// </summary>
        private void FillCache(string lootId)
        {
            if (_cache.ContainsKey(lootId))
            {
                return;
            }

            CacheItem info = new CacheItem();
            List<LootGenerationResult> resultList = Core.PlayerProfile.LootSystem.GenerateCards(lootId, 1, CurrencyAction.Temporary);
            if (resultList.Count > 0)
            {
                info.card = resultList[0].CardInstance;
                info.kind = info.card.Kind;
                
                switch (info.kind)
                {
                    case CardInstanceKind.Magic:
                    case CardInstanceKind.Tower:
                    case CardInstanceKind.Crew:
                        info.icon = AtlasDataManager.GetCommonSprite(info.card.CardType.SmallImage);
                        break;

                    case CardInstanceKind.Rune:
                        FillRuneCache(ref info);
                        break;
                    
                    case CardInstanceKind.Resource:
                        FillResourceCache(ref info);
                        break;
                }
            }

            _cache[lootId] = info;
        }

        /// <summary>
        /// If the card type is not a RuneCardType the entry keeps null sprites and a default
        /// colour. The ForMagic flag selects the magic or normal rune and glow textures for the
        /// slot, and is masked out so the remaining category bits choose the category texture. The
        /// tint comes from the card's upgrade rarity.
        /// </summary>
        private static void FillRuneCache(ref CacheItem cacheItem)
        {
            var cardType = cacheItem.card.CardType as RuneCardType;
            if (cardType == null)
            {
                return;
            }
            
            bool isMagicRune = cardType.Category.HasFlag(UseCategories.ForMagic);
            UseCategories categoryOnly = cardType.Category & ~UseCategories.ForMagic;
            string categoryName = UiUtils.GetRuneCatregoryTextureName(categoryOnly);
            string runeName = UiUtils.GetRuneTextureName(isMagicRune, cardType.Slot);
            string glowName = UiUtils.GetRuneGlowTextureName(isMagicRune, cardType.Slot);

            cacheItem.icon = AtlasDataManager.GetCommonSprite(categoryName);
            cacheItem.runeIcon = AtlasDataManager.GetCommonSprite(runeName);
            cacheItem.runeGlow = AtlasDataManager.GetCommonSprite(glowName);
            cacheItem.runeColor = UiUtils.GetRuneEvolColor((int)cacheItem.card.Upgrades.Rarity);
            cacheItem.runeOffset = UiUtils.GetRuneCategoryOffset(isMagicRune, cardType.Slot);
        }

        /// <summary>
        /// The small resource icon depends on both the resource type and its essence type.
        /// </summary>
        private static void FillResourceCache(ref CacheItem cacheItem)
        {
            var type = cacheItem.card.Resource.Type;
            string iconName = UiUtils.GetResourceImageSmall(type.Type, type.EssenceType);
            cacheItem.icon = AtlasDataManager.GetCommonSprite(iconName);
        }
        
        /// <summary>
        /// Value type: a default instance means no card, no sprites and zero colour and offset.
        /// </summary>
        private struct CacheItem
        {
            public ICardInstance card;
            public CardInstanceKind kind;

            public Sprite icon;
            public Sprite runeIcon;
            public Sprite runeGlow;
            public Color runeColor;
            public Vector2 runeOffset;
        }

    }
}
