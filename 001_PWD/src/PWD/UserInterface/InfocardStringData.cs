/*
 * Keys naming string values of an info card, such as texture name, title and descriptions.
 */
namespace PWD.UserInterface {
    public enum InfocardStringData {
        TextureName,
        Title,
        Description,
        ResourceDescription,
        CardTypeId,
        ShortDescription,
        CollectionInfoTitle,
        SmallIconName,
        FoilDescription
    }
}
