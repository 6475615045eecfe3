namespace Platforms.Android
{
    public class AndroidNotifications : Default.DefaultNotifications
    {
    }
}
