/*
 * Returns the swipe data for the card before or after a given card.
 */
namespace PWD.UserInterface {
    public interface IInfoCardSwipe<T> {
        SwipeData<T> GetPrevCard( T card );
        SwipeData<T> GetNextCard( T card );
    }
}
