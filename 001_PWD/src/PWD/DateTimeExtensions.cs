/*
 * Converts between DateTime values and Unix time, counted from the Unix epoch in seconds or
 * milliseconds.
 */
using System;

namespace PWD
{
    public static class DateTimeExtensions
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static long ToUnixTime(this DateTime dateTime)
        {
            // The cast truncates fractional seconds toward zero.
            return (long)(ToUtc(dateTime) - UnixEpoch).TotalSeconds;
        }

        public static long ToUnixTimeMs(this DateTime dateTime)
        {
            return (long)(ToUtc(dateTime) - UnixEpoch).TotalMilliseconds;
        }

        public static DateTime UnixTimeStampToDateTime(this int unixTimeStamp)
        {
            // The result is in the device's local time zone, so a stamp of 0 shows the epoch in
            // local time.
            return UnixEpoch.AddSeconds(unixTimeStamp).ToLocalTime();
        }

        private static DateTime ToUtc(DateTime dateTime)
        {
            // Local values are converted to UTC; Utc and Unspecified values are treated as UTC
            // already.
            return dateTime.Kind == DateTimeKind.Local ? dateTime.ToUniversalTime() : dateTime;
        }
    }
}
