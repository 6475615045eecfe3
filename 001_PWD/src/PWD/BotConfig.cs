/*
 * Serializable bot settings. Frequencies are missions per MissionPeriod seconds, and zero disables
 * that mission kind. Win chances are compared against a random number between 0 and 1.
 * HardCooldown is the delay in seconds before a PvP challenge.
 */
using System;

namespace PWD {
    [Serializable]
    public class BotConfig {
        public int BotsCount = 1;
        public bool TakeResourceFromMine = true;

        public float MissionPeriod = 3600f;
        public float HardCooldown = 30f;

        public uint StoryFrequency = 10;
        public uint PVPFrequency = 3;
        public uint RaidFrequency = 2;
        public uint RpveFrequency = 2;
        public uint EpveFrequency = 2;

        public float StoryWinChance = 0.5f;
        public float PVPWinChance = 0.5f;
        public float RaidWinChance = 0.5f;
        public float RpveWinChance = 0.5f;
        public float EpveWinChance = 0.5f;
    }
}
