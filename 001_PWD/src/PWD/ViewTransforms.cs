/*
 * Named view transform slots numbered 0 to 8; None is the default.
 */
namespace PWD {
    public enum ViewTransforms {
        None,
        Main,
        Model,
        Body,
        Shooter,
        Icons,
        Health,
        Prime,
        FlyBuff
    }
}
