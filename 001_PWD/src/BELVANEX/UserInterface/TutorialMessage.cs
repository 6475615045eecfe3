/*
 * Shows a tutorial speech bubble with an avatar. The public Show takes preset positions from an
 * alignment table, and ShowCustome takes positions directly. Both end in the private Show, which
 * sets the text, toggles the continue label, refreshes anchors and fits the click collider to the
 * laid-out content.
 */
using System.Collections.Generic;
using UnityEngine;
using PWD.UserInterface;

namespace BELVANEX.UserInterface {
    public class TutorialMessage : UIControllerSubordinate<TutorialUi> {
        [SerializeField]
        private Transform _avatar;
        [SerializeField]
        private Transform _msg;
        [SerializeField]
        private UILabel _text;
        [SerializeField]
        private UIBasicSprite _bg;
        [SerializeField]
        private UILabel _continueLabel;
        [SerializeField]
        private List<UIWidget> _anchoredElements;
        [SerializeField]
        private BoxCollider2D _collider;
        [SerializeField]
        private GameObject _elementsRoot;

        /// <summary>
        /// Each entry holds avatar x, avatar y, bubble x and bubble y as local positions.
        /// </summary>
        private static readonly Dictionary<TMAlign, Vector4> PositionCrossTable = new Dictionary
            <TMAlign, Vector4> {
                { TMAlign.Top, new Vector4(-401, 851, 149, 839) },
                { TMAlign.HalfTop, new Vector4(-401, 603, 149, 603) },
                { TMAlign.Bottom, new Vector4(-401, -790, 149, -790) },
                { TMAlign.HalfBottom, new Vector4(-401, -390, 149, -390) },
                { TMAlign.Center, new Vector4(-401, 0, 149, 0) }
            };

        public void Show(string text, TMAlign position, bool invert, bool showContinue) {
            Vector4 result;
            if (PositionCrossTable.TryGetValue(position, out result)) {
                // Inverting flips only the x values. For Top, the avatar moves to 401 and the
                // bubble to -149.
                var multiply = invert ? -1 : 1;
                _avatar.localPosition = new Vector3(result.x * multiply, result.y, 0);
                _msg.localPosition = new Vector3(result.z * multiply, result.w, 0);
            }
            Show(text, showContinue);
        }

        public void ShowCustome(Vector3 avatarPos, Vector2 msgPos, string text, bool showContinue = false) {
            _avatar.localPosition = avatarPos;
            _msg.localPosition = msgPos;
            Show(text, showContinue);
	    }

        private void Show(string text, bool showContinue = false) {
            Enable();
            _text.text = text;
            _continueLabel.gameObject.SetActive(showContinue);
            // With the continue label shown, the background reaches 50 units lower. Anchors are
            // then reset so the dependent widgets follow before the bounds are measured.
            _bg.bottomAnchor.absolute = showContinue ? -90 : -40;
            foreach (var element in _anchoredElements) {
                element.ResetAndUpdateAnchors();
            }
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(_elementsRoot.transform, true);
            // The collider is matched to the measured content bounds, so its size follows the
            // length of the text.
            _collider.offset = bounds.center;
            _collider.size = new Vector2(bounds.size.x, bounds.size.y);
        }

        public void Hide() {
            Disable();
        }
    }
}
