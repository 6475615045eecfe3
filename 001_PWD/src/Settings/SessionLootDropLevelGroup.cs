/*
 * Groups loot-drop rows under a minimum level, with rows starting empty.
 */
using System.Collections.Generic;

namespace Settings
{
    public class SessionLootDropLevelGroup
    {
        public int minLevel;
        public List<SessionLootDropRow> rows = new List<SessionLootDropRow>();
    }
}
