/*
 * An immutable recipe entry: an essence type and a quality, with the count of that essence needed.
 * The constructor sets all three.
 */
namespace PWD
{
    public class EvolveRecipe
    {
        public readonly EssenceTypes Type;
        public readonly int Quality;
        public readonly int NeedCount;

        public EvolveRecipe(EssenceTypes type, int quality, int needCount)
        {
            Type = type;
            Quality = quality;
            NeedCount = needCount;
        }
    }
}
