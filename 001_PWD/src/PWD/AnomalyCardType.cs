/*
 * Card type for anomaly entities that always counts as unlocked content, so CanBeNew is false.
 */
namespace PWD
{
    public class AnomalyCardType : EntityCardType
    {
        public AnomalyCardType(string id, string entityId, uint uniqueNumber) : base(id, entityId, uniqueNumber)
        {
        }

        public override bool IsUnlockedAsContent { get { return true; } }
    }
}
