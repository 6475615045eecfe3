/*
 * Lets a rune offer appear for a context card. After the base check, the card must be a non-shard,
 * non-enchant card whose type id and rarity pass the optional Cards and CardRarities lists. When
 * NoRuneMinRarity is set, the offer is blocked once the player has runes at or above that rarity
 * for two distinct slots. Both the card's active runes and fitting runes in the collection count
 * toward this.
 */
using System.Linq;
using BELVANEX;

namespace PWD
{
    public class RuneOfferSetting : ContextOfferSetting
    {
        public string[] Cards;
        public int[] CardRarities;
        public int? NoRuneMinRarity;

        public RuneOfferSetting()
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
                    if (ContextOfferManager.LogEnabled) { Log.Info(LogChannels.Offers, "{0} cant appear contextCard == null", Id); }
                
                    return false;
                }

                var cardType = card.CardType;
                if (card.IsShard || cardType.Role == CardRole.UseEnchant || cardType.Role == CardRole.FuseEnchant)
                {
                    if (ContextOfferManager.LogEnabled) { Log.Info(LogChannels.Offers, "{0} cant appear {1} IsShard or Enchant", Id, cardType.Id); }
                
                    return false;
                }

                // A null Cards list accepts any card type, and a null CardRarities list accepts
                // any rarity.
                if (Cards != null && Cards.Contains(cardType.Id) == false)
                {
                    if (ContextOfferManager.LogEnabled) { Log.Info(LogChannels.Offers, "{0} cant appear {1} not contains in {2}", Id, cardType.Id, string.Join(", ", Cards)); }
                
                    return false;
                }
                if (CardRarities != null && CardRarities.Contains((int)card.Upgrades.Rarity) == false)
                {
                    if (ContextOfferManager.LogEnabled) { Log.Info(LogChannels.Offers, "{0} cant appear {1} with rarity {2} has wrong rarity (need: {3})", Id, cardType.Id, card.Upgrades.Rarity, string.Join(", ", CardRarities.Select(r => r.ToString()).ToArray())); }
                
                    return false;
                }

                if (NoRuneMinRarity.HasValue)
                {
                    // activeIds counts distinct slots already covered by a rune at or above the
                    // threshold, and slots marks which ones.
                    var activeIds = 0;
                    var slots = new bool[7];
                    // Active runes are marked by array index, so index i is taken as slot i for
                    // the collection pass below.
                    for (int i = 0; i < card.Upgrades.ActiveRunes.Length; i++)
                    {
                        var rune = card.Upgrades.ActiveRunes[i];
                        if (rune != null && (int)rune.Rarity >= NoRuneMinRarity.Value)
                        {
                            activeIds++;
                            slots[i] = true;
                            // Two qualifying active runes reject the card at once, without looking
                            // at the collection.
                            if (activeIds >= 2)
                            {
                                if (ContextOfferManager.LogEnabled) { Log.Info(LogChannels.Offers, "{0} cant appear {1} has >= 2 active runes with rarity >= {2}", Id, cardType.Id, NoRuneMinRarity.Value); }
                            
                                return false;
                            }
                        }
                    }

                    // Tower cards take tower runes and every other kind takes magic runes.
                    var forCategory = card.Kind == CardInstanceKind.Tower ? UseCategories.ForTower : UseCategories.ForMagic;
                    var cards = profile.Collection.AllCards();
                    var runes = from c in cards
                                where c.Kind == CardInstanceKind.Rune
                                select c;
                    foreach (var instance in runes)
                    {
                        if ((int)instance.Upgrades.Rarity >= NoRuneMinRarity.Value)
                        {
                            var type = instance.CardType as RuneCardType;
                            // Category is a flag set, so a rune whose flags include forCategory
                            // counts even if it also fits the other kind.
                            if ((type.Category & forCategory) == forCategory)
                            {
                                // A slot that is already marked is not counted again, so several
                                // strong runes for one slot count as one. Example with threshold
                                // 3: one active rarity-3 rune in slot 0 gives a count of 1. A
                                // rarity-4 collection rune that fits the card in slot 2 raises it
                                // to 2 and rejects the offer, while another one for slot 0 would
                                // not.
                                if (slots[(int)type.Slot] == false)
                                {
                                    slots[(int)type.Slot] = true;
                                    activeIds++;
                                    if (activeIds >= 2)
                                    {
                                        if (ContextOfferManager.LogEnabled) { Log.Info(LogChannels.Offers, "{0} cant appear {1} has >= 2 runes with rarity >= {2}", Id, cardType.Id, NoRuneMinRarity.Value); }
                                    
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached when every check passed or when the base check failed.
            return result;
        }
    }
}
