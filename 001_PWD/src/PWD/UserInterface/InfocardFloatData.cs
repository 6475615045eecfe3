/*
 * Keys naming float values of an info card; only FuseExp, value 0.
 */
namespace PWD.UserInterface {
    public enum InfocardFloatData {
        FuseExp,
    }
}
