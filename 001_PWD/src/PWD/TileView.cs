/*
 * Shows one marker object under a map tile to reflect the state of its Node. UpdateView picks a
 * view name from the node's flags. Only when that name differs from the last one does it destroy
 * the old instance and instantiate the matching prefab as a child at the tile's origin. Start
 * finds a descendant particle system whose name contains "start_glow" and turns its emission off,
 * and SetStartParticleActive toggles it later. The marker changes only when UpdateView is called,
 * so it must run after the node's flags change.
 */
using UnityEngine;

namespace PWD
{
	public class TileView : MonoBehaviour
	{
		public GameObject BuildPrefab;
		public GameObject BuildPathPrefab;
		public GameObject SelectedPrefab;
		public GameObject PathPrefab;
		public GameObject CantBuildPrefab;
		public GameObject BuildPathFlyPrefab;

        private bool ShowFlyTiles;
        public int TileId;
        public string StrTileType;
		private string _currentViewName = string.Empty;
		private GameObject _currentView;
		private ParticleSystem _startParticleSystem;
		
		public Node Node { get; set; }

		void Start()
		{
			InitStartParticleSystem(gameObject);
			SetStartParticleActive(false);
		}

		/// <summary>
		/// Walks the child hierarchy depth-first, not the object itself; if several descendants
		/// match, the last one visited is kept.
		/// </summary>
		private void InitStartParticleSystem(GameObject obj)
		{
			if(null == obj)
			{
				return;
			}

			foreach (Transform child in obj.transform) 
			{
				if (null == child) 
				{
					continue;
				}

				if (child.gameObject.name.Contains ("start_glow")) 
				{
					_startParticleSystem = child.gameObject.GetComponent<ParticleSystem> ();
				}

				InitStartParticleSystem(child.gameObject);
			}
		}

		public void SetStartParticleActive(bool state)
		{
			if(null == _startParticleSystem)
			{
				return;
			}

			ParticleSystem.EmissionModule emissionModule = _startParticleSystem.emission;
			emissionModule.enabled = state;
		}

		public void UpdateView()
		{
            string prefabName = string.Empty;
            // Reset on every call, so it stays empty when Node is null.
            StrTileType = string.Empty;
            if (Node != null)
            {
                // Without a session manager, ShowFlyTiles keeps the value from the previous call.
                if(Core.SessionManager != null)
                    ShowFlyTiles = Core.SessionManager.FlyTowersInDeck;

                // For example, a node with TotemSpawnLocked set gives its tile type name followed
                // by " TotemSpawnLocked".
                StrTileType = Node.TileType.ToString() + (Node.TotemSpawnLocked ? " TotemSpawnLocked" : string.Empty);
                if (Node.Selected)
				{
					prefabName = "Selected";
				}
                else if (!Node.IsBuildNode && Node.IsPathNode)
				{
					prefabName = "Path";
				}
                else if (Node.IsBuildNode && !Node.IsPathNode)
				{
                    if (Node.InNight && !Node.Highlighted)
                        prefabName = "CantBuild";
                    else
                        prefabName = "Build";
				}
                else if (Node.IsBuildNode && Node.IsPathNode)
				{
                    // Night without highlight, or no building allowed and fly-only tiles not
                    // shown, falls back to plain path; e.g. CanBuild false, CanBuildOnlyFly true
                    // and ShowFlyTiles true skips this branch and the next test yields
                    // BuildPathFly.
                    if((Node.InNight && !Node.Highlighted) || (!Node.CanBuild && !(Node.CanBuildOnlyFly && ShowFlyTiles)))
					    prefabName = "Path";
                    else if (!Node.CanBuild && ShowFlyTiles)
                        prefabName = "BuildPathFly";
                    else
                        prefabName = "BuildPath";
                }
            }

            // Comparing names avoids rebuilding when nothing changed; a null Node or one matching
            // no branch gives an empty name, which removes the current view and shows nothing.
            if (_currentViewName != prefabName)
			{
				if (_currentView != null)
				{
                    UnityEngine.Object.Destroy(_currentView);
					_currentView = null;
				}

                GameObject prefab;
                switch (prefabName)
                {
                    case "Selected":
                        prefab = SelectedPrefab;
                        break;
                    case "Build":
                        prefab = BuildPrefab;
                        break;
                    case "BuildPath":
                        prefab = BuildPathPrefab;
                        break;
                    case "Path":
                        prefab = PathPrefab;
                        break;
                    case "CantBuild":
                        prefab = CantBuildPrefab;
                        break;
                    case "BuildPathFly":
                        prefab = BuildPathFlyPrefab;
                        break;
                    default:
                        prefab = null;
                        break;
                }

                if (prefab != null)
				{
					_currentView = UnityEngine.Object.Instantiate(prefab);
					_currentView.name = prefabName;
					_currentView.transform.parent = this.transform;
					_currentView.transform.localPosition = Vector3.zero;
				}

				// Stored even when the matching prefab field is unassigned, so that prefab is not
				// tried again until the name changes.
				_currentViewName = prefabName;
			}

			if (_currentView != null)
			{
				_currentView.SetActive(Node.Visible);
			}
		}
	}
}
