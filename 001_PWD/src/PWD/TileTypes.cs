/*
 * Bit flags for tile kinds. Bit 0 is never used, so the first flag, Terrain, has the value 2.
 */
using System;

namespace PWD {
    [Flags]
    public enum TileTypes {
        Unknown = 0,
        None = Unknown,
        Terrain = 1 << 1,
        Build = 1 << 2,
        Path = 1 << 3,
        Start = 1 << 4,
        Finish = 1 << 5,
        //flag prime
        Prime = 1 << 6,
        //flag light
        Light = 1 << 7,
        /// <summary>
        /// Equals 254, the sum of every defined bit.
        /// </summary>
        All = Terrain | Build | Path | Start | Finish | Prime | Light
    }
}
