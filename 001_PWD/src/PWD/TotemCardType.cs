/*
 * Entity card type whose IsUnlockedAsContent is always true, regardless of any other state.
 */
namespace PWD
{
    public class TotemCardType : EntityCardType
    {
        public TotemCardType(string id, string entityId, uint uniqueNumber) : base(id, entityId, uniqueNumber)
        {
        }

        public override bool IsUnlockedAsContent { get { return true; } }
    }
}
