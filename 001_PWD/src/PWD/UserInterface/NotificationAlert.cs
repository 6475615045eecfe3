/*
 * Shows a timed text alert. Show displays the text now and hides the alert after the given
 * duration. DelayedShow keeps the label hidden during a delay, then does the same. Both stop
 * earlier coroutines first, so the latest call replaces any pending show or hide.
 */
using System.Collections;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class NotificationAlert : UIControllerSubordinate<CommonUiController>
    {
        [SerializeField]
        private UILabel _label;

        public void Show(string text, float duration)
        {
            Enable();
            StopAllCoroutines();
            _label.text = text;
            StartCoroutine(HideAfter(duration));
        }

        public void DelayedShow(string text, float delay, float duration)
        {
            // Enable comes before StartCoroutine, because Unity cannot start a coroutine on an
            // inactive object.
            Enable();
            StopAllCoroutines();
            StartCoroutine(ShowAfter(text, delay, duration));
        }

        private IEnumerator ShowAfter(string text, float delay, float duration)
        {
            _label.gameObject.SetActive(false);
            yield return new WaitForSeconds(delay);
            _label.gameObject.SetActive(true);
            _label.text = text;
            // Yielding an IEnumerator runs HideAfter as a nested coroutine, so the whole
            // delay-show-hide sequence is cancelled by one StopAllCoroutines.
            yield return HideAfter(duration);
        }

        private IEnumerator HideAfter(float duration)
        {
            yield return new WaitForSeconds(duration);
            Disable();
        }
    }
}
