/*
 * String keys that identify creep and totem entities.
 */
namespace PWD
{
    public static class EntityKeys
    {
        /// <summary>
        /// Creep keys take the form "&lt;kind&gt;_creep".
        /// </summary>
        public const string CREEP_BOMBER = "bomber_creep";
        public const string CREEP_FLY = "fly_creep";
        public const string CREEP_IMMUNE = "immune_creep";
        public const string CREEP_MAGE = "mage_creep";
        public const string CREEP_MOLE = "mole_creep";
        public const string CREEP_POLLYWOG = "pollywog_creep";
        public const string CREEP_ROBOT = "robot_creep";
        public const string CREEP_SMALL = "small_creep";
        public const string CREEP_YETI = "yeti_creep";
        public const string CREEP_ZOMBIE = "zombie_creep";

        public const string ACCELERATE_TOTEM = "accelerate_totem";
        public const string BUFF_TOTEM = "buff_totem";
        public const string CLONE_TOTEM = "clone_totem";
        public const string DAMAGE_TOTEM = "damage_totem";
        public const string DEBUFF_TOTEM = "debuff_totem";
        public const string HEAL_TOTEM = "heal_totem";
        public const string INVISIBLE_TOTEM = "invisible_totem";
        public const string MAGIC_COOLDOWN_TOTEM = "magic_cooldown_totem";
        /// <summary>
        /// Spawner totem keys add a suffix named after one of the creep kinds above.
        /// </summary>
        public const string SPAWNER_TOTEM = "spawner_totem";
        public const string SPAWNER_TOTEM_BOMBER = "spawner_totem_bomber";
        public const string SPAWNER_TOTEM_FLY = "spawner_totem_fly";
        public const string SPAWNER_TOTEM_IMMUNE = "spawner_totem_immune";
        public const string SPAWNER_TOTEM_MOLE = "spawner_totem_mole";
        public const string SPAWNER_TOTEM_POLLYWOG = "spawner_totem_pollywog";
        public const string SPAWNER_TOTEM_ROBOT = "spawner_totem_robot";
        public const string SPAWNER_TOTEM_YETI = "spawner_totem_yeti";
        public const string SPAWNER_TOTEM_ZOMBIE = "spawner_totem_zombie";
        public const string TARGET_TOTEM = "target_totem";
        /// <summary>
        /// The bare key "totem" sits alongside the specific totem keys.
        /// </summary>
        public const string TOTEM = "totem";
        public const string TOWER_DAMAGE_TOTEM = "tower_damage_totem";
        public const string UNDERGROUND_TOTEM = "underground_totem";
    }
}
