/*
 * Reports every permission as granted and answers each request at once by calling the callback
 * with that result.
 */
using System;

namespace PWD
{
    public static class PermissionUtils
    {
        public static bool IsPermissionGranted(string permission)
        {
            return true;
        }

        public static void RequestPermission(string permission, Action<string, bool> callback)
        {
            callback(permission, IsPermissionGranted(permission));
        }
    }
}
