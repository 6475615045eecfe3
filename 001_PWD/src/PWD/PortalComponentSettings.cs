/*
 * Holds a portal's path type, a DestroyIfAlone flag and an entity filter, and Create builds a
 * PortalComponent from them.
 */
namespace PWD
{
    public class PortalComponentSettings : EntityComponentSettings, IWithFilterSettings
    {
        public PathTypes PathType;
        public bool DestroyIfAlone;

        public EntityFilterSettings FilterSettings { get; set; }

        public override IEntityComponent Create()
        {
            return new PortalComponent(this);
        }
    }
}
