/*
 * Runs the tutorial overlay. It keeps a static registry of tutorial elements by id. It lifts
 * chosen objects above the tint by moving them to the tutorial layer and raising widget depths,
 * and it saves the original values so they can be put back. It animates the tint around targets
 * and shows messages that wait for a blocker click. Coroutines poll element click flags to learn
 * what the player pressed. CreateSubordinates must run before any message call, because it creates
 * Message. Reset undoes lifted objects, the tint, the message and LastClicked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PWD;
using PWD.UserInterface;
using UnityEngine;

namespace BELVANEX.UserInterface {
    public class TutorialUi : UIController {
        /// <summary>
        /// Added to every widget depth under a lifted object so it draws above the tint. For
        /// example, depth 5 becomes 1005, and Restore sets it back to the saved 5.
        /// </summary>
        private const int FrontDepth = 1000;
        private const float DefaultTintDuration = 0.3f;
        private const float FadeDuration = 0.5f;
        /// <summary>
        /// In ScaleDown mode the tint starts at this multiple of its target size. For example, a
        /// 100x50 target starts at 400x200 and shrinks to 100x50.
        /// </summary>
        private const float ScaleDownFactor = 4f;

        /// <summary>
        /// Static, so every TutorialUi shares it. An entry can outlive the Unity object it points
        /// to, which is why lookups compare against null.
        /// </summary>
        private static readonly Dictionary<string, TutorialElement> Elements = new Dictionary<string, TutorialElement>();

        /// <summary>
        /// Holds one lifted object's original layer for each child and original depth for each
        /// widget, so Restore can set them back exactly.
        /// </summary>
        private class FrontInfo {
            public readonly List<KeyValuePair<GameObject, int>> Layers = new List<KeyValuePair<GameObject, int>>();
            public readonly List<KeyValuePair<UIWidget, int>> Depths = new List<KeyValuePair<UIWidget, int>>();
        }

        [SerializeField]
        private TutorialTint _tint;
        [SerializeField]
        private TutorialClickItMark _clickItMark;
        [SerializeField]
        private TutorialGlow _glow;
        [SerializeField]
        private TutorialBlocker _blocker;

        /// <summary>
        /// Maps each lifted root to its saved originals. Its presence also makes a second
        /// BringToFront a no-op, which keeps the already-raised values from replacing the saved
        /// ones.
        /// </summary>
        private readonly Dictionary<GameObject, FrontInfo> _frontObjects = new Dictionary<GameObject, FrontInfo>();
        /// <summary>
        /// One-shot callback for a click on the tint. It also decides whether AnimateTint sets up
        /// colliders that let that click through.
        /// </summary>
        private Action _tintCenterClick;

        public TutorialMessage Message { get; private set; }

        public TutorialClickItMark ClickItMark {
            get { return _clickItMark; }
        }

        public TutorialGlow Glow {
            get { return _glow; }
        }

        /// <summary>
        /// WaitForClickOn sets this to the id whose click ended the wait.
        /// </summary>
        public string LastClicked { get; set; }

        public override void CreateSubordinates() {
            Message = CreateSubordinate<TutorialUi, TutorialMessage>("Tutorial/Message");
            Message.Hide();

            // AddMissingComponent reuses an existing trigger rather than adding a second one. Tint
            // clicks then reach OnTintCenterClick.
            var trigger = _tint.gameObject.AddMissingComponent<UIEventTrigger>();
            trigger.onClick.Add(new EventDelegate(OnTintCenterClick));
            _tint.gameObject.SetActive(false);
        }

        public static void RegisterTutorialElement(string id, TutorialElement element) {
            // A later registration with the same id replaces the earlier element.
            Elements[id] = element;
        }

        public static void RemoveTutorialElement(string id, bool destroyElement = true) {
            TutorialElement element;
            if (!Elements.TryGetValue(id, out element)) {
                return;
            }
            Elements.Remove(id);
            if (destroyElement && element != null) {
                // Destroy on a component removes only the TutorialElement component, not its game
                // object.
                Destroy(element);
            }
        }

        public static TutorialElement GetTutorialElement(string id) {
            TutorialElement element;
            // Unity's overloaded null check makes a destroyed element that is still registered
            // come back as null.
            if (Elements.TryGetValue(id, out element) && element != null) {
                return element;
            }
            return null;
        }

        /// <summary>
        /// Takes the target's world position through its own camera's viewport into the overlay
        /// camera's world space, then into the overlay parent's local space. z is dropped so the
        /// point lies on the overlay plane even when the two are drawn by different cameras.
        /// </summary>
        public static Vector3 OverlayCoordinates(Transform overlay, Transform target) {
            var overlayCamera = NGUITools.FindCameraForLayer(overlay.gameObject.layer);
            var targetCamera = NGUITools.FindCameraForLayer(target.gameObject.layer);
            var world = overlayCamera.ViewportToWorldPoint(targetCamera.WorldToViewportPoint(target.position));
            var local = overlay.parent.InverseTransformPoint(world);
            return new Vector3(local.x, local.y, 0f);
        }

        public void BringToFront(string id, bool raiseDepth = true, bool moveToTutorialLayer = true) {
            var element = GetTutorialElement(id);
            if (element != null) {
                BringToFront(element.gameObject, raiseDepth, moveToTutorialLayer);
            }
        }

        /// <summary>
        /// Walks every child, inactive ones included. It records each child's layer and widget
        /// depth before changing them. The record is stored even when both flags are false, and in
        /// that case it still blocks a later lift until RestoreDepth.
        /// </summary>
        public void BringToFront(GameObject go, bool raiseDepth = true, bool moveToTutorialLayer = true) {
            if (go == null || _frontObjects.ContainsKey(go)) {
                return;
            }
            var info = new FrontInfo();
            if (moveToTutorialLayer) {
                var layer = LayerMask.NameToLayer(Ui.UiTutorialLayerName);
                foreach (var child in go.GetComponentsInChildren<Transform>(true)) {
                    info.Layers.Add(new KeyValuePair<GameObject, int>(child.gameObject, child.gameObject.layer));
                    child.gameObject.layer = layer;
                }
            }
            if (raiseDepth) {
                foreach (var widget in go.GetComponentsInChildren<UIWidget>(true)) {
                    info.Depths.Add(new KeyValuePair<UIWidget, int>(widget, widget.depth));
                    widget.depth += FrontDepth;
                }
            }
            _frontObjects.Add(go, info);
        }

        public void RestoreDepth(string id) {
            var element = GetTutorialElement(id);
            if (element != null) {
                RestoreDepth(element.gameObject);
            }
        }

        public void RestoreDepth(GameObject go) {
            FrontInfo info;
            if (go == null || !_frontObjects.TryGetValue(go, out info)) {
                return;
            }
            // The entry is removed before restoring, so the same object can be lifted again
            // afterwards.
            _frontObjects.Remove(go);
            Restore(info);
        }

        /// <summary>
        /// Entries whose objects have since been destroyed are skipped rather than written to.
        /// </summary>
        private static void Restore(FrontInfo info) {
            foreach (var layer in info.Layers) {
                if (layer.Key != null) {
                    layer.Key.layer = layer.Value;
                }
            }
            foreach (var depth in info.Depths) {
                if (depth.Key != null) {
                    depth.Key.depth = depth.Value;
                }
            }
        }

        /// <summary>
        /// Joins the widget bounds of every live lifted object, measured relative to the glow's
        /// parent, and pads each axis by 20. For example, a union of 200x80 gives a 220x100 glow.
        /// Nothing is shown when no live lifted object exists.
        /// </summary>
        public void ShowGlowOnFrontObjects() {
            var glowParent = _glow.transform.parent;
            var hasBounds = false;
            var bounds = new Bounds();
            foreach (var go in _frontObjects.Keys) {
                if (go == null) {
                    continue;
                }
                var goBounds = NGUIMath.CalculateRelativeWidgetBounds(glowParent, go.transform);
                if (hasBounds) {
                    bounds.Encapsulate(goBounds);
                }
                else {
                    bounds = goBounds;
                    hasBounds = true;
                }
            }
            if (hasBounds) {
                _glow.Show(bounds.center, (int)bounds.size.x + 20, (int)bounds.size.y + 20);
            }
        }

        public void ShowMessage(string key, TMAlign align = TMAlign.Center, bool invert = false) {
            // The key goes through TextManager.ParseAndFormat. The last flag is false here, while
            // the click-waiting variants pass true.
            Message.Show(TextManager.ParseAndFormat(key), align, invert, false);
        }

        public void HideMessage() {
            Message.Hide();
        }

        public IEnumerator ShowMsgAndWaitClick(string key, TMAlign align, Func<bool> stopPredicate) {
            return ShowMsgAndWaitClick(key, align, false, stopPredicate);
        }

        /// <summary>
        /// Shows the message, waits until the blocker is clicked or stopPredicate turns true, then
        /// hides the message.
        /// </summary>
        public IEnumerator ShowMsgAndWaitClick(string key, TMAlign align = TMAlign.Center, bool invert = false, Func<bool> stopPredicate = null) {
            Message.Show(TextManager.ParseAndFormat(key), align, invert, true);
            yield return WaitBlockerClick(stopPredicate);
            Message.Hide();
        }

        /// <summary>
        /// Shows the messages exactly as given, without ParseAndFormat, and waits for one blocker
        /// click per message under a filled tint. An empty array shows and hides the tint in the
        /// same step.
        /// </summary>
        public IEnumerator ShowSequenceWithTint(string[] messages) {
            ShowFilledTint();
            foreach (var message in messages) {
                Message.Show(message, TMAlign.Center, false, true);
                yield return WaitBlockerClick(null);
            }
            Message.Hide();
            HideTint();
        }

        /// <summary>
        /// Steps the blocker's own enumerator by hand so stopPredicate can be checked after each
        /// step. When it turns true, the blocker is disabled and the wait ends early.
        /// </summary>
        private IEnumerator WaitBlockerClick(Func<bool> stopPredicate) {
            var wait = _blocker.WaitClick();
            while (wait.MoveNext()) {
                if (stopPredicate != null && stopPredicate()) {
                    _blocker.Disable();
                    yield break;
                }
                yield return wait.Current;
            }
        }

        /// <summary>
        /// Clears the flag first so a click made earlier does not count. The element is looked up
        /// again every frame, so an element registered or replaced during the wait is still seen.
        /// When stopPredicate ends the loop, LastClicked stays unchanged.
        /// </summary>
        public IEnumerator WaitForClickOn(string id, Func<bool> stopPredicate = null) {
            var element = GetTutorialElement(id);
            if (element != null) {
                element.WasClicked = false;
            }
            while (stopPredicate == null || !stopPredicate()) {
                element = GetTutorialElement(id);
                if (element != null && element.WasClicked) {
                    element.WasClicked = false;
                    LastClicked = id;
                    break;
                }
                yield return null;
            }
        }

        /// <summary>
        /// Has no stop condition and waits until one of the ids is clicked. When several are
        /// flagged in the same frame, the first in array order wins and the others stay flagged.
        /// </summary>
        public IEnumerator WaitForClickOn(string[] ids) {
            foreach (var id in ids) {
                var element = GetTutorialElement(id);
                if (element != null) {
                    element.WasClicked = false;
                }
            }
            while (true) {
                foreach (var id in ids) {
                    var element = GetTutorialElement(id);
                    if (element != null && element.WasClicked) {
                        element.WasClicked = false;
                        LastClicked = id;
                        yield break;
                    }
                }
                yield return null;
            }
        }

        /// <summary>
        /// An unknown or destroyed id is ignored.
        /// </summary>
        public void SetCustomClick(string id, EventDelegate.Callback action) {
            var element = GetTutorialElement(id);
            if (element != null) {
                element.SetCustomAction(action);
            }
        }

        public void RemoveCustomClick(string id) {
            var element = GetTutorialElement(id);
            if (element != null) {
                element.SetCustomAction(null);
            }
        }

        /// <summary>
        /// Covers the screen at full opacity with solid colliders, and is used for sequences and
        /// fades.
        /// </summary>
        public void ShowFilledTint() {
            _tint.gameObject.SetActive(true);
            _tint.Type = TintType.Filled;
            _tint.alpha = 1f;
            _tint.SetupCollidersSolid();
        }

        public void HideTint() {
            // Also drops any pending center-click callback, so it cannot fire on a later tint.
            _tintCenterClick = null;
            _tint.gameObject.SetActive(false);
        }

        /// <summary>
        /// Call this before FocusTintOn or OverlayTint, because the colliders chosen at the end of
        /// the animation depend on whether a callback is set.
        /// </summary>
        public void SetupTintCenterClick(Action onClick) {
            _tintCenterClick = onClick;
        }

        private void OnTintCenterClick() {
            var onClick = _tintCenterClick;
            // Cleared before the call so the callback fires once, and the callback may register a
            // new one.
            _tintCenterClick = null;
            if (onClick != null) {
                onClick();
            }
        }

        public IEnumerator OverlayTint(GameObject target, float width, float height, float offsetX, float offsetY,
            TintType type, TintAnimMode mode, float duration = DefaultTintDuration) {
            // The offset is added in the overlay's local units, and the size is used exactly as
            // given.
            var position = OverlayCoordinates(_tint.transform, target.transform) + new Vector3(offsetX, offsetY, 0f);
            yield return AnimateTint(position, new Vector2(width, height), type, mode, duration);
        }

        public IEnumerator FocusTintOn(string id, TintType type, TintAnimMode mode, float scale = 1f, float duration = DefaultTintDuration) {
            yield return FocusTintOn(id, new Vector2(scale, scale), type, mode, duration);
        }

        /// <summary>
        /// Scales the element's bounds size per axis around an unchanged center. When the element
        /// is missing, the coroutine ends at once and leaves the tint as it was.
        /// </summary>
        public IEnumerator FocusTintOn(string id, Vector2 scale, TintType type, TintAnimMode mode, float duration = DefaultTintDuration) {
            var element = GetTutorialElement(id);
            if (element == null) {
                yield break;
            }
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(_tint.transform.parent, element.transform);
            yield return AnimateTint(bounds.center, new Vector2(bounds.size.x * scale.x, bounds.size.y * scale.y), type, mode, duration);
        }

        /// <summary>
        /// Turns the tint on, picks starting values from the mode, and moves position, size and
        /// alpha toward the targets over duration in unscaled time.
        /// </summary>
        private IEnumerator AnimateTint(Vector3 position, Vector2 size, TintType type, TintAnimMode mode, float duration) {
            var wasActive = _tint.gameObject.activeSelf;
            _tint.gameObject.SetActive(true);
            _tint.Type = type;

            var fromPosition = position;
            var fromSize = size;
            var fromAlpha = 1f;
            switch (mode) {
                case TintAnimMode.Move:
                    // Move slides from the current tint only if it was already visible; otherwise
                    // the start equals the target and it appears in place.
                    if (wasActive) {
                        fromPosition = _tint.transform.localPosition;
                        fromSize = new Vector2(_tint.width, _tint.height);
                    }
                    break;
                case TintAnimMode.ScaleDown:
                    fromSize = size * ScaleDownFactor;
                    break;
                case TintAnimMode.ScaleUp:
                    fromSize = Vector2.zero;
                    break;
                case TintAnimMode.FromAlpha:
                    fromAlpha = 0f;
                    break;
            }

            // Instant starts the clock at duration, so t is 1 on the first pass and the loop ends
            // without yielding. A duration of 0 or less does the same for every mode.
            var time = mode == TintAnimMode.Instant ? duration : 0f;
            while (true) {
                // For example, with duration 0.3 and time 0.15, t is 0.5, so ScaleUp to a width of
                // 100 gives a width of 50.
                var t = duration > 0f ? Mathf.Clamp01(time / duration) : 1f;
                _tint.transform.localPosition = Vector3.Lerp(fromPosition, position, t);
                var current = Vector2.Lerp(fromSize, size, t);
                // Widget sizes are integers, so each interpolated size is rounded.
                _tint.width = Mathf.RoundToInt(current.x);
                _tint.height = Mathf.RoundToInt(current.y);
                _tint.alpha = Mathf.Lerp(fromAlpha, 1f, t);
                if (t >= 1f) {
                    break;
                }
                yield return null;
                time += Time.unscaledDeltaTime;
            }
            // Colliders are set only after the final frame. Passing true means a center-click
            // callback is waiting.
            _tint.SetupColliders(_tintCenterClick != null);
        }

        /// <summary>
        /// Both tweens ignore the time scale and are matched by realtime waits of 0.5 seconds each.
        /// The tint is hidden at the end, which also clears any center-click callback.
        /// </summary>
        public IEnumerator FadeInAndOut() {
            ShowFilledTint();
            var fadeIn = TweenAlpha.Begin(_tint.gameObject, FadeDuration, 1f);
            fadeIn.from = 0f;
            fadeIn.ignoreTimeScale = true;
            yield return new WaitForSecondsRealtime(FadeDuration);
            var fadeOut = TweenAlpha.Begin(_tint.gameObject, FadeDuration, 0f);
            fadeOut.from = 1f;
            fadeOut.ignoreTimeScale = true;
            yield return new WaitForSecondsRealtime(FadeDuration);
            HideTint();
        }

        /// <summary>
        /// Puts back every lifted object and clears the map. The static element registry is left
        /// untouched.
        /// </summary>
        public override void Reset() {
            Message.Hide();
            _clickItMark.Hide();
            _glow.Hide(true);
            _blocker.Disable();
            HideTint();
            foreach (var info in _frontObjects.Values) {
                Restore(info);
            }
            _frontObjects.Clear();
            LastClicked = null;
        }
    }
}
