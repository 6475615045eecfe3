/*
 * Button whose icon is chosen by index or stepped back to the previous one.
 */
namespace PWD.UserInterface {
    public interface IMultiIconButton {
        void SetIconIndex( int iconIdx );
        void SetPreviousIcon();
    }
}
