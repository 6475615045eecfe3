/*
 * Card type for creep entities; it adds nothing to EntityCardType.
 */
namespace PWD
{
    public class CreepCardType : EntityCardType
    {
        public CreepCardType(string id, string entityId, uint uniqueNumber) : base(id, entityId, uniqueNumber)
        {
        }
    }
}
