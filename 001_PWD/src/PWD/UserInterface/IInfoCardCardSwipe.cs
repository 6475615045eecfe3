/*
 * Swipe interface specialized to card instances; it adds no members.
 */
namespace PWD.UserInterface {
    public interface IInfoCardCardSwipe : IInfoCardSwipe<ICardInstance> {
    }
}
