/*
 * Holds a set of map point states, with pack and unpack, lookup by name, the stored point type and
 * initialization.
 */
using System;
using System.Collections.Generic;

namespace PWD
{
    public interface IPointsStateContainer
    {
        void Pack();
        void Unpack();
        Type PointType();
        IEnumerable<MapPointState> Points { get; }
		bool TryGet(string name, out MapPointState state);
        void Init();
    }
}
