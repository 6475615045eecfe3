/*
 * Two sort modes: PrioritySort 0 is the default, PriceSort 1.
 */
namespace PWD.UserInterface {
    public enum SortPanelState {
        PrioritySort,
        PriceSort
    }
}
