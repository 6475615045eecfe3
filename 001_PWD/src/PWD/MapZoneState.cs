/*
 * Locked is value 0, so a zone state left at its default reads as Locked.
 */
namespace PWD
{
	/// <summary>
	/// Zone state has 2 properties - is visible and has access to points in it.
    /// 
    /// Zone State | Is Visible | Access points 
    /// Locked     |   FALSE    |    FALSE
    /// ForSale    |   TRUE     |    FALSE
    /// Unlocked   |   TRUE     |    TRUE
	/// </summary>
    public enum MapZoneState
    {
		Locked,     // Player was not reached this zone.
		ForSale,    // Player is close, can see map-marker but cannot play.
		Unlocked    // Zone can be played.
    }
}
