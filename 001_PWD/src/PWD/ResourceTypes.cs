/*
 * Resource kinds used by UpdateResource; Premium is 0 and so the default.
 */
namespace PWD
{
    public enum ResourceTypes
    {
        Premium,
        Prime,
        Keys,
        Essence,
        Crystals,
        Exp,
        EventCurrency,
        BoostHour,
        Tickets
    }
}
