/*
 * Immutable named topology option with a weight, a level and a difficulty increment; level and
 * increment default to zero.
 */
namespace PWD
{
    public class TopologySetting
    {
        public readonly string Name;
        public readonly float Weight;
        public readonly int Level;
        public readonly float DifficaltyInc;

        public TopologySetting(string name, float weight, int level = 0, float difficaltyInc = 0f)
        {
            Name = name;
            Weight = weight;
            Level = level;
            DifficaltyInc = difficaltyInc;
        }
    }
}
