/*
 * Node holds the state of one map tile: its type flags, occupier, lock and night flags,
 * neighbours, and a view that it refreshes. Highlighting and totem-spawn locks are reference
 * counts rather than booleans, so independent callers can each set and clear them, and both counts
 * are clamped at zero. GetMask turns the axis-aligned neighbours into a four-character path mask.
 * VectorNode wraps a Node with paired live and preview values for path cost, node count, occupied
 * flag and next link, chosen by an isPreview argument, so a preview calculation can run without
 * overwriting the live results.
 */
using System.Linq;
using UnityEngine;

namespace PWD
{
	public class Node
	{
		public TileView View { get; set; }

		public string Name;

		public bool Visible = true;

		public TileTypes TileType;

		public bool IsLockPath;
		public bool Selected;
		public bool InNight;
		
		/// <summary>
		/// Counts outstanding highlight requests, so Highlighted stays true until every request has
		/// been withdrawn.
		/// </summary>
		private int _highlightedCounter;
		public bool Highlighted { get { return _highlightedCounter > 0; } }

		public Node[] Neighbors { get; set; }

		public Vector3 CenterPosition { get; set; }

		public PathTypes OccupierType;

        public bool CantSpawnTotem;
        public bool CantSpawnAnomaly;
        public bool CantSpawnBurrow;

        public string AnomalyAura { get; set; }

        /// <summary>
        /// Counts outstanding locks, so TotemSpawnLocked stays true while any caller still holds
        /// one.
        /// </summary>
        private int _lockForTotemSpawnCount;
        public bool TotemSpawnLocked { get { return _lockForTotemSpawnCount > 0; } }


		public void LockForTotemSpawn()
		{
			_lockForTotemSpawnCount++;
		}

		/// <summary>
		/// An unmatched unlock clamps the count at zero, so it cannot cancel a lock taken later.
		/// </summary>
		public void UnlockForTotemSpawn()
		{
			_lockForTotemSpawnCount--;
			if (_lockForTotemSpawnCount < 0)
			    _lockForTotemSpawnCount = 0;
		}

		/// <summary>
		/// The view is refreshed only when the count goes from 0 to 1 or from 1 to 0. For example,
		/// show, show, hide leaves the count at 1, so the node is still highlighted and the view is
		/// not redrawn.
		/// </summary>
		public void SetHighlight(bool show)
		{
			if (show)
			{
				_highlightedCounter++;
				if (_highlightedCounter == 1)
					UpdateView();
			}
			else
			{
				_highlightedCounter--;

				if (_highlightedCounter == 0)
				{
					UpdateView();
				}
				else if (_highlightedCounter < 0)
				{
					_highlightedCounter = 0;
				}
			}
		}

		public bool CanBuild
		{
			// Unlike CanBuildOnlyFly below, this also requires the tile not to be a locked path.
			get { return IsBuildNode && OccupierType == PathTypes.None && !IsLockPath && !InNight; }
		}

        public bool CanBuildOnlyFly
        {
            get { return IsBuildNode && OccupierType == PathTypes.None && !InNight; }
        }

		public bool IsPathNode
		{
			// TileType is a flag set, so a tile can be both a path node and a build node.
			get { return (TileType & TileTypes.Path) == TileTypes.Path; }
		}

		public bool IsBuildNode
		{
			get { return (TileType & TileTypes.Build) == TileTypes.Build; }
		}

