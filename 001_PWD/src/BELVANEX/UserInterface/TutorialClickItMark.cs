/*
 * Places a "click here" marker over a tutorial target. The target can be an element id looked up
 * through TutorialUi, a GameObject, or a plain local position.
 */
using UnityEngine;

namespace BELVANEX.UserInterface {
    public class TutorialClickItMark : MonoBehaviour {
        [SerializeField]
        private GameObject _marker;

        public void Enable() {
            _marker.SetActive(true);
        }

        public void Disable() {
            _marker.SetActive(false);
        }

        public void Show(string tutorialElement, Vector2 offset = new Vector2()) {
            var tutorialButtonObject = TutorialUi.GetTutorialElement(tutorialElement);
            // An unknown id is ignored and the marker stays as it was.
            if (tutorialButtonObject == null) {
                return;
            }
            Show(tutorialButtonObject.gameObject, offset);
        }

        public Vector3 Show(GameObject traget, Vector2 offset = new Vector2()) {
            Enable();
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(transform, traget != null);
            var position = TutorialUi.OverlayCoordinates(transform, traget.transform);
            // The marker sits half its own bound height above the target's overlay position, plus
            // the caller's offset. z is then forced to 0, and the returned value is the unshifted
            // target position.
            transform.localPosition = position + new Vector3(0, bounds.extents.y, 0) + new Vector3(offset.x, offset.y, 0);
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
            return position;
        }

        public void Show(Vector3 position) {
            Enable();
            transform.localPosition = position;
        }

        public void Hide() {
            Disable();
        }
    }
}
