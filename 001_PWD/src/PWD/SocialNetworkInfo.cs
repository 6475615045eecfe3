/*
 * Maps string keys to per-network entries holding a user id and three string values, and tests
 * whether two devices share an account.
 */
using static Spark;
using System.Collections.Generic;

namespace PWD
{
    public class SocialNetworkInfo
    {
        [Member(1)]
        public string UserId;

        [Member(2)]
        public string Value1 = string.Empty;

        [Member(3)]
        public string Value2 = string.Empty;

        [Member(4)]
        public string Value3 = string.Empty;
    }

    public class DeviceSocialInfo
    {
        public DeviceSocialInfo()
        {
        }
        
        [Member(1)]
        public Dictionary<string, SocialNetworkInfo> Networks = new Dictionary<string, SocialNetworkInfo>();

        /// <summary>
        /// Returns true when some key is in both maps with equal UserId strings. {a: u1} against
        /// {a: u1, b: u2} gives true, an empty map on either side gives false, and rhs must be
        /// non-null.
        /// </summary>
        public bool Instersects(DeviceSocialInfo rhs)
        {
            foreach (var deviceInfo in Networks)
            {
                SocialNetworkInfo rhsDeviceInfo;
                if (rhs.Networks.TryGetValue(deviceInfo.Key, out rhsDeviceInfo))
                {
                    if (rhsDeviceInfo.UserId == deviceInfo.Value.UserId)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
