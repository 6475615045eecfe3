namespace PWD
{
    public class OfferItemSetting : ShopItemSetting
    {
        public OfferPreviewMode Preview;
        public bool ForOBMENO;
    }
}
