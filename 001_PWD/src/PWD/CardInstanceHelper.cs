/*
 * Builds card instances from type ids, prototypes, resources, boss or aura entities and level-up
 * bonuses, and computes fuse experience and sell prices for existing cards. Every typed creation
 * path ends in InstantiateCard, which raises rarity and use count to the card type's base values
 * and gives each instance a new GUID id. Resource cards are built separately, with no type id or
 * upgrades. The fuse-experience helpers convert material cards into experience, apply crew and
 * ship talent bonuses from Core.PlayerProfile, and cap the result at the maximum that ConstantData
 * allows for the profile level and rarity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PWD
{
    public static class CardInstanceHelper
    {
        /// <summary>
        /// Entities with either the LevelAuraTarget or the Boss flag get a card at the aura's fuse
        /// level; any other entity gets a rarity-0 card, which is then raised to its type's base
        /// rarity.
        /// </summary>
        public static ICardInstance InstantiateSessionEntityCard(EntitySettings entitySettings, BossAura bossAura, CurrencyAction sourceAction)
        {
            ICardInstance card;
            if ((entitySettings.Flags & EntityFlags.LevelAuraTarget) == EntityFlags.LevelAuraTarget)
                card = InstantiateCardWithFuseLevel(entitySettings.Key, bossAura.FuseLevel, sourceAction);
            else if ((entitySettings.Flags & EntityFlags.Boss) == EntityFlags.Boss)
                card = InstantiateCardWithFuseLevel(entitySettings.Key, bossAura.FuseLevel, sourceAction);
            else
                card = InstantiateEmptyCard(entitySettings.Key, sourceAction);
            return card;
        }

        //
        // Instantiation
        //
        public static ICardInstance InstantiateCardWithFuseLevel(string cardTypeId, int fuseLevel, CurrencyAction sourceAction)
        {
            // The card starts at its type's base rarity, with FuseExp set to the total experience
            // ConstantData gives for the requested fuse level.
            var cardType = SettingsStorage.GetCardType(cardTypeId);
            var upgrades = new CardUpgrades
            {
                Rarity = cardType.BaseRarity,
            };

            if (cardType.BaseUseCount > upgrades.UseCount)
                upgrades.UseCount = cardType.BaseUseCount;

            upgrades.FuseExp = (SecureFloat)ConstantData.GetTotalExpForFuse(fuseLevel, false);

            return InstantiateCard(cardTypeId, upgrades, sourceAction, 0, false);
        }

        /// <summary>
        /// The requested rarity acts as a floor-clamped value: rarity 1 on a type with base rarity
        /// 3 becomes 3, while rarity 4 stays 4. When the type lookup returns null, the clamps in
        /// this method are skipped.
        /// </summary>
        public static ICardInstance InstantiateCardWithRarity(string cardTypeId, int rarity, CurrencyAction sourceAction)
        {
            var cardType = SettingsStorage.GetCardType(cardTypeId);
            var upgrades = new CardUpgrades(rarity);
            if (cardType != null)
            {
                if (cardType.BaseRarity > upgrades.Rarity)
                    upgrades.Rarity = cardType.BaseRarity;
                if (cardType.BaseUseCount > upgrades.UseCount)
                    upgrades.UseCount = cardType.BaseUseCount;
            }
            return InstantiateCard(cardTypeId, upgrades, sourceAction, 0, false);
        }

        public static ICardInstance InstantiateEmptyCard(string cardTypeId, CurrencyAction sourceAction)
        {
            return InstantiateCardWithRarity(cardTypeId, 0, sourceAction);
        }

        /// <summary>
        /// The new card gets a fresh unique id and takes the source card's upgrades through
        /// Spark.CloneObject, along with its source action, shard count and shard flag; the type id
        /// may differ from the source card's.
        /// </summary>
        public static ICardInstance CloneCard(string cardTypeId, ICardInstance sourceCard)
        {
            var clonedCard = InstantiateCard(cardTypeId, Spark.CloneObject(sourceCard.Upgrades), sourceCard.SourceAction, sourceCard.ShardsCount, sourceCard.IsShard);
            return clonedCard;
        }

        /// <summary>
        /// Raises UseCount and Rarity on the given upgrades object before storing it in the
        /// instance. For a shard of any role other than UseEnchant, rarity is then forced back to
        /// the base value even when it was higher, so base 2 with requested rarity 4 gives 2.
        /// </summary>
        public static ICardInstance InstantiateCard(string cardTypeId, CardUpgrades upgrades, CurrencyAction sourceAction, int shardsCount = 0, bool isShard = false)
        {
            var cardType = SettingsStorage.GetCardType(cardTypeId);
            // The "N" format yields the GUID as 32 hex digits without hyphens.
            var uniqueId = Guid.NewGuid().ToString("N");

            if (upgrades.UseCount < cardType.BaseUseCount)
                upgrades.UseCount = cardType.BaseUseCount;

            if (upgrades.Rarity < cardType.BaseRarity)
                upgrades.Rarity = cardType.BaseRarity;

            if (isShard && cardType.Role != CardRole.UseEnchant)
                upgrades.Rarity = cardType.BaseRarity;

            var instance = new RegularCardInstance
            {
                UniqueId = uniqueId,
                TypeId = cardTypeId,
                Upgrades = upgrades,
                IsNew = (cardType.CanBeNew) ? true : false,
                SourceAction = sourceAction,
                ShardsCount = shardsCount,
                IsShard = isShard,
            };
            return instance;
        }

        /// <summary>
        /// Throws NotSupportedException for an unknown type id and a plain Exception for a type
        /// that is not assembled from shards.
        /// </summary>
        public static ICardInstance InstantiateCardShards(string cardTypeId, int shardsCount, CurrencyAction sourceAction, int rarity = 0)
        {
            var cardType = SettingsStorage.GetCardType(cardTypeId);
            if (cardType == null)
                throw new NotSupportedException(string.Format("Can't find card with id: {0}", cardTypeId));
            if (!cardType.AssembledFromShards)
                throw new Exception("Cannot creae shards for card " + cardTypeId);

            // A requested rarity below the base rarity is lifted to it, so rarity 0 on a type with
            // base rarity 2 gives 2.
            var upgrades = new CardUpgrades(rarity <  cardType.BaseRarity?cardType.BaseRarity:rarity);
            upgrades.UseCount = cardType.BaseUseCount;

            return InstantiateCard(cardTypeId, upgrades, sourceAction, shardsCount, true);
        }

        /// <summary>
        /// A string is treated as a type id, and a CardPrototype supplies an id, rarity and fuse
        /// level; anything else, including null, falls through to the exception.
        /// </summary>
        public static ICardInstance InstantiateCardFromObject(object nameOrPrototype, CurrencyAction sourceAction)
        {
            if (nameOrPrototype is string)
            {
                return InstantiateEmptyCard(nameOrPrototype as string, sourceAction);
            }
            else if (nameOrPrototype is CardPrototype)
            {
                var proto = nameOrPrototype as CardPrototype;
                var card = InstantiateCardWithRarity(proto.Id, proto.Rarity, sourceAction);
                // Only fuse levels above 1 lift rarity to that level's minimum, and FuseExp is
                // then replaced with the level's total experience.
                if (proto.FuseLevel > 1)
                {
                    var minRarity = ConstantData.GetMinRarityForFuseLevel(proto.FuseLevel);
                    if (card.Upgrades.Rarity < minRarity)
                        card.Upgrades.Rarity = minRarity;
                    card.Upgrades.FuseExp = ConstantData.GetTotalExpForFuse(proto.FuseLevel, false);
                }
                return card;
            }
            throw new Exception("Invalid InstantiateCard( object ) parameter");
        }

        /// <summary>
        /// Throws ArgumentNullException for null. An EventCurrency resource takes the currency code
        /// of the GM event whose id is held in Type.CrystalLevel, and keeps its own code when no
        /// such event exists.
        /// </summary>
        public static ICardInstance InstantiateResourceCard(PlayerResource resource, CurrencyAction sourceAction)
        {
            if (resource == null)
                throw new ArgumentNullException();
            var clonedResource = Spark.CloneObject(resource);
            if (clonedResource.Type.Type == ResourceTypes.EventCurrency)
            {
                var factionEvent = Core.PlayerProfile.GMEventManager.GetEventById<SharedTypes.BaseGMEvent>(clonedResource.Type.CrystalLevel);
                if (factionEvent != null)
                {
                    clonedResource.Type.CurrencyCode = factionEvent.CurrencyCode;
                }
            }

            var instance = new RegularCardInstance
            {
                UniqueId = System.Guid.NewGuid().ToString("N"),
                IsNew = false,
                PlayerResource = clonedResource,
                SourceAction = sourceAction
            };
            return instance;
        }

        /// <summary>
        /// Card bonuses build upgrades, CardShards bonuses delegate to InstantiateCardShards,
        /// RandomLoot yields one premium resource card, and any other bonus kind throws
        /// ArgumentException.
        /// </summary>
        public static ICardInstance InstantiateCardFromLevelUpBonus(ConstantData.LevelUpBonus bonus)
        {
            switch (bonus.Bonus)
            {
                case GameBonus.Card:
                    {
                        CardUpgrades upgrade;
                        var cardType = SettingsStorage.GetCardType(bonus.CardId) as EntityCardType;
                        // A negative CardRarity lets PlayerProfile.CreateCardUpgrades pick
                        // upgrades for the fuse level. Otherwise the fuse level is capped at the
                        // maximum for that rarity, so rarity 1 with a max of 3 and a bonus level
                        // of 5 uses level 3.
                        if (bonus.CardRarity < 0)
                        {
                            upgrade = PlayerProfile.CreateCardUpgrades(bonus.CardFuseLevel);
                        }
                        else
                        {
                            var bonusFuseLevel = Math.Min(bonus.CardFuseLevel, ConstantData.GetMaxFuseLevel(bonus.CardRarity));
                            upgrade = new CardUpgrades
                            {
                                Rarity = bonus.CardRarity,
                                FuseExp = ConstantData.GetTotalExpForFuse(bonusFuseLevel, false),
                            };
                        }

                        // When raised to the base rarity, FuseExp is recomputed from the uncapped
                        // bonus fuse level; in the example above, a base rarity of 2 gives rarity
                        // 2 with the experience for level 5.
                        if (upgrade.Rarity < cardType.BaseRarity)
                        {
                            upgrade.Rarity = cardType.BaseRarity;
                            upgrade.FuseExp = ConstantData.GetTotalExpForFuse(bonus.CardFuseLevel, false);
                        }
                        // UseCount becomes the larger of the bonus value and the type's base use
                        // count.
                        upgrade.UseCount = Math.Max(bonus.CardUseCount, cardType.BaseUseCount);

                        var card = InstantiateCard(bonus.CardId, upgrade, CurrencyAction.LevelUp);
                        return card;
                    }
                case GameBonus.CardShards:
                    {
                        var card = InstantiateCardShards(bonus.CardId, bonus.CardNumShards, CurrencyAction.LevelUp, bonus.CardRarity);
                        return card;
                    }
                case GameBonus.RandomLoot:
                    {
                        Log.Warning(LogChannels.Game, "TODO: fix level up card display");
                        var card = InstantiateResourceCard(PlayerResource.CreatePremuim(1), CurrencyAction.LevelUp);
                        return card;
                    }
            }

            throw new ArgumentException();
        }

        //
        // Helpers functions
        //
        public static float GetResultFuseExp(ICardInstance card, int profileLevel, float addExp, bool isPrediction = true)
        {
            // addExp is raised by the crew XPChanceX2 percentage and, for crew cards, also by the
            // ship HeroEfficiency percentage: 100 with bonuses of 20 and 10 gives 100 × 1.2 × 1.1
            // = 132.
            var player = Core.PlayerProfile;
            var multipleXpTalent = player.ShipManager.GetTotalCrewBonus(CrewMemberTalentType.XPChanceX2);
            addExp *= (1 + multipleXpTalent * 0.01f); // XPChanceX2

            if (card.Kind == CardInstanceKind.Crew)
                addExp *= 1 + player.ShipManager.GetTalentBonus(ShipTalentType.HeroEfficiency) * 0.01f; // HeroEfficiency

            var newFuseExp = card.Upgrades.FuseExp + addExp;

            var maxFuseExp = ConstantData.GetTotalExpForCurrentMaxFuse(profileLevel, card.Upgrades.Rarity);
            // A card already at or above the cap keeps its current experience instead of being cut
            // down; otherwise the sum is clipped to the cap.
            if ((float)card.Upgrades.FuseExp >= maxFuseExp)
            {
                newFuseExp = card.Upgrades.FuseExp;
            }
            else if (newFuseExp > maxFuseExp)
            {
                newFuseExp = maxFuseExp;
            }

            return (float)newFuseExp;
        }

        /// <summary>
        /// Material values are summed first, so the talent bonuses and the cap are applied once to
        /// the total through the float overload.
        /// </summary>
        public static float GetResultFuseExp(ICardInstance card, int profileLevel, IEnumerable<ICardInstance> materials, bool isPrediction = true)
        {
            var newExp = 0f;
            foreach (var material in materials)
            {
                // копируем опит
                float value = ConstantData.GetCardCostForBaseRarity(material.CardType.BaseRarity);
                // Starting from cost 10 and FuseExp 40, a material of the same type gives 10 × 3 +
                // 20 = 50, UseEnchant gives 30, FuseEnchant gives 50, and any other type gives 10
                // + 10 = 20.
                if (material.CardType == card.CardType)
                {
                    value = value * 3f +
                            material.Upgrades.FuseExp * 0.5f;
                }
                else if (material.CardType.Role == CardRole.UseEnchant)
                {
                    value = value + material.Upgrades.FuseExp * 0.5f;
                }
                else if (material.CardType.Role == CardRole.FuseEnchant)
                {
                    value = value + material.Upgrades.FuseExp * 1f;
                }
                else
                {
                    value = value + material.Upgrades.FuseExp * 0.25f;
                }

                // A shard material counts only its share of a full card, so 5 of the 10 shards
                // needed halves its value.
                if (material.IsShard)
                    value *= (float)material.ShardsCount / material.CardType.GetShardsForAssemble(material.Upgrades.Rarity);

                newExp += value;
            }

            return GetResultFuseExp(card, profileLevel, newExp, isPrediction);
        }

        /// <summary>
        /// Both enchant roles use enchant pricing. The base amount is truncated to an int, and a
        /// shard is paid its share rounded by Mathf.RoundToInt, so a price of 100 with 3 of 8
        /// shards gives 37.5 and then 38.
        /// </summary>
        public static PlayerResource GetCardSellPrice(this ICardInstance card)
        {
            var isEnhant = (card.CardType.Role == CardRole.UseEnchant || card.CardType.Role == CardRole.FuseEnchant);
            var sellPrice = ConstantData.GetPriceForCardSelling(card.Kind, isEnhant, card.Upgrades.Rarity);

            var amount = (int)sellPrice.Amount;
            if (card.IsShard)
                amount = Mathf.RoundToInt(amount * ((float)card.ShardsCount / card.CardType.GetShardsForAssemble(card.Upgrades.Rarity)));

            return new PlayerResource(sellPrice.Type, amount);
        }

        /// <summary>
        /// Produces a short tag: "&lt;null&gt;" for null, type:amount for resources (with the
        /// essence type in between for Essence), id:shards:count for shards, and otherwise
        /// id:u(rarity):c(use count):l(fuse level), for example "x:u2:c1:l3".
        /// </summary>
        public static string GetStatDescription(this ICardInstance card)
        {
            if (card == null)
                return "<null>";

            if (card.Kind == CardInstanceKind.Resource)
            {
                var type = card.Resource.Type;

                return type.Type == ResourceTypes.Essence
                    ? $"{type.Type}:{type.EssenceType}:{card.Resource.Amount}"
                    : $"{type.Type}:{card.Resource.Amount}";
            }

            if (card.IsShard)
                return string.Format("{0}:shards:{1}", card.CardType.Id, card.ShardsCount);
            var upgrades = card.Upgrades;
            return string.Format("{0}:u{1}:c{2}:l{3}", card.CardType.Id, upgrades.Rarity, upgrades.UseCount, upgrades.FuseLevel);
        }
    }
}
