/*
 * Base platform that builds default graphics, store, notification and AppsFlyer services in its
 * constructor. It reports type code 0. Subclasses replace services by overriding the virtual
 * properties.
 */
using ThirdParty.AppsFlyer;

namespace Platforms.Default
{
    public class DefaultPlatform : IPlatform
    {
        public DefaultPlatform()
        {
            Graphics = new DefaultGraphics();
            Store = new DefaultStore();
            Notifications = new DefaultNotifications();
            AppsFlyerService = new AppsFlyer_Default();
        }

        public virtual int TypeCode
        {
            get { return 0; }
        }

        public virtual IPlatformGraphics Graphics { get; private set; }
        public virtual IPlatformStore Store { get; private set; }
        public virtual IPlatformNotifications Notifications { get; private set; }
        public virtual IAppsFlyer AppsFlyerService { get; private set; }
        
        /// <summary>
        /// Initializes graphics before the store, reading both through the virtual properties.
        /// Notifications and AppsFlyer are not initialized here.
        /// </summary>
        public virtual void Init()
        {
            Graphics.Init();
            Store.Init();
        }
    }
}
