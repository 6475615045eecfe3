/*
 * Draws fog as a flat square plane above the map, whose material samples a 64 by 64 alpha texture.
 * Awake builds the texture, the plane mesh and the fog material. It takes the clouds texture from
 * the library or loads it by name. Each UpdateTexture call maps every active cloud part from world
 * coordinates to a circle in texels and has the SDF helper render the circles into the texture.
 * When there are no circles, the texture is cleared once and left alone until circles return.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace PWD {
	public class GlobalFogComponentScript : MonoBehaviour {
		private const int PLANE_SIZE = 2500;
		private const int PLANE_Y = 100;

		private const int TEXTURE_SIZE = 64;

		private Texture2D _fogTexture;
		private bool _textureIsCleared;

		private MeshRenderer _meshRenderer;

		private float _coef = 1;
		private float _posCoef = 1;

		SDF sdf = new SDF(2, 16);

		private void Awake () {
			// _coef is texels per world unit, 64 / 2500 = 0.0256. _posCoef of 31.5 moves the world
			// origin to the texture centre, so world x 0 maps to texel 31.5 and x 1250 maps to
			// 63.5.
			_coef = TEXTURE_SIZE / (float)PLANE_SIZE;
			_posCoef = TEXTURE_SIZE / 2f - 0.5f;

			// Alpha8 keeps a single alpha channel with no mipmaps.
			_fogTexture = new Texture2D (TEXTURE_SIZE, TEXTURE_SIZE, TextureFormat.Alpha8, false);
			ClearTexture ();
			_fogTexture.wrapMode = TextureWrapMode.Clamp;

			MeshFilter meshFilter = gameObject.AddComponent<MeshFilter> ();
			meshFilter.mesh = CreatePlane ();

			_meshRenderer = gameObject.AddComponent<MeshRenderer> ();
			_meshRenderer.material = new Material (Library.Instance.fogShader);
			_meshRenderer.material.SetTexture ("_Nightmap", _fogTexture);

			_meshRenderer.material.SetFloat ("_Size", PLANE_SIZE);

			if (Library.Instance.fogTexture != null) {
				_meshRenderer.material.SetTexture ("_CloudsTex", Library.Instance.fogTexture);
			} else {
				// Fallback loads cloudScreen through a callback; OnDestroy unloads the same name.
				Core.Loader.Load<Texture2D> ("cloudScreen", tex => { _meshRenderer.material.SetTexture ("_CloudsTex", tex); });
			}
		}

		private void OnDestroy () {
			if (_meshRenderer != null) Destroy (_meshRenderer.sharedMaterial);
			Destroy (_fogTexture);
			if (Core.Loader != null) {
				Core.Loader.Unload ("cloudScreen");
			}
		}

		public void UpdateTexture (HashSet<FogComponent> clouds) {
			var circles = GetCircles(clouds);
			// While any circles exist, the texture is recomputed on every call.
			if (circles.Length > 0) {
				sdf.DFCalculate(_fogTexture, circles, TEXTURE_SIZE, TEXTURE_SIZE);
				_meshRenderer.material.SetTexture ("_Nightmap", _fogTexture);

				_textureIsCleared = false;
			} else if (!_textureIsCleared) {
				ClearTexture ();
			}
		}

		private void ClearTexture () {
			var blickPixels = new Color[TEXTURE_SIZE * TEXTURE_SIZE];
			for (int i = 0; i < TEXTURE_SIZE * TEXTURE_SIZE; i++) {
				// White with zero alpha means no fog anywhere.
				blickPixels [i] = new Color (1.0f, 1.0f, 1.0f, 0.0f);
			}
			_fogTexture.SetPixels (blickPixels);
			_fogTexture.Apply ();
			_textureIsCleared = true;
		}

		private SDF.Circle[] GetCircles (IEnumerable<FogComponent> clouds) {
			var points = new List<SDF.Circle>();
			var seen = new List<SDF.Circle>();
		
			var index = 0;
			foreach (var cloud in clouds) {
				foreach (var c in cloud.GetActiveParts ()) {
					var x = c.Position.x * _coef + _posCoef;
					var y = c.Position.z * _coef + _posCoef;
					var radius = c.Range * _coef;
					// Parts that map to an identical circle are kept only once; the check runs
					// before the wobble is added.
					if(seen.Any(circle => circle.Equals(x, y, radius)) == false) {
						seen.Add (new SDF.Circle { X = x, Y = y, Radius = radius });
						// Adds a wobble of at most plus or minus 1/8 texel, phase-shifted by 10
						// per circle index so circles don't move in unison. Since x and y get the
						// same offset, each circle sways diagonally.
						y += Mathf.Sin (Time.realtimeSinceStartup + index * 10) / 8;
						x += Mathf.Sin (Time.realtimeSinceStartup + index * 10) / 8;
						points.Add (new SDF.Circle {
							X = x,
							Y = y,
							Radius = radius
						});
						index++;
					}
				}
			}
			return points.ToArray ();
		}

		private Mesh CreatePlane () {
			var planeMesh = new Mesh ();
			// c is 1250, so the plane spans -1250 to 1250 on x and z at height 100, the same
			// extent that _coef assumes.
			var c = PLANE_SIZE / 2;
			planeMesh.vertices = new[] {
				new Vector3 (-c, PLANE_Y, -c),
				new Vector3 (c, PLANE_Y, -c),
				new Vector3 (-c, PLANE_Y, c),
				new Vector3 (c, PLANE_Y, c)
			};
			// Vertex 0 is at -x,-z, 1 at +x,-z and 2 at -x,+z. Both triangles wind clockwise when
			// seen from above, so the plane faces upward.
			planeMesh.triangles = new[] { 0, 2, 1,
				2, 3, 1 };
			planeMesh.normals = new[] { Vector3.up, Vector3.up, Vector3.up, Vector3.up };
			// UV (0,0) sits at the -x,-z corner, so world x and z grow with texel x and y, as in
			// GetCircles.
			planeMesh.uv = new[] { new Vector2 (0, 0), new Vector2 (1, 0), new Vector2 (0, 1), new Vector2 (1, 1) };

			return planeMesh;
		}
	}
}
