/*
 * Sets the view's shader on init and restores the view's shader and color on the first Dispose.
 */
using UnityEngine;

namespace PWD
{
	public class ShaderFxController : FxController
	{
		public Shader shader;

		protected override void OnInit()
		{
			View.SetShader(shader);
		}

		protected override void OnDispose(bool disposed)
		{
			if (!disposed && View != null)
			{
				View.RestoreShaderAndColor(true);
			}
		}
	}
}
