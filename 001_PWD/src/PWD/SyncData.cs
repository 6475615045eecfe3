/*
 * Describes profiles for syncing. DeviceSyncData names a device by ordinal, name and model.
 * ProfileSyncData sums up a profile's id, level, premium, rating, name, resources, last commit,
 * networks and devices. SyncData joins the original profile, the current profile's devices and the
 * other profiles.
 */
using System;
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson;
using static Spark;

namespace PWD
{    
    public class DeviceSyncData
    {
        public DeviceSyncData()
        {
        }

        [Member(1)]
        public uint DeviceOrdinal;

        [Member(2)]
        public string DeviceName;

        [Member(3)]
        public string DeviceModel;
    }

	public class ProfileSyncData
	{
		public ProfileSyncData()
		{
		}

        [Member(1)]
        public uint Id;

        [Member(2)]
        public int Level;

        [Member(3)]
        public int Premium;

        [Member(4)]
        public double PvpRating;

        [Member(5)]
        public string Name;

        [Member(6)]
        public PlayerProfileResourceData Resources;

        [Member(7)]
        public DateTime LastCommitUtc;

        [Member(9)]
        public SocialNetwork[] SocialNetworks;

        [Member(8)]
        public List<DeviceSyncData> Devices = new List<DeviceSyncData>();
	}

    public class SyncData
    {
	    [Member(3)]
	    public ProfileSyncData OriginalProfile;
	    
        /// <summary>
        /// Both lists start empty rather than null, while OriginalProfile starts null.
        /// </summary>
        [Member(1)]
        public List<DeviceSyncData> CurrentProfileDevices = new List<DeviceSyncData>();

        [Member(2)]
        public List<ProfileSyncData> OtherProfiles = new List<ProfileSyncData>();
    }
}
