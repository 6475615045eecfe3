/*
 * Draws a fading highlight frame around a tutorial target. Show places and sizes the glow sprite
 * from the target's bounds or from given values. Enable fades it in over 0.8 seconds. Hide fades
 * it out and deactivates it when that tween ends, or deactivates it at once.
 */
using UnityEngine;

namespace BELVANEX.UserInterface {
    public class TutorialGlow : MonoBehaviour {
        [SerializeField]
        private UIAtlasedSprite _glow;
        
        public void Enable() {
            _glow.gameObject.SetActive(true);
            // Any tween already on the object is destroyed first, so a fade-out still running
            // cannot call Disable after this fade-in starts.
            var tweenAlpha = GetComponent<TweenAlpha>();
            if (tweenAlpha != null) {
                DestroyImmediate(tweenAlpha);
            }
            var tween = TweenAlpha.Begin(gameObject, 0.8f, 1f);
            tween.from = 0f;
            tween.ignoreTimeScale = true;
            tween.onFinished.Clear();
        }

        public void Disable() {
            _glow.alpha = 0;
            _glow.gameObject.SetActive(false);
        }

        public void Show(string tutorialElement, Vector2 offset = new Vector2(), Vector2 sizeOffset = new Vector2()) {
            var tutorialButtonObject = TutorialUi.GetTutorialElement(tutorialElement);
            if (tutorialButtonObject == null) {
                return;
            }
            Show(tutorialButtonObject.gameObject, offset, sizeOffset);
        }

        public void Show(GameObject traget, Vector2 offset = new Vector2(), Vector2 sizeOffset = new Vector2()) {
            Enable();
            // Bounds are measured in the parent's space, because localPosition is set in that
            // space. The frame is 20 units larger than the target on each axis plus sizeOffset, so
            // a 100×40 target gets a 120×60 glow.
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(transform.parent, traget.transform); 
            transform.localPosition = bounds.center + new Vector3(offset.x, offset.y, 0);
            _glow.width = (int)(bounds.size.x + 20f + sizeOffset.x);
            _glow.height = (int)(bounds.size.y + 20f + sizeOffset.y);
        }

        public void Show(Vector3 position, int width, int height) {
            Enable();
            transform.localPosition = position;
            _glow.width = width;
            _glow.height = height;
        }

        public void Hide(bool immediately = false) {
            if (immediately) {
                Disable();
                return;
            }
                
            // Time scale is ignored, so the fade still runs while the game is paused. Disable then
            // zeroes alpha and deactivates the sprite.
            var tween = TweenAlpha.Begin(gameObject, 0.8f, 0);
            tween.from = 1f;
            tween.ignoreTimeScale = true;
            tween.onFinished.Clear();
            tween.onFinished.Add(new EventDelegate(Disable));
        }
    }
}
