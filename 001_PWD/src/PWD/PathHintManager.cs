/*
 * Plays looping animated hint meshes along the paths that SpawnManager reports, one mesh per path,
 * all parented under one container object. The constructor loads the shared per-type textures,
 * builds the container, creates a mesh for each current path and starts playback. Update then
 * plays the meshes one at a time, with pauses between them. _pathes and _pathHints are kept as
 * parallel lists, so index i of one describes index i of the other. Regenerate rebuilds both
 * against fresh paths while reusing existing meshes, and HideAll and ShowAll switch it off and on.
 */
using PWD.UserInterface;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PWD
{
	/// <summary>
	/// Orders hints only by the numeric value of their PathTypes enum, so sorting groups hints by
	/// type in enum order and ignores their points.
	/// </summary>
	public class PathHintComparer : IComparer<PathHint>
	{
		int IComparer<PathHint>.Compare (PathHint x, PathHint y)
		{
			int xpt = (int)x.Type;
			int ypt = (int)y.Type;
			return xpt.CompareTo (ypt);
		}
	}

	public class PathHint
	{
		public PathHint(PathTypes type, Vector3[] points)
		{
			Type = type;
			Points = points;
		}

		public PathTypes Type { get; private set; }
		public Vector3[] Points { get; private set; }
	}

	public class PathHintManager
	{
		private const string PATH_HINT_MESH_PREFAB = "Prefabs/path_hint_mesh";
		private const string PATH_HINT_TEX_PREFIX = "Textures/path_hint_tex_";
		public static readonly Vector2 POINTS_SIZE = new Vector2 (13, 13);
		public static readonly Dictionary<PathTypes, Color> PathTypeColor = new Dictionary<PathTypes, Color> {
			{ PathTypes.Ground, Color.yellow },
			{ PathTypes.Air, Color.cyan },
			{ PathTypes.Underground, Color.green }
		};
		/// <summary>
		/// Static and shared by every manager: LoadTextures fills the entries and UnloadTextures
		/// sets them back to null, so after Dispose they stay empty until the next manager is
		/// built.
		/// </summary>
		public static readonly Dictionary<PathTypes, Texture> PathTypeTexture = new Dictionary<PathTypes, Texture> {
			{ PathTypes.Ground, null },
			{ PathTypes.Air, null },
			{ PathTypes.Underground, null }
		};
		/// <summary>
		/// Seconds of pause after one mesh finishes before the next starts; DELAY_BETWEEN_REPEAT is
		/// the longer pause after the last mesh, before the cycle restarts at the first.
		/// </summary>
		private const float DELAY_BETWEEN_MESH = 0.25f;
		private const float DELAY_BETWEEN_REPEAT = 2f;
		public const float FADEIN_SPEED = 300f;
		public const float FADEOUT_SPEED = 300f;
		public const float DELAY_BETWEEN_FADE = 0.25f;
		public const float SMOOTHING_FACTOR = -10f;
		public const int SEGMENTS_COUNT = 4;
		public const int SMOOTHING_RANGE = 3;
		public const float POINTS_DISTANCE = 25f;
		public const float GRADIENT_RANGE = 4f;

		private GameObject _container;
		private GameObject _prefabObj;
		private List<PathHintMesh> _pathHints;
		private List<PathHint> _pathes;
		private bool _active;
		/// <summary>
		/// Cleared by HideAll, which makes Regenerate do nothing until ShowAll sets it again.
		/// </summary>
		private bool _canRegenerate;
		/// <summary>
		/// Index of the mesh now animating, time spent in the current animation or pause, and the
		/// length of a pending pause (0 when none is pending).
		/// </summary>
		private int _pathHintIndex;
		private float _timer;
		private float _nextAnimTime;

		public static PathHintManager Instance { get; set; }

		/// <summary>
		/// Throws if an instance already exists, so Dispose must run before a second Init.
		/// </summary>
		public static void Init ()
		{
			if (Instance != null)
				throw new Exception ("PathHintManager already created!");

			Instance = new PathHintManager ();
		}

		public static void Dispose ()
		{
			if (Instance == null)
				throw new Exception ("PathHintManager already disposed!");

			Instance.Clear ();
			Instance = null;
		}

		public PathHintManager ()
		{
			_pathHints = new List<PathHintMesh> ();

			// Order matters: CreatePathHint parents every mesh to _container, so the container
			// must exist first, and SetActive touches both the container and the hint list.
			LoadTextures ();
			CreateContainer ();
			GeneratePathHints ();
			SetActive (true);

			_canRegenerate = true;
		}

		/// <summary>
		/// With two meshes whose AnimTime is 1, mesh 0 plays for just over 1 s, a 0.25 s pause
		/// follows, then mesh 1 plays, and a 2 s pause precedes mesh 0 again.
		/// </summary>
		public void Update (float deltaTime)
		{
			if (_active) {
				if (_pathHints == null || _pathHints.Count <= _pathHintIndex) {
					return;
				}

				_timer += deltaTime;

				// Pause phase: once the pause has elapsed, both values reset and the next frame
				// starts animating the mesh at _pathHintIndex.
				if (_nextAnimTime > 0) {
					if (_timer >= _nextAnimTime) {
						_timer = _nextAnimTime = 0;
					}
				} else if (_timer > _pathHints [_pathHintIndex].AnimTime) {

					_pathHints [_pathHintIndex].DoneAnim ();
					_timer = 0;
					if (_pathHintIndex == _pathHints.Count - 1) {
						_pathHintIndex = 0;
						_nextAnimTime = DELAY_BETWEEN_REPEAT;
					} else {
						_pathHintIndex++;
						_nextAnimTime = DELAY_BETWEEN_MESH;
					}
				} else {
					_pathHints [_pathHintIndex].UpdateAnim (deltaTime);
				}
			}
		}

		public void HideAll()
		{
			_canRegenerate = false;
			SetActive (false);
		}

		public void ShowAll()
		{
			_canRegenerate = true;
			Regenerate ();
		}

		public void Regenerate ()
		{
			if (_canRegenerate) {
				SetActive (false);

				if (_pathes != null) {
					var pathes = SpawnManager.Instance.GetSpawningPathes ();

					// When SpawnManager returns null, the current meshes are left as they are and
					// only reactivated below.
					if (pathes != null) {
						var newHints = new PathHintMesh[pathes.Count];

						for (int i = 0; i < pathes.Count; i++) {
							// A mesh is kept for a path only if its point sequence matches element
							// for element. It is then only renamed to its new index and retyped,
							// with no geometry rebuild. Removing it from both lists at the same
							// index keeps them parallel.
							var pi = _pathes.FindIndex (path => path.Points.SequenceEqual (pathes [i].Points));

							if (pi >= 0) {
								newHints [i] = _pathHints [pi];
								newHints [i].SetName (i.ToString ());
								newHints [i].SetType (pathes [i].Type);

								_pathHints.RemoveAt (pi);
								_pathes.RemoveAt (pi);
							}

							if (_pathHints.Count == 0)
								break;
						}

						// Unmatched paths take the remaining old meshes in list order and rebuild
						// their geometry; once those run out, new meshes are created.
						for (int i = 0; i < pathes.Count; i++) {
							if (newHints [i] == null) {
								if (_pathHints.Count > 0) {
									newHints [i] = _pathHints [0];
									newHints [i].SetName (i.ToString ());
									newHints [i].Regenerate (pathes [i].Points);
									newHints [i].SetType (pathes [i].Type);

									_pathHints.RemoveAt (0);
									_pathes.RemoveAt (0);
								} else {
									newHints [i] = CreatePathHint (i.ToString (), pathes [i]);
								}
							}
						}

						// Old meshes that no new path claimed are disposed.
						if (_pathHints.Count > 0) {
							for (int i = 0; i < _pathHints.Count; i++) {
								_pathHints [i].Dispose ();
							}
						}

						_pathes = pathes;
						_pathHints = new List<PathHintMesh> (newHints);
					}
				} else {
					GeneratePathHints ();
				}

				SetActive (true);
			}
		}

		private void CreateContainer ()
		{
			_container = new GameObject ("path_hint_container");
			_container.transform.localPosition = new Vector3 (0, 3, 0);
			_container.transform.localEulerAngles = Vector3.zero;
			_container.transform.localScale = Vector3.one;
		}

		private void GeneratePathHints ()
		{
			_pathes = SpawnManager.Instance.GetSpawningPathes ();

			if (_pathes != null) {
				for (int i = 0; i < _pathes.Count; i++) {
					_pathHints.Add (CreatePathHint (i.ToString (), _pathes [i]));
				}
			}
		}

		private PathHintMesh CreatePathHint (string name, PathHint path)
		{
			GameObject go = null;
			// On the first call the loaded prefab is instantiated, and that instance is both the
			// first hint's object and the template cloned for every later hint, which is why Clear
			// destroys it separately.
			if (_prefabObj == null) {
				var res = Resources.Load (PATH_HINT_MESH_PREFAB);
				_prefabObj = UnityEngine.Object.Instantiate (res) as GameObject;
				_prefabObj.transform.parent = _container.transform;
				go = _prefabObj;
			} else {
				go = NGUITools.AddChild (_container, _prefabObj);
			}

			go.transform.localPosition = Vector3.zero;
			return new PathHintMesh (name, go.GetComponent<MeshFilter>(), path);
		}

		private void LoadTextures()
		{
			// The keys are copied to an array so values can be assigned during the loop;
			// PathTypes.Air, for example, loads "Textures/path_hint_tex_air".
			foreach (var pathType in PathTypeTexture.Keys.ToArray()) {
				if (PathTypeTexture [pathType] == null) {
					PathTypeTexture [pathType] = Resources.Load<Texture>(PATH_HINT_TEX_PREFIX + pathType.ToString().ToLower ());
				}
			}
		}

		private void UnloadTextures()
		{
			foreach (var pathType in PathTypeTexture.Keys.ToArray()) {
				if (PathTypeTexture [pathType] != null) {
					Resources.UnloadAsset (PathTypeTexture [pathType]);
					PathTypeTexture [pathType] = null;
				}
			}
		}

		private void Clear ()
		{
			UnloadTextures ();

			if (_pathHints != null) {
				_pathHints.Clear ();
				_pathHints = null;
			}

			if (_pathes != null) {
				_pathes.Clear ();
				_pathes = null;
			}

			if (_prefabObj != null) {
				UnityEngine.Object.Destroy (_prefabObj);
				_prefabObj = null;
			}

			if (_container != null) {
				UnityEngine.Object.Destroy (_container);
				_container = null;
			}
		}

		/// <summary>
		/// Activating restarts the cycle at the first mesh with no pending pause; deactivating ends
		/// every mesh's animation through DoneAnim.
		/// </summary>
		private void SetActive (bool active)
		{
			_active = active;
			_container.SetActive (_active);
			if (_active) {
				_pathHintIndex = 0;
				_timer = 0;
				_nextAnimTime = 0;
			} else {
				for (int i = 0; i < _pathHints.Count; i++) {
					_pathHints [i].DoneAnim ();
				}
			}
		}
	}
}
