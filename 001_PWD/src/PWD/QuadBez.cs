/*
 * Evaluates a quadratic Bezier curve and draws it as a gizmo polyline.
 */
using UnityEngine;

namespace PWD
{
	/// <summary>
	/// Quadratic Bezier curve from start to end, bent toward control.
	/// </summary>
	public class QuadBez
	{
		private const int GizmoSteps = 16;

		public Vector3 Start;
		public Vector3 End;
		public Vector3 Control;

		public QuadBez(Vector3 start, Vector3 end, Vector3 control)
		{
			Start = start;
			End = end;
			Control = control;
		}

		public Vector3 Interp(float t)
		{
			float u = 1f - t;
			// At t = 0.5 the weights are 0.25, 0.5 and 0.25, so the point lies halfway between the
			// chord midpoint and Control.
			return u * u * Start + 2f * u * t * Control + t * t * End;
		}

		public void GizmoDraw()
		{
			Vector3 prev = Start;
			for (int i = 1; i <= GizmoSteps; i++)
			{
				Vector3 next = Interp((float)i / GizmoSteps);
				Gizmos.DrawLine(prev, next);
				prev = next;
			}
		}
	}
}
