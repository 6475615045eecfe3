/*
 * Marks objects that carry entity filter settings.
 */
namespace PWD { 
    public interface IWithFilterSettings {
        EntityFilterSettings FilterSettings { get; }
    }
}
