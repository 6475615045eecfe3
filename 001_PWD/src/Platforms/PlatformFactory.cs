/*
 * Creates the platform object; it always returns a new AndroidPlatform, whatever device it runs
 * on.
 */
using Platforms.Android;

namespace Platforms
{
    public static class PlatformFactory
    {
        public static IPlatform Instantiate()
        {
            IPlatform platform = null;
            platform = new AndroidPlatform();
            return platform;
        }
    }
}
