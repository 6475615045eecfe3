/*
 * Names a map point state class, one for each kind of point state.
 */
namespace PWD
{
	public enum PointStateClass
	{
		MinePointState,
		EpvePointState,
		StoryPointState,
		BonusPointState,
		RaidPointState,
		RpvePointState
	}
}
