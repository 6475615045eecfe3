/*
 * Offer window panels numbered 0 to 2, with RegularPanel as the default.
 */
namespace PWD.UserInterface {
    public enum OfferWindowState {
        RegularPanel,
        DailyPanel,
        WeeklyPanel,
    }
}
