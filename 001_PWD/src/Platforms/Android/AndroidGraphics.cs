/*
 * Uses DefaultGraphics unchanged on Android, adding and overriding nothing.
 */
namespace Platforms.Android
{
    public class AndroidGraphics : Default.DefaultGraphics
    {
    }
}
