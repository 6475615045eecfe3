/*
 * Why a point's visibility changed; every SetPointVisibility call must pass one.
 */
namespace PWD
{
	public enum PointVisibilityReason
	{
		Complete,
		Spawn,
		ZoneUnlock,
		Progress,
		Scenario,
		Expired,
		GodMode,
		Cheat,
		MiningFinished,
		WonPvp,
		LostPvp,
		Transient,
		Activate,
        Reset,
        Reactivate,
        IsOld
	}
}
