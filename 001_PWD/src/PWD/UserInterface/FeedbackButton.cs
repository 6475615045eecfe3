/*
 * Button that plays an animation while the message of the day is new. When pressed, it marks the
 * message seen and opens the feedback window with it.
 */
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class FeedbackButton : UIControllerSubordinate<CommonUiController>
    {
        [SerializeField] Animation _quizAnim;

        public void Show()
        {
            Enable();
        }

        void Update()
        {
            // Acts only when the playing state and the new flag disagree, so Play or Stop isn't
            // repeated every frame; Rewind resets the animation time before it stops.
            if (_quizAnim.isPlaying != Core.Client.MessageOfTheDayIsNew)
            {
                if (Core.Client.MessageOfTheDayIsNew)
                {
                    _quizAnim.Play();
                }
                else
                {
                    _quizAnim.Rewind();
                    _quizAnim.Stop();
                }

            }
        }

        public void ShowFeedbackWindow()
        {
            Core.Client.SeenMessageOfTheDay();
            Ui.Get<WindowController>().ShowWindow(new FeedbackWindowContext(Core.Client.MessageOfTheDay));
        }
    }
}
