using UnityEngine;

namespace PWD
{
	/// <summary>
	/// Renders circles into a texture as a soft distance field: alpha 1 inside a circle, falling to
	/// 0 over the falloff width outside it, with the edge pushed out by the offset.
	/// </summary>
	public class SDF
	{
		public struct Circle
		{
			public float X;
			public float Y;
			public float Radius;

			public bool Equals(float x, float y, float radius)
			{
				return Mathf.Approximately(X, x) && Mathf.Approximately(Y, y) && Mathf.Approximately(Radius, radius);
			}
		}

		private readonly float _edgeOffset;
		private readonly float _falloff;

		public SDF(float edgeOffset, float falloff)
		{
			_edgeOffset = edgeOffset;
			_falloff = falloff > 0f ? falloff : 1f;
		}

		public void DFCalculate(Texture2D texture, Circle[] circles, int width, int height)
		{
			var pixels = new Color[width * height];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					float distance = float.MaxValue;
					for (int i = 0; i < circles.Length; i++)
					{
						float dx = x - circles[i].X;
						float dy = y - circles[i].Y;
						float d = Mathf.Sqrt(dx * dx + dy * dy) - circles[i].Radius;
						if (d < distance)
						{
							distance = d;
						}
					}
					float alpha = circles.Length > 0 ? Mathf.Clamp01(1f - (distance - _edgeOffset) / _falloff) : 0f;
					pixels[y * width + x] = new Color(1f, 1f, 1f, alpha);
				}
			}
			texture.SetPixels(pixels);
			texture.Apply();
		}
	}
}
