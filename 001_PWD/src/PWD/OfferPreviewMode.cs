/*
 * What an offer preview shows: nothing, cards or runes.
 */
namespace PWD
{
    public enum OfferPreviewMode
    {
        None,
        Cards,
        Runes
    }
}
