/*
 * Marks objects that carry an array of entity comparers as sort settings.
 */
using LitJson;

namespace PWD {
    public interface IWithSorter {
        EntityComparers[] SortSettings { get; }
    }
}
