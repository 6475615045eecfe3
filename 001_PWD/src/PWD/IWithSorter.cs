/*
 * Marks objects that carry an array of entity comparers as sort settings.
 */

namespace PWD {
    public interface IWithSorter {
        EntityComparers[] SortSettings { get; }
    }
}
