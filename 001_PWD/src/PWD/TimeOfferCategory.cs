/*
 * Offer timing categories numbered 0 to 2; the default value is None.
 */
namespace PWD {
    public enum TimeOfferCategory {
        None,
        Daily,
        Weekly
    }
}
