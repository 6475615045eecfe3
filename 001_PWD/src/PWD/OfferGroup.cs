/*
 * Offer categories; OfferConfig validation forbids Context both from having followers and from
 * appearing among any group's followers.
 */
namespace PWD
{
    public enum OfferGroup
    {
        Context = 0,

        Card = 1,
        Rune = 2,
        Count = 3,
        Feeder = 4,
        Currency = 5,
        Key = 6,
        Essence = 7,
        Progress = 8,
    }
}
