/*
 * Marks objects that carry an AbilitySettings instance.
 */
namespace PWD{
    public interface IWithAbilitySettings {
        AbilitySettings AbilitySettings { get; }
    }
}
