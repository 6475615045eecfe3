using System;

namespace Code.Security
{
    public static class SecureStringSlow
    {
        public static string Decode(string value, string key)
        {
            throw new NotSupportedException("Hidden strings are not decoded in this build.");
        }
    }
}
