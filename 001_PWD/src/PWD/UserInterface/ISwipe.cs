/*
 * Contract for swipeable views: check CanSwipe, start, move by left, right and center positions or
 * scale factors, then finish toward one side.
 */
namespace PWD.UserInterface {
    public interface ISwipe {
        bool CanSwipe();
        void StartSwipe();
        void DoSwipe( float leftX, float rightX, float centerX );
        void DoSwipeScale( float leftScaleFactor, float rightScaleFactor, float centerScaleFactor );
        void DoPrepareSwipe();
        void FinishSwipe( bool toLeft );
        SwipeSettings SwipeSettings { get; set; }
    }
}
