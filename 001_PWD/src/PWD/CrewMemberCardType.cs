/*
 * Card type for crew member entities; it adds nothing beyond its base.
 */
namespace PWD
{
    public class CrewMemberCardType : EntityCardType
    {
        public CrewMemberCardType(string id, string entityId, uint uniqueNumber) : base(id, entityId, uniqueNumber)
        {
        }
    }
}
