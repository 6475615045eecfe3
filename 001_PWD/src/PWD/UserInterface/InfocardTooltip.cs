/*
 * Places a tooltip in world space around a target widget inside its enclosing NGUI panel. Show
 * converts the pixel offsets, keeps the background horizontally within the panel, and picks above
 * or below the target. The new positions are applied a frame later by a coroutine while the
 * background is hidden.
 */
using System.Collections;
using UnityEngine;


namespace PWD.UserInterface
{
    public class InfocardTooltip : MonoBehaviour
    {
        [SerializeField] private Transform _arrow;
        [SerializeField] private Transform _background;
        [SerializeField] private UILabel _text;
        /// <summary>
        /// Both offsets are in pixels and are divided by screen height times the root's pixel size
        /// adjustment before use.
        /// </summary>
        public float _sideOffset = 50f;
        public float _arrowOffset = 5f;

        public void Show(Transform target, string text, bool forceDown = false, float downOffset = 0f, bool forceUp = false)
        {
            _text.text = text;
            gameObject.SetActive(true);
            bool isCenter = false;
            UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
            UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
            float pixelRatio = Screen.height * root.pixelSizeAdjustment;
            downOffset = downOffset / pixelRatio;
            float arrOffset = _arrowOffset / pixelRatio;
            float sideOffset = _sideOffset / pixelRatio;

            Bounds panelBounds = NGUIMath.CalculateAbsoluteWidgetBounds(panel.transform);
            Bounds backgroundBounds = NGUIMath.CalculateAbsoluteWidgetBounds(_background);
            Bounds targetBounds = NGUIMath.CalculateAbsoluteWidgetBounds(target);

            Vector2 backgroundPosition = Vector2.zero;
            // When a background centred on the target would cross the panel's left edge it is
            // pinned inside that edge plus the side offset, and likewise for the right edge;
            // otherwise it is centred.
            if (targetBounds.center.x - backgroundBounds.size.x/2 < panelBounds.min.x)
            {
                backgroundPosition.x = backgroundBounds.size.x/2 + panelBounds.min.x + sideOffset;
            }
            else if (targetBounds.center.x + backgroundBounds.size.x/2 > panelBounds.max.x)
            {
                backgroundPosition.x = panelBounds.max.x - backgroundBounds.size.x/2 - sideOffset;
            }
            else
            {
                isCenter = true;
                backgroundPosition.x = targetBounds.center.x;
            }

            Bounds arrowBounds = NGUIMath.CalculateAbsoluteWidgetBounds(_arrow);
            Vector3 arrowRotation = Vector3.zero;
            Vector3 arrowPosition;
            // Goes above when the arrow, background and target top fit under the panel top, unless
            // forceDown; forceUp always wins.
            if (forceUp ||
                !forceDown && arrowBounds.size.y + backgroundBounds.size.y + targetBounds.max.y <= panelBounds.max.y)
            {
                arrowPosition = new Vector3(targetBounds.center.x, targetBounds.max.y);
                backgroundPosition.y = targetBounds.max.y + arrowBounds.size.y - arrOffset;
            }
            else
            {
                // Below, the arrow is turned 180 degrees and the background hangs under it, and
                // downOffset only shifts a centred background.
                arrowRotation.z = 180;
                arrowPosition = new Vector3(targetBounds.center.x, targetBounds.min.y);
                backgroundPosition.y = arrowPosition.y - arrowBounds.size.y - backgroundBounds.size.y + arrOffset*6;
                if (isCenter)
                {
                    backgroundPosition.x += downOffset;
                }
            }
            // Keeps the background hidden until the coroutine applies the positions one frame
            // later.
            _background.gameObject.SetActive(false);
            StartCoroutine(SetPositions(arrowPosition, backgroundPosition, arrowRotation));
        }

        private IEnumerator SetPositions(Vector3 arrowPosition, Vector3 backPosition, Vector3 arrowRotation)
        {
            yield return null;
            _arrow.position = arrowPosition;
            _background.position = backPosition;
            _arrow.rotation = Quaternion.Euler(arrowRotation);
            _background.gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
