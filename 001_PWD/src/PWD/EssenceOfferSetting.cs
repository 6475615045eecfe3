/*
 * Lets an essence offer appear for a card that is ready to evolve but short of the configured
 * essence. After the base check, the context card must be a non-shard magic or tower card of the
 * required rarity. It must not be an enchant, must be at or above the minimum fuse level for
 * evolving, and must have an evolve recipe. The offer then shows only if this essence is short and
 * no other essence in the recipe is short by more.
 */
using BELVANEX;
namespace PWD
{
    public class EssenceOfferSetting : ContextOfferSetting
    {
        public int CardRarity;
        public EssenceTypes EssenceType;

        public EssenceOfferSetting()
        {
        }

        public override bool CanAppear(PlayerProfile profile, object context)
        {
            var result = base.CanAppear(profile, context);
            if (result)
            {
                var card = context as ICardInstance;
                
                if (card == null)
                {
                    if (ContextOfferManager.LogEnabled) { Log.Info(LogChannels.Offers, "{0} cant appear card is null", Id); }

                    return false;
                }
                
                if (card.IsShard || card.Upgrades.Rarity != CardRarity)
                {
                    if (ContextOfferManager.LogEnabled) { Log.Info(LogChannels.Offers, "{0} cant appear card {1} is shard ({2}) or wrong rarity ({3} need: {4})", Id, card.CardType.Id, card.IsShard, card.Upgrades.Rarity, CardRarity); }

                    return false;
                }

                var type = card.CardType;
                // && binds tighter than ||, so this rejects either enchant role as well as any
                // type that is neither MagicCardType nor TowerCardType.
                if (type.Role == CardRole.FuseEnchant || type.Role == CardRole.UseEnchant || type is MagicCardType == false && type is TowerCardType == false)
                {
                    if (ContextOfferManager.LogEnabled) { Log.Info(LogChannels.Offers, "{0} cant appear card {1} is enchant ({2}) or not magic-tower", Id, type.Id, type.Role); }

                    return false;
                }
                
                // The minimum fuse level comes from ConstantData, keyed by the card's rarity as an
                // int.
                var minFuse = ConstantData.GetMinFuseLevelForEvolve((int)card.Upgrades.Rarity);
                if (card.Upgrades.FuseLevel < minFuse)
                {
                    if (ContextOfferManager.LogEnabled) { Log.Info(LogChannels.Offers, "{0} cant appear card {1} cant evolve (fuse {2} need {3})", Id, type.Id, card.Upgrades.FuseLevel, minFuse); }

                    return false;
                }
                
                var recipes = SettingsStorage.GetEvolveRecipeForCard(card);
                if (recipes == null)
                {
                    if (ContextOfferManager.LogEnabled) { Log.Info(LogChannels.Offers, "{0} cant appear card {1} has not recipe", Id, type.Id); }

                    return false;
                }
                
                // get need count for this type essence
                int diffNum = 0;
                // diffNum becomes the shortfall of the offer's essence in the first recipe entry
                // of that type that the player cannot cover; it stays 0 when none is short.
                for (int i = 0; i < recipes.Length; i++)
                {
                    if (recipes[i].Type == EssenceType && profile.Resources.EssencesCache[(int)EssenceType] < recipes[i].NeedCount)
                    {
                        diffNum = recipes[i].NeedCount - profile.Resources.EssencesCache[(int)EssenceType];
                        break;
                    }
                }

                // Also 0 when the recipe has no entry for this essence type, so such cards are
                // rejected too.
                if (diffNum == 0) // has enough
                {
                    if (ContextOfferManager.LogEnabled) { Log.Info(LogChannels.Offers, "{0} cant appear card {1} has enough {2} for evolve", Id, type.Id, EssenceType); }

                    return false;
                }
                else
                {
                    // compare need and had
                    for (int i = 0; i < recipes.Length; i++)
                    {
                        if (recipes[i].Type != EssenceType)
                        {
                            var num = (int)profile.Resources.EssencesCache[(int)recipes[i].Type];
                            if (num < recipes[i].NeedCount)
                            {
                                var diff = recipes[i].NeedCount - num;
                                // Only a strictly larger shortfall blocks, so ties still show the
                                // offer. Example: needing 10 of this essence with 4 held gives 6;
                                // another essence needing 8 with 0 held gives 8, so the offer is
                                // rejected.
                                if (diff > diffNum)
                                {
                                    // other essence count more
                                    if (ContextOfferManager.LogEnabled) { Log.Info(LogChannels.Offers, "{0} cant appear card {1} has not enough {2} more", Id, type.Id, recipes[i].Type); }

                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            // Here result is true after every check passed, or false from the base check.
            return result;
        }
    }
}
