/*
 * Entity card type that only forwards its constructor arguments to its base.
 */
namespace PWD
{
    public class TowerCardType : EntityCardType
    {
        public TowerCardType(string id, string entityId, uint uniqueNumber) : base(id, entityId, uniqueNumber)
        {
        }
    }
}
