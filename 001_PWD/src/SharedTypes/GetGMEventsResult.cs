/*
 * Receives GM events as a version plus one list per kind: roll, text and zone. Unpack replaces
 * Events with a new list holding the roll, then the text, then the zone events, and skips any list
 * that is null. Because the list is rebuilt, calling it twice does not duplicate entries, and
 * until it runs Events stays empty.
 */
using System.Collections.Generic;
using static Spark;

namespace SharedTypes
{
    /// <summary>
    /// The events travel in one list per kind; Unpack gathers them into Events.
    /// </summary>
    public class GetGMEventsResult
    {
        [Member(1)]
        public int Version;
        [Member(2)]
        public List<RollGMEvent> RollEvents;
        [Member(3)]
        public List<TextGMEvent> TextEvents;
        [Member(4)]
        public List<ZoneGMEvent> ZoneEvents;

        public List<BaseGMEvent> Events = new List<BaseGMEvent>();

        public void Unpack()
        {
            Events = new List<BaseGMEvent>();
            if (RollEvents != null)
                Events.AddRange(RollEvents);
            if (TextEvents != null)
                Events.AddRange(TextEvents);
            if (ZoneEvents != null)
                Events.AddRange(ZoneEvents);
        }
    }
}
