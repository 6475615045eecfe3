namespace PWD
{
    public static class PathTypesExtensions
    {
        public static bool Is(this PathTypes pathTypes, PathTypes targetTypes)
        {
            return (pathTypes & targetTypes) == targetTypes;
        }

        /// <summary>
        /// True when a node with this occupier blocks the path type: agro zones block only
        /// GroundAgro paths, which ground occupiers block too.
        /// </summary>
        public static bool OccupierForPath(PathTypes occupierType, PathTypes pathType)
        {
            var blocking = pathType & (PathTypes.Ground | PathTypes.Air | PathTypes.Underground | PathTypes.GroundAgro);
            if ((pathType & PathTypes.GroundAgro) == PathTypes.GroundAgro)
            {
                blocking |= PathTypes.Ground;
            }
            return (occupierType & blocking) != PathTypes.None;
        }
    }
}
