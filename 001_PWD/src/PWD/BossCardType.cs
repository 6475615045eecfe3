/*
 * Boss card type; it inherits creep card behaviour without any change.
 */
namespace PWD
{
    public class BossCardType : CreepCardType
    {
        public BossCardType(string id, string entityId, uint uniqueNumber) : base(id, entityId, uniqueNumber)
        {
        }
    }
}
