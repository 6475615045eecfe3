/*
 * Returns the milliseconds since system start from Environment.TickCount64. Both network operator
 * queries return an empty string.
 */
using System;

namespace PWD
{
    public static class NativeSystemUtils
    {
        public static long GetElapsedRealtime()
        {
            return Environment.TickCount64;
        }

        public static string GetNetworkOperatorCode()
        {
            return string.Empty;
        }

        public static string GetNetworkOperatorName()
        {
            return string.Empty;
        }
    }
}
