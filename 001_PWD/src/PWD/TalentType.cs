/*
 * Three talent kinds with implicit values: Gun 0, Hangar 1, Drive 2.
 */
namespace PWD {
    public enum TalentType {
        Gun,
        Hangar,
        Drive
    }
}
