// Stand-in for the Facebook SDK's settings asset (Facebook.Unity.Settings): no settings asset here, so no app id.
namespace Facebook.Unity.Settings
{
    public class FacebookSettings
    {
        public static string AppId { get; private set; }
    }
}
