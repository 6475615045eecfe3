namespace Code.Security
{
    public static class SecureStringSlow
    {
        // Hidden strings are not decoded in this build: the value is handed on as it stands.
        public static string Decode(string value, string key)
        {
            return value;
        }
    }
}
