/*
 * Plain data describing one ability, read by Ability.Create to pick a type and by the ability
 * classes for duration, ticks, modifiers, damage, heal and death handling.
 */
namespace PWD {
    public class AbilitySettings {
        public AbilityTypes AbilityType;
        public string AbilityGroup;
        public Damage Damage;
        public Heal Heal;
        public ModifierGetter Duration;
        /// <summary>
        /// Tick rate for dot abilities; with a non-positive duration, one tick lasts 1 /
        /// TicksPerSecond seconds.
        /// </summary>
        public float TicksPerSecond = 1f;
        public bool DontRemoveUnderSilenceOrStun;
        public ModifierSettings[] Modifiers;
        public ModifierSettings[] DependentModifiers;
        public OnDeadBehaviors OnDeadBehavior;
        public string SourceName;
        public ToHitChance ToHitChance;
        public string NodeName;
        public float Radius;
        public EntityFilterSettings FilterSettings;
    }
}
