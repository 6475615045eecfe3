/*
 * Shop panels numbered 0 to 4, with BoosterPanel as the default.
 */
namespace PWD.UserInterface {
	public enum ShopPanelState {
		BoosterPanel,
		CurrencyPanel,
		GmPanel,
		RatesPanel,
        EventPanel
	}
}
