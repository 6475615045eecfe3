/*
 * A named pool of topology settings with spawn settings, plus an optional battle difficulty and
 * difficulty mode left null when unset.
 */
namespace PWD
{
    public class GeneratorSettings
    {
        public string SettingsName;
        public TopologySetting[] SettingsPool;
        public int? BattleDifficulty;
        public DifficultyMode? DifficultyMode;
        public SpawnGeneratorSettings SpawnGeneratorSettings;
        public SpawnSettings SpawnSettings;
    }
}
