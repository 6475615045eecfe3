/*
 * Strips a trailing "_foil" from a card type id, so "hero_foil" becomes "hero"; ids without the
 * suffix are returned unchanged.
 */
using System;

namespace PWD
{
    public static class CardTypeExt
    {
        private const string FoilSuffix = "_foil";

        public static string GetUnfoiledId(this CardType cardType)
        {
            var result = cardType.Id.EndsWith(FoilSuffix)
                ? cardType.Id.Substring(0, cardType.Id.Length - FoilSuffix.Length)
                : cardType.Id;
            return result;
        }
    }
}
