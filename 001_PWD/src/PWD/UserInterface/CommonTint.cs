/*
 * Controls a tint panel that fades in and out. Show starts an alpha tween from 0 to the target,
 * and InstantShow sets the panel alpha at once. Hide tweens from the last recorded alpha to 0,
 * then Hidden zeroes the panel, restores the default sprite height and disables the controller.
 * Enabled reports the requested state, which turns false as soon as Hide starts rather than when
 * the fade ends.
 */
using UnityEngine;

namespace PWD.UserInterface
{
    public class CommonTint : UIController
    {
        public const int DefaultTintHeight = 2200;

        [SerializeField]
        private UIPanel _panel;

        public override bool Enabled { get { return _actualyEnabled; } }

        [SerializeField]
        private Collider2D _collider;

        [SerializeField]
        private UIBasicSprite _sprite;
        
        private bool _actualyEnabled = false;
        private float _lastAlpha;
        private const float FadeTime = 0.2f;

        public void Show(float alpha = 1f, float duration = FadeTime, EventDelegate.Callback onFinished = null)
        {
            Enable();

            _lastAlpha = alpha;
            _actualyEnabled = true;
            var fadeNow = GetComponent<TweenAlpha>();
            // Destroying any running tween first stops an earlier fade, such as a pending Hide
            // whose Hidden would disable the tint, from finishing after this show.
            if (fadeNow)
                DestroyImmediate(fadeNow);

            var ta = TweenAlpha.Begin(gameObject, duration, alpha);
            // Forcing from to 0 makes every Show fade in from transparent, even when the tint is
            // already visible.
            ta.from = 0f;
            ta.ignoreTimeScale = true;
            ta.onFinished.Clear();
            if (onFinished != null)
                ta.onFinished.Add(new EventDelegate(onFinished));
        }

        public void InstantShow(float alpha = 1f)
        {
            Enable();

            _lastAlpha = alpha;
            _actualyEnabled = true;
            var fadeNow = GetComponent<TweenAlpha>();
            if (fadeNow != null)
                DestroyImmediate(fadeNow);

            GetComponent<UIPanel>().alpha = alpha;
        }

        public void SetDepthAndCollider(int depth, bool colliderEnabled = true)
        {
            _panel.depth = depth;
            _collider.enabled = colliderEnabled;
        }

        public void SetCustomeHeight(int height)
        {
            _sprite.height = height;
        }

        public void SetAlpha(float alpha) 
        {
            // Writes the sprite's alpha rather than the panel's, but still records the value Hide
            // fades from.
            _lastAlpha = alpha;
            _sprite.alpha = alpha;
        }

        public void Hide(float duration = FadeTime, EventDelegate.Callback onFinished = null)
        {
            var fadeOut = TweenAlpha.Begin(gameObject, duration, 0);
            fadeOut.from = _lastAlpha;
            fadeOut.ignoreTimeScale = true;
            fadeOut.onFinished.Clear();
            fadeOut.onFinished.Add(new EventDelegate(Hidden));
            if (onFinished != null)
                fadeOut.onFinished.Add(new EventDelegate(onFinished));

            _actualyEnabled = false;
        }

        private void Hidden()
        {
            _panel.alpha = 0;
            _sprite.height = DefaultTintHeight;

            Disable();
        }

        public void TweenTintHeight(int height)
        {
            TweenHeight.Begin(_sprite, 0.1f, height);
        }

        public override void Reset()
        {
        }
    }
}
