/*
 * Process-wide counters: Next hands out increasing ids starting at 1, and GetGroupId gives each
 * group name one id from that same sequence on first request, returning it from then on.
 */
using System.Collections.Generic;

namespace PWD
{
    public static class IdIncrementor
    {
        private static long _id;

        public static long Next()
        {
            _id++;
            return _id;
        }

        private static Dictionary<string, long> _groupIdDict = new Dictionary<string, long>();

        public static long GetGroupId(string group)
        {
            long id;
            if (!_groupIdDict.TryGetValue(group, out id))
            {
                id = Next();
                _groupIdDict.Add(group, id);
            }
            return id;
        }
    }
}
