/*
 * Moves the view's model by GroundOffset on init and moves it back by the same offset on the first
 * Dispose, so the two steps must stay paired.
 */
using UnityEngine;

namespace PWD
{
	public class OnGroundFxController : FxController
	{
		protected override void OnInit()
		{
			Vector3 position = View.ModelTransform.position;
			position += View.GroundOffset;
			View.ModelTransform.position = position;
		}

		protected override void OnDispose(bool disposed)
		{
			if (!disposed && View != null)
			{
				Vector3 position = View.ModelTransform.position;
				position -= View.GroundOffset;
				View.ModelTransform.position = position;
			}
		}
	}
}
