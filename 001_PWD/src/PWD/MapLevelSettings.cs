/*
 * Names a map and its prefab. GetGeneratorSettings returns First only at zero completions when
 * First is set, and Default otherwise.
 */
namespace PWD
{
    public class MapLevelSettings
    {
        public string MapName;
        public string PrefabName;
        public GeneratorSettings Default;
        public GeneratorSettings First;

        public GeneratorSettings GetGeneratorSettings(int completeCount)
        {
            return completeCount == 0 && First != null ? First : Default;
        }
    }
}
