// Stands in for the Facebook SDK's copy of MiniJSON; hands on to MiniJSON.Json.
namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            return global::MiniJSON.Json.Deserialize(json);
        }
    }
}