		/// <summary>
		/// The mask order is: index 0 is the neighbour with a smaller z, 1 smaller x, 2 larger z
		/// and 3 larger x, each within 15 units on the other axis. For example, path neighbours on
		/// the -z and +x sides give "1001", and no neighbours gives "0000". FirstOrDefault takes
		/// the first match in array order, which is not necessarily the nearest one.
		/// </summary>
		public string GetMask()
		{
			var mask = new[] { '0', '0', '0', '0' };

			if (Neighbors != null && Neighbors.Length > 0)
			{
				var neighbors = new Node[4];
				// Tolerance in world units on the axis perpendicular to the direction being
				// tested.
				const float epsilon = 15;

				neighbors[0] = Neighbors.FirstOrDefault(
					node => node.CenterPosition.z < CenterPosition.z && Mathf.Abs(node.CenterPosition.x - CenterPosition.x) < epsilon);

				neighbors[1] = Neighbors.FirstOrDefault(
					node => node.CenterPosition.x < CenterPosition.x && Mathf.Abs(node.CenterPosition.z - CenterPosition.z) < epsilon);

				neighbors[2] = Neighbors.FirstOrDefault(
					node => node.CenterPosition.z > CenterPosition.z && Mathf.Abs(node.CenterPosition.x - CenterPosition.x) < epsilon);

				neighbors[3] = Neighbors.FirstOrDefault(
					node => node.CenterPosition.x > CenterPosition.x && Mathf.Abs(node.CenterPosition.z - CenterPosition.z) < epsilon);

				for (var i = 0; i < neighbors.Length; ++i)
				{
					mask[i] = neighbors[i] != null && neighbors[i].IsPathNode ? '1' : '0';
				}
			}
			return new string(mask);
		}

		public bool ContainesPathNeighbor()
		{
			// Returns false when Neighbors is null, and true as soon as any neighbour is a path
			// node.
			return Neighbors != null && Neighbors.Where(n => n.IsPathNode).FirstOrDefault() != null;
		}

		public void UpdateView()
		{
			if (View != null)
				View.UpdateView();
		}

		/// <summary>
		/// Clears only the per-session flags and the highlight count. TileType, Neighbors, View,
		/// the spawn flags and the totem lock count are left as they are, and the view is not
		/// refreshed.
		/// </summary>
		public void Reset()
		{
			IsLockPath = false;
			OccupierType = PathTypes.None;
			InNight = false;
            Selected = false;
			_highlightedCounter = 0;
		}
	}

    /// <summary>
    /// Every value has a live copy and a preview copy. Each getter and setter picks one copy
    /// through isPreview, so the two sets never mix.
    /// </summary>
    public class VectorNode
    {
        public VectorNode(Node node)
        {
            Node = node;
        }

        public Node Node { get; private set; }
        public float PathCost { get; private set; }
        public float PreviewPathCost { get; private set; }

        public float GetPathCost(bool isPreview)
        {
            return isPreview ? PreviewPathCost : PathCost;
        }

        public void SetPathCost(float cost, bool isPreview)
        {
            if (isPreview)
            {
                PreviewPathCost = cost;
            }
            else
            {
                PathCost = cost;
            }
        }

        public int NodesCount { get; private set; }
        public int PreviewNodesCount { get; private set; }

        public int GetNodesCount(bool isPreview)
        {
            return isPreview ? PreviewNodesCount : NodesCount;
        }

        public void SetNodesCount(int nodesCount, bool isPreview)
        {
            if (isPreview)
            {
                PreviewNodesCount = nodesCount;
            }
            else
            {
                NodesCount = nodesCount;
            }
        }

        public bool ContainsOccupiedNodes { get; private set; }
        public bool PreviewContainsOccupiedNodes { get; private set; }

        public bool GetContainsOccupiedNodes(bool isPreview)
        {
            return isPreview ? PreviewContainsOccupiedNodes : ContainsOccupiedNodes;
        }

        public void SetContainsOccupiedNodes(bool containsOccupiedNodes, bool isPreview)
        {
            if (isPreview)
            {
                PreviewContainsOccupiedNodes = containsOccupiedNodes;
            }
            else
            {
                ContainsOccupiedNodes = containsOccupiedNodes;
            }
        }

        /// <summary>
        /// Through these links VectorNodes form a chain, with separate links for the live result
        /// and the preview.
        /// </summary>
        public VectorNode NextVector { get; private set; }
        public VectorNode PreviewNextVector { get; private set; }

        public VectorNode GetNextVector(bool isPreview)
        {
            return isPreview ? PreviewNextVector : NextVector;
        }

        public void SetNextVector(VectorNode nextVector, bool isPreview)
        {
            if (isPreview)
            {
                PreviewNextVector = nextVector;
            }
            else
            {
                NextVector = nextVector;
            }
        }
    }
}
