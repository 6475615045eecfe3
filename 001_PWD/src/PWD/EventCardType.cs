/*
 * Card type for event entities; it always counts as unlocked content, so it is never new.
 */
namespace PWD
{
    public class EventCardType : EntityCardType
    {
        public EventCardType(string id, string entityId, uint uniqueNumber) : base(id, entityId, uniqueNumber)
        {
        }

        public override bool IsUnlockedAsContent { get { return true; } }
    }
}
