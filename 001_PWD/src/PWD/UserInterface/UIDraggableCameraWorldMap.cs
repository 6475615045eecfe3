/*
 * Keeps the world-map camera inside the bounds of rootForBounds's 2D collider, widened by
 * FloatingZone on every side. ConstrainToBounds works out how far the camera's view rectangle lies
 * outside those bounds, then moves the camera back, either at once or with a spring.
 */
using Code.Utils;
using UnityEngine;

public class UIDraggableCameraWorldMap : MonoBehaviour
{
	private const float SpringStrength = 13f;

	public Transform rootForBounds;
	public Vector3 FloatingZone;

	private Camera _camera;

	public Bounds Bounds
	{
		get
		{
			var bounds = rootForBounds.GetComponent<Collider2D>().bounds;
			// Adding twice FloatingZone to the size widens each side by FloatingZone: a width of
			// 20 with FloatingZone.x of 3 becomes 26, reaching 3 past each edge.
			return new Bounds(bounds.center, bounds.size + FloatingZone * 2f);
		}
	}

	public void ConstrainToBounds(bool immediate)
	{
		if (_camera == null)
			_camera = GetComponent<Camera>();

		var bounds = Bounds;
		Vector2 position = transform.position;
		Vector2 extents = _camera.Extents();
		Vector2 offset = NGUIMath.ConstrainRect(position - extents, position + extents, bounds.min, bounds.max);
		// An offset shorter than 0.01 units, whose square is below 0.0001, is ignored, so tiny
		// offsets start no spring.
		if (offset.sqrMagnitude < 0.0001f)
			return;

		// Only x and y move; the camera keeps its z.
		Vector3 target = transform.position + new Vector3(offset.x, offset.y, 0f);
		if (immediate)
		{
			transform.position = target;
			return;
		}

		var spring = SpringPosition.Begin(gameObject, target, SpringStrength);
		spring.worldSpace = true;
	}
}
