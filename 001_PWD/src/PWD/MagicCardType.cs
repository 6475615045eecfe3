/*
 * An entity card type that adds one flag, CanCastAtStart, to the base card type.
 */
namespace PWD
{
    public class MagicCardType : EntityCardType
    {
        public bool CanCastAtStart;

        public MagicCardType(string id, string entityId, uint uniqueNumber) : base(id, entityId, uniqueNumber)
        {
        }
    }
}
