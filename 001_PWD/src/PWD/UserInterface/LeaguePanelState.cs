/*
 * League screen panels numbered 0 to 2, with MinesPanel as the default.
 */
namespace PWD.UserInterface {
	public enum LeaguePanelState {
		MinesPanel,
		LeaguesPanel,
		RatingsPanel
	}
}
