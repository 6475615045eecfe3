/*
 * Bit tests over EntityFlags: Is needs every bit of the mask and Any needs one. The occupier and
 * build-node checks accept Tower or Anomaly, and IsRealBoss excludes placeholder bosses.
 */
using UnityEngine;
using Data;

namespace PWD
{
	public static class EntityFlagsExtensions
	{
		/// <summary>
		/// An empty mask makes Is true for any flags.
		/// </summary>
		public static bool Is(this EntityFlags flags, EntityFlags targetFlags)
		{
			return (flags & targetFlags) == targetFlags;
		}

		public static bool Any(this EntityFlags flags, EntityFlags targetFlags)
		{
			return (flags & targetFlags) != 0;
		}

	    public static bool SpawnOnlyOnBuildNode(this EntityFlags flags)
	    {
	        return (flags & EntityFlags.Tower) == EntityFlags.Tower ||
	               (flags & EntityFlags.Anomaly) == EntityFlags.Anomaly;
        }

	    public static bool IsOccupier(this EntityFlags flags)
	    {
            return (flags & (EntityFlags.Tower | EntityFlags.Anomaly)) > 0;
	    }

        public static bool IsRealBoss(this EntityFlags flags)
        {
            return ((flags & EntityFlags.Boss) == EntityFlags.Boss) && (flags & EntityFlags.Placeholder) == 0;
        }
    }
}
