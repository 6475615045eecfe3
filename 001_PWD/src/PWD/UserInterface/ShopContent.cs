/*
 * Shop content kinds numbered 0 to 3; None is the default.
 */
namespace PWD.UserInterface {
	public enum ShopContent {
		None,
		LootBox,
		Stars,
		Silver
	}
}
