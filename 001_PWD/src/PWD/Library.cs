/*
 * Awake publishes the component as Instance and keeps it across scene loads, and OnDestroy clears
 * Instance only if it still points at this component. Prefabs are looked up first in the
 * serialized resources array and then in the static entity prefab map, which outlives any
 * instance. Bullet and fx views are pooled by game object name. Create names each clone after its
 * prefab, so a reusable view handed to RemoveBullet or RemoveFx goes back onto that prefab's
 * stack, while views that are not reusable are destroyed. Update drives the batching manager only
 * while EnableBatching is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace PWD
{
	/// <summary>
	/// The prefab and effects library of the "Library" resource: entity prefabs added by the
	/// loaders, the resources, shaders, textures and UI sounds set on the prefab, pools of reusable
	/// bullet and fx views, the league sprite names and skinned mesh batching of entity views.
	/// </summary>
	public class Library : MonoBehaviour
	{
		[Serializable]
		public class FoilVfx
		{
			public string CardTypeId;
			public GameObject Prefab;
		}

		public static Library Instance { get; private set; }

		public static bool EnableBatching = true;

		/// <summary>
		/// Static, so prefabs added while no Instance exists remain registered. Keyed by prefab
		/// name, so a later prefab with the same name replaces the earlier one.
		/// </summary>
		private static readonly Dictionary<string, GameObject> _entityPrefabs = new Dictionary<string, GameObject>();

		public event Action<string> OnAddPrefab;

		public GameObject tileViewPrefab;

		public Shader colorAddShader;
		public Shader grayscaleShader;
		public Shader spriteShader;
		public Shader nightShader;
		public Shader nightShaderAlpha;
		public Shader nightShaderLightmap;
		public Shader nightShaderLightmapBlend;
		public Shader fogShader;
		public Texture2D fogTexture;

		public Animation cameraAnimation;

		public AudioMixerGroup uiAudioMixerGroup;
		public AudioClip[] uiAudioClips = new AudioClip[0];

		public UnityEngine.Object[] resources = new UnityEngine.Object[0];
		public FoilVfx[] foilLargeVfxs = new FoilVfx[0];

		/// <summary>
		/// Per tier: Stone, Bronze, Silver, Gold, Legend.
		/// </summary>
		public string[] leagueSpriteNames = new string[0];
		public string[] leagueBackgroundSpriteNames = new string[0];
		/// <summary>
		/// Per rank inside a tier: 1, 2, 3.
		/// </summary>
		public string[] subleagueSpriteNames = new string[0];

		private readonly Dictionary<string, Stack<BulletEntityView>> _bulletPool = new Dictionary<string, Stack<BulletEntityView>>();
		private readonly Dictionary<string, Stack<FxController>> _fxPool = new Dictionary<string, Stack<FxController>>();
		private BatchingManager _batchingManager = new BatchingManager();

		public Transform EntityRoot { get; set; }

		private void Awake()
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}

		private void OnDestroy()
		{
			if (Instance == this)
			{
				Instance = null;
			}
		}

		private void Update()
		{
			// EnableBatching is static, so turning it off stops batching updates for every Library
			// at once.
			if (EnableBatching)
			{
				_batchingManager.Update();
			}
		}

		public static bool IsEntityPrefabLoaded(string prefabName)
		{
			return _entityPrefabs.ContainsKey(prefabName);
		}

		public static void AddPrefab(GameObject prefab)
		{
			if (prefab == null)
			{
				return;
			}
			_entityPrefabs[prefab.name] = prefab;
			// The prefab is stored even when no Instance exists; only the OnAddPrefab notification
			// needs one.
			if (Instance != null && Instance.OnAddPrefab != null)
			{
				Instance.OnAddPrefab(prefab.name);
			}
		}

		public static void RemoveEntityPrefab(string prefabName)
		{
			_entityPrefabs.Remove(prefabName);
		}

		/// <summary>
		/// Serialized resources win over entity prefabs with the same name. The result is null when
		/// neither holds the name.
		/// </summary>
		public UnityEngine.Object GetResource(string resourceName)
		{
			for (int i = 0; i < resources.Length; i++)
			{
				if (resources[i] != null && resources[i].name == resourceName)
				{
					return resources[i];
				}
			}
			GameObject prefab;
			_entityPrefabs.TryGetValue(resourceName, out prefab);
			return prefab;
		}

		private GameObject Create(string prefabName)
		{
			var prefab = GetResource(prefabName) as GameObject;
			if (prefab == null)
			{
				Log.Error(LogChannels.Resources, "Library: prefab {0} is not loaded", prefabName);
				return null;
			}
			var instance = Instantiate(prefab);
			// Renaming the clone to the exact prefab name, without Unity's "(Clone)" suffix, is
			// what lets RemoveBullet and RemoveFx find the right pool through view.name.
			instance.name = prefabName;
			if (EntityRoot != null)
			{
				instance.transform.parent = EntityRoot;
			}
			return instance;
		}

		public EntityView CreateEntityView(string prefabName)
		{
			var instance = Create(prefabName);
			return instance != null ? instance.GetComponent<EntityView>() : null;
		}

		public BulletEntityView CreateBulletEntityView(string prefabName)
		{
			Stack<BulletEntityView> pool;
			// A pooled view is popped and Reset before reuse. A new instance is created only when
			// the stack for this name is missing or empty.
			if (_bulletPool.TryGetValue(prefabName, out pool) && pool.Count > 0)
			{
				var view = pool.Pop();
				view.Reset();
				return view;
			}
			var instance = Create(prefabName);
			return instance != null ? instance.GetComponent<BulletEntityView>() : null;
		}

		public void RemoveBullet(BulletEntityView view)
		{
			if (view == null)
			{
				return;
			}
			if (!view.IsReusable)
			{
				Destroy(view.gameObject);
				return;
			}
			// Reusable views are deactivated and pushed onto the stack for their name, and that
			// stack is created on the first return.
			view.gameObject.SetActive(false);
			Stack<BulletEntityView> pool;
			if (!_bulletPool.TryGetValue(view.name, out pool))
			{
				pool = new Stack<BulletEntityView>();
				_bulletPool.Add(view.name, pool);
			}
			pool.Push(view);
		}

		public FxController CreateFx(string fxName)
		{
			if (string.IsNullOrEmpty(fxName))
			{
				return null;
			}
			Stack<FxController> pool;
			if (_fxPool.TryGetValue(fxName, out pool) && pool.Count > 0)
			{
				var fx = pool.Pop();
				fx.Reset();
				// Pooled fx were deactivated by RemoveFx, so they are switched back on after
				// Reset.
				fx.gameObject.SetActive(true);
				return fx;
			}
			var instance = Create(fxName);
			return instance != null ? instance.GetComponent<FxController>() : null;
		}

		public void RemoveFx(FxController fx)
		{
			if (fx == null)
			{
				return;
			}
			if (!fx.IsReusable)
			{
				Destroy(fx.gameObject);
				return;
			}
			fx.gameObject.SetActive(false);
			Stack<FxController> pool;
			if (!_fxPool.TryGetValue(fx.name, out pool))
			{
				pool = new Stack<FxController>();
				_fxPool.Add(fx.name, pool);
			}
			pool.Push(fx);
		}

		/// <summary>
		/// Destroys every pooled bullet and fx object and empties both maps. Views currently handed
		/// out are not touched.
		/// </summary>
		public void ClearPool()
		{
			foreach (var pool in _bulletPool.Values)
			{
				foreach (var view in pool)
				{
					if (view != null)
					{
						Destroy(view.gameObject);
					}
				}
			}
			_bulletPool.Clear();
			foreach (var pool in _fxPool.Values)
			{
				foreach (var fx in pool)
				{
					if (fx != null)
					{
						Destroy(fx.gameObject);
					}
				}
			}
			_fxPool.Clear();
		}

		public GameObject GetFoilLargeVfx(string cardTypeId)
		{
			for (int i = 0; i < foilLargeVfxs.Length; i++)
			{
				if (foilLargeVfxs[i].CardTypeId == cardTypeId)
				{
					return foilLargeVfxs[i].Prefab;
				}
			}
			return null;
		}

		private static string GetName(string[] names, int index)
		{
			// Any index outside the array gives an empty string instead of throwing.
			return index >= 0 && index < names.Length ? names[index] : string.Empty;
		}

		public string GetLeagueSpriteName(League league)
		{
			// League values from 1 upward map three to a tier: 1 to 3 give tier 0 and 4 to 6 give
			// tier 1. For example, 5 gives (5-1)/3 = 1.
			return league == League.None ? string.Empty : GetName(leagueSpriteNames, ((int)league - 1) / 3);
		}

		public string GetLeagueBackgroundSpriteName(League league)
		{
			return league == League.None ? string.Empty : GetName(leagueBackgroundSpriteNames, ((int)league - 1) / 3);
		}

		public string GetSubleagueSpriteName(League league)
		{
			// The rank index counts down within a tier: (value-1)%3 of 0, 1 and 2 maps to index 2,
			// 1 and 0. For example, 5 gives 2 - 4%3 = 1.
			return league == League.None ? string.Empty : GetName(subleagueSpriteNames, 2 - ((int)league - 1) % 3);
		}

		public void TryAddToBatching(EntityView view)
		{
			if (!EnableBatching || view == null)
			{
				return;
			}
			// Only the first SkinnedMeshRenderer found among the view's children is batched, and
			// only if it has a shared mesh.
			var smr = view.GetComponentInChildren<SkinnedMeshRenderer>();
			if (smr != null && smr.sharedMesh != null)
			{
				_batchingManager.EnableBatching(view.gameObject, smr);
			}
		}

		public void DisableBatching(EntityView view)
		{
			if (view != null)
			{
				_batchingManager.DisableBatching(view.gameObject);
			}
		}

		public void HideInBatching(EntityView view)
		{
			SetHiddenInBatching(view, true);
		}

		public void ShowInBatching(EntityView view)
		{
			SetHiddenInBatching(view, false);
		}

		private void SetHiddenInBatching(EntityView view, bool hidden)
		{
			// Views that are null or lack a SkinnedBatcherComponent are skipped. Otherwise the
			// flag is set and the component's batcher, if any, is invalidated so it picks up the
			// change.
			var component = view != null ? view.GetComponent<SkinnedBatcherComponent>() : null;
			if (component == null)
			{
				return;
			}
			component.IsHidden = hidden;
			if (component.Batcher != null)
			{
				component.Batcher.Invalidate();
			}
		}

		public void CleanupBathcingResources()
		{
			// Resets the batching manager; Update keeps calling it afterwards while EnableBatching
			// is true.
			_batchingManager.Reset();
		}
	}
}
