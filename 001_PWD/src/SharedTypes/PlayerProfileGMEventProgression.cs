/*
 * Holds a player's GMEventProgression records keyed by an int, starting as an empty dictionary.
 */
using System.Collections.Generic;
using static Spark;

namespace SharedTypes
{
    public class PlayerProfileGMEventProgression
    {
        [Member(1)]
        public Dictionary<int, GMEventProgression> Events = new Dictionary<int, GMEventProgression>();
    }
}
