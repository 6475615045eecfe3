/*
 * Card type for runes. It holds a slot and two levels that SettingsStorage.GenerateEpveRunes
 * compares with the player level; a level of 0 keeps the rune out of that ePvE slot.
 */
namespace PWD
{
    public class RuneCardType : EntityCardType
    {
        public RuneSlots Slot;
        public int MinLevelForEpveSlot1;
        public int MinLevelForEpveSlot2;

        public RuneCardType(string id, string entityId, uint uniqueNumber) : base(id, entityId, uniqueNumber)
        {
        }

        public override bool IsUnlockedAsContent { get { return true; } }
    }
}
