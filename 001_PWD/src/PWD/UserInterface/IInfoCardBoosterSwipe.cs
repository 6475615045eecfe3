/*
 * Swipe interface specialized to shop item settings; it adds no members.
 */
namespace PWD.UserInterface {
    public interface IInfoCardBoosterSwipe : IInfoCardSwipe<ShopItemSetting> {
    }
}
