/*
 * Location groups of the premium shop, from standard to high bonus.
 */
namespace PWD {
    public enum PremiumShopLocationGroup {
        None,
        Standard,
        LowBonus,
        MidBonus,
        HighBonus
    }
}
