/*
 * Places and scales the circle that marks a force touch, turning a screen position into a point
 * local to this mark's parent.
 */
using UnityEngine;

namespace PWD.UserInterface
{
    public class ForceTouchMark : UIControllerSubordinate<CommonUiController>
    {
        [SerializeField]
        private Transform _circle = null;

        public void SetForce(Vector2 touchPos, float scale)
        {
            var cam = NGUITools.FindCameraForLayer(gameObject.layer);
            // Pixels divided by camera size give viewport coordinates, clamped to 0..1 so a touch
            // off the camera lands on its edge.
            touchPos.x = Mathf.Clamp01(touchPos.x / cam.pixelWidth);
            touchPos.y = Mathf.Clamp01(touchPos.y / cam.pixelHeight);
            var worldPos = cam.ViewportToWorldPoint(touchPos);
            var localPos = transform.parent.InverseTransformPoint(worldPos);
            _circle.localPosition = localPos;
            // Scale grows with force: 0.2 gives 1.0 and 1.0 gives 1.8.
            _circle.localScale = Vector3.one * (0.8f + scale);
        }
    }
}
