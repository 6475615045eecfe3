/*
 * Bit flags for the stages of a bullet's life, which combine as powers of two.
 */
namespace PWD
{
	[System.Flags]
	public enum BulletEntityState
	{
		None = 0,
		Start = 1 << 0,
		Flight = 1 << 1,
		Hit = 1 << 2,
		PendingDestroy = 1 << 3
	}
}
