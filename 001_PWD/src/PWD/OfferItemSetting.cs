/*
 * A shop item setting with a preview mode, two flags and preview loot cards.
 */
namespace PWD
{
    public class OfferItemSetting : ShopItemSetting
    {
        public OfferPreviewMode Preview;
        public bool ForOBMENO;
        public bool ForFbShare;
        public ICardInstance[] LootPreview;
    }
}
