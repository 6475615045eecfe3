/*
 * When to play: never, always, or after the filter.
 */
namespace PWD
{

    public enum PlayCondition
    {
        Never,
        Always,
        AfterFilter
    }
}
