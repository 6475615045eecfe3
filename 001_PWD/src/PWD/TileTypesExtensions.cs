/*
 * Flag tests on TileTypes: whether a tile is marked start or finish, and whether a start, finish
 * or prime tile also carries the Path flag.
 */
namespace PWD
{
    public static class TileTypesExtensions
    {
        public static bool IsStartOrFinish(this TileTypes tileType)
        {
            return (tileType & (TileTypes.Start | TileTypes.Finish)) != TileTypes.Unknown;
        }

        public static bool IsValidStart(this TileTypes tileType)
        {
            // Both flags must be set: Start alone fails, Start with Path passes, and extra flags
            // don't matter.
            return (tileType & (TileTypes.Start | TileTypes.Path)) == (TileTypes.Start | TileTypes.Path);
        }

        public static bool IsValidFinish(this TileTypes tileType)
        {
            return (tileType & (TileTypes.Finish | TileTypes.Path)) == (TileTypes.Finish | TileTypes.Path);
        }

        public static bool IsValidPrime(this TileTypes tileType)
        {
            return (tileType & (TileTypes.Prime | TileTypes.Path)) == (TileTypes.Prime | TileTypes.Path);
        }
    }
}
