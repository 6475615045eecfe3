/*
 * Controls an orthographic camera's size, always clamped to [MinZoom, MaxZoom]. A smaller size
 * shows less, so it is zoomed in. Each size change raises CameraZoomed. Update either animates
 * toward a target set by ZoomIn or applies a two-finger pinch. While an animation runs, pinch
 * input is ignored.
 */
using System;
using UnityEngine;

namespace PWD.UserInterface
{
	public class PinchZoom : MonoBehaviour
	{
		private const float ZoomSpeed = 5f;
		private const float PinchSensitivity = 0.01f;

		public float MinZoom = 1f;
		public float MaxZoom = 2f;
		public BoxCollider2D TargetCollider;

		private Camera _camera;
		private float _targetZoom;

		public event Action<float> CameraZoomed;

		public bool GoToTargetZoom { get; private set; }

		private Camera Camera
		{
			get
			{
				if (_camera == null)
					_camera = GetComponent<Camera>();
				return _camera;
			}
		}

		public float GetOrthoSize()
		{
			return Camera.orthographicSize;
		}

		public void SetOrthoSize(float size)
		{
			Camera.orthographicSize = Mathf.Clamp(size, MinZoom, MaxZoom);
			InvokeZoomEvent();
		}

		public void InvokeZoomEvent()
		{
			if (CameraZoomed != null)
				CameraZoomed(GetOrthoSize());
		}

		public void ZoomIn()
		{
			// MinZoom is the smallest orthographic size, which makes it the closest zoom.
			_targetZoom = MinZoom;
			GoToTargetZoom = true;
		}

		private void Update()
		{
			if (GoToTargetZoom)
			{
				// Moves at most 5 size units per second. For example, going from 2 to 1 takes 0.2
				// s.
				float size = Mathf.MoveTowards(GetOrthoSize(), _targetZoom, ZoomSpeed * Time.unscaledDeltaTime);
				SetOrthoSize(size);
				// The target is clamped before comparing, so a target outside the limits still
				// ends the animation once the size reaches the nearest limit.
				GoToTargetZoom = !Mathf.Approximately(GetOrthoSize(), Mathf.Clamp(_targetZoom, MinZoom, MaxZoom));
				return;
			}

			if (Input.touchCount != 2)
				return;

			Touch first = Input.GetTouch(0);
			Touch second = Input.GetTouch(1);
			float previous = ((first.position - first.deltaPosition) - (second.position - second.deltaPosition)).magnitude;
			float current = (first.position - second.position).magnitude;
			// Spreading fingers makes current larger than previous, so the size shrinks and the
			// camera zooms in. For example, a 100-pixel spread reduces the size by 1.
			SetOrthoSize(GetOrthoSize() + (previous - current) * PinchSensitivity);
		}
	}
}
