/*
 * Shop payment kinds numbered 0 to 4; None is the default.
 */
namespace PWD.UserInterface {
	public enum ShopCurrency {
		None,
		RealMoney,
		Stars,
		Silver,
		Ads
	}
}
