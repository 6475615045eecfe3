// Stand-in for Google Play Games for Unity (GooglePlayGames.Native): sign-in here is never offered, so the player never cancels it.
namespace GooglePlayGames.Native
{
    public class NativeClient
    {
        public static bool WasSignInCanceled { get; private set; }
    }
}
