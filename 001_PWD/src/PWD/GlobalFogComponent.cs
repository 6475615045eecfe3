/*
 * Manages a set of fog cloud entities and redraws them as a texture overlay on every update. On
 * start, it registers itself as the current fog and ensures the owner's view has a
 * GlobalFogComponentScript. It places the owner at the node nearest the camera centre, or at the
 * map's centre node, and in WholeMap mode spawns clouds over the Build nodes once. In the two
 * stream modes, a living, unpaused owner spawns a cloud every Interval seconds that drifts along
 * x. Each update prunes dead clouds, despawns arrived clouds in CloudsWithDirection mode and
 * redraws the overlay.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;


namespace PWD {
	public class GlobalFogComponent : EntityComponent<GlobalFogComponentSettings> {
		private GlobalFogComponentScript _view;

		public GlobalFogComponent (GlobalFogComponentSettings settings) : base (settings) {
		}

		/// <summary>
		/// Live clouds drawn each update; the hash set ignores a cloud added twice.
		/// </summary>
		public HashSet<FogComponent> _clouds = new HashSet<FogComponent>();

		/// <summary>
		/// Points at the most recently started fog. OnDestroy clears it only while it still refers
		/// to this instance, so a newer fog stays registered.
		/// </summary>
		public static GlobalFogComponent CurrentGlobalFog { get; private set; }

		private float _timeElapsed;

		protected override void OnStart () {
			CurrentGlobalFog = this;
			_view = Owner.View.GetComponent<GlobalFogComponentScript>();
			if (_view == null) {
				 _view = Owner.View.gameObject.AddComponent<GlobalFogComponentScript>();
			}

			if (SpawnManager.Instance != null) {
				var cameraCenter = Core.SessionManager.CameraController.Center;
				Node node;
				if (cameraCenter != null) {
					node = SpawnManager.Instance.GetNearestNode (cameraCenter.transform.position, TileTypes.Unknown);
					// The overlay root takes the camera centre's rotation.
					Owner.View.MainTransform.rotation = cameraCenter.rotation;
				} else {
					node = SpawnManager.Instance.GetCenterNode (TileTypes.Unknown);
				}
				
				Owner.CurrentNode = node;
				Owner.View.Locate (Owner.CurrentNode.CenterPosition);

			}

			if (Settings.Type == FogType.WholeMap) {
				FillMap ();
			}
		}

		protected override void OnUpdate (float deltaTime) {
			if (Owner.State != EntityStates.Alive) {
				return;
			}

			// Only the stream modes spawn over time. WholeMap fills once in OnStart, and
			// SomeClouds spawns nothing here.
			if (Settings.Type == FogType.CloudsWithDirection || Settings.Type == FogType.CloudsWithTarget) {
				if (Owner.CurrentActiveMode != EntityActiveModes.Pause) {
					 GenerateClouds (deltaTime);
				}
			}

			// Pruning runs before drawing, so removed clouds never reach the texture.
			UpdateCloudsList ();

			_view.UpdateTexture (_clouds);
		}

		public void AttachFogCloud (FogComponent cloud) {
			_clouds.Add (cloud);
		}

		private void UpdateCloudsList () {
			// A cloud stays only while its owner is Alive or Spawn; a null cloud, a null owner or
			// any other state drops it.
			_clouds.RemoveWhere (c => c == null || 
				c.Owner == null || 
				(c.Owner.State != EntityStates.Alive && c.Owner.State != EntityStates.Spawn));

			var cloudClueType = Settings.Type;

			if (cloudClueType == FogType.CloudsWithDirection) {
				System.Func<Entity, bool> condition = entity => Settings.Type == FogType.CloudsWithDirection || HasNearFog (entity, 10.5f);

				// Only clouds whose mover has reached its target are despawned.
				foreach (var cloud in _clouds.Where(c => c.Owner.Mover != null && c.Owner.Mover.ReachedTarget && condition (c.Owner))) {
					cloud.Owner.State = EntityStates.Despawn;
				}

				// Removal happens after the loop because the set cannot change while it is being
				// enumerated.
				_clouds.RemoveWhere (c => c.Owner.State == EntityStates.Despawn );
			}
		}

		/// <summary>
		/// Returns true when another cloud lies within epsilon in squared distance, so 10.5 means
		/// about 3.24 world units.
		/// </summary>
		bool HasNearFog (Entity entity, float epsilon) {
			bool hasNearFog = false;
			foreach (var otherCloud in _clouds) {
				if (EntityManager.GetSqrDistance (otherCloud.Owner, entity) < epsilon) {
					// Skips the entity itself, whose distance would always be zero.
					if (otherCloud.Owner.Equals (entity) == false) {
						hasNearFog = true;
						break;
					}
				}
			}
			return hasNearFog;
		}

		private void GenerateClouds (float deltaTime) {
			_timeElapsed += deltaTime;
			if (_timeElapsed > Settings.Interval) {
				_timeElapsed = 0;
				// Clouds start at x = FogStartPosition with an integer z drawn from the integer
				// Random.Range. For example, a start of 50 gives z from -50 up to 49.
				Vector3 spawnPos = new Vector3 (Settings.FogStartPosition, 0, Random.Range (-Settings.FogStartPosition, Settings.FogStartPosition));
				var cloud = SpawnFog (spawnPos);
				// The target keeps the same z, so each cloud drifts straight along x towards
				// FogEndPosition.
				cloud.Mover.SetMoveTargetPosition (new Vector3 (Settings.FogEndPosition, 0, spawnPos.z));
			}
		}

		private Entity SpawnFog (Vector3 spawnPos) {
			var cloud = EntityBuilder.Build (Settings.FogEntitySettings, null, Owner);
		
			var fog = cloud.GetComponent<FogComponent> ();

			// Links the cloud back to this manager.
			fog.Manager = this;
			
			if (SpawnManager.Instance != null) {
				// Without a spawn manager, the cloud is started and registered with the entity
				// manager directly.
				SpawnManager.Instance.StartEntity (cloud, Owner.CurrentNode, spawnPos);
			} else {
				cloud.Start (spawnPos);
				EntityManager.Instance.AddEntity (cloud);
			}

			cloud.View.MainTransform.position = spawnPos;
			AttachFogCloud (fog);
			
			return cloud;
		}

		private void FillMap () {
			var count = 0;
			// Requires SpawnManager.Instance to be set.
			var nodes = SpawnManager.Instance.GetNodes (Vector3.zero, TileTypes.Build).ToArray();
			// Spawns on every cloudStep-th node. For example, 200 nodes with FogStep 40 give a
			// step of 5, so nodes 0, 5, 10 and so on get clouds, 40 in all. Fewer nodes than
			// FogStep clamp the step to 1, so every node gets a cloud.
			var cloudStep = Mathf.Max (1, nodes.Length / Settings.FogStep);
			foreach (var node in nodes) {
				if (count % cloudStep == 0) {
					SpawnFog (node.CenterPosition);
				}
				count++;
			}
		}


		protected override void OnDestroy () {
			if (CurrentGlobalFog == this) {
				CurrentGlobalFog = null;
			}
		}


		public enum FogType
		{
			WholeMap,
			SomeClouds,
			CloudsWithDirection,
			CloudsWithTarget
		}
	}
}
