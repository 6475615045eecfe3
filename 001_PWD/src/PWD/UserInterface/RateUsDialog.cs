/*
 * Shows the rate-us window from a coroutine and waits for an answer. ShowRateUsAndWaitAnswer
 * resets the static answer state, opens the window and yields every frame until a button handler
 * calls Answer. The static MustShowAgain then tells the caller whether to ask again later.
 */
using System.Collections;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class RateUsDialog : Window<RateUsWindowContext>
    {
        [SerializeField]
        private GameObject _neverButton;

        private static bool _answered;

        public static bool MustShowAgain { get; private set; }

        public static IEnumerator ShowRateUsAndWaitAnswer(bool wasShownBefore)
        {
            _answered = false;
            // Defaults to true until a button is pressed, so a caller that reads it before an
            // answer sees a request to show again.
            MustShowAgain = true;

            var dialog = Ui.Get<WindowController>().RateUs;
            if (dialog._neverButton != null)
            {
                // The never button is offered only when the dialog has been shown before.
                dialog._neverButton.SetActive(wasShownBefore);
            }

            Ui.ShowWindow(new RateUsWindowContext());

            while (!_answered)
            {
                yield return null;
            }
        }

        public override void Show(RateUsWindowContext context)
        {
            Enable();
        }

        public override void Hide(bool overlap)
        {
            Disable();
        }

        public void OnRate()
        {
            string marketUrl = ConstantData.GetMarketUrl();
            // The market URL is opened only when one is configured, but the answer is recorded
            // either way.
            if (!string.IsNullOrEmpty(marketUrl))
            {
                Application.OpenURL(marketUrl);
            }

            Answer(false);
        }

        public void OnLater()
        {
            // Only "later" asks for another prompt. Rate and never both set MustShowAgain to
            // false.
            Answer(true);
        }

        public void OnNever()
        {
            Answer(false);
        }

        private void Answer(bool showAgain)
        {
            MustShowAgain = showAgain;
            _answered = true;
            Ui.CloseWindowContext(Context);
        }
    }
}
