/*
 * Moves an entity along an array of waypoint nodes one node at a time, taking each next node from
 * the path manager's route to the current waypoint. OnStart hands the first target's centre to the
 * mover. When the mover reports arrival, OnReachedTarget records the node, may clear towers or
 * totems occupying it, advances the waypoint index by the loop type, and calls
 * UpdateCurrentTargetNode to pick and send the next target. OnUpdate re-picks the target whenever
 * the fear or grounded modifiers change. PathLength is recomputed with each new target, and when
 * no next node exists the owner is reported as having reached its destination and set to despawn.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PWD
{
    public class PathComponent : EntityComponent<EntityComponentSettings>
    {
        /// <summary>
        /// Node the owner stood on before its current target; fear movement never picks it, and
        /// OnReachedTarget uses it to tell a new arrival from a repeated one.
        /// </summary>
        private Node _prevNode;
        /// <summary>
        /// Occupier type of the target node, captured when the target was set; the occupancy check
        /// on arrival runs only if the node still has this type.
        /// </summary>
        private PathTypes? _currentTargetNodeOccupierType;
        private Node _currentTargetNode;
        private bool _finished;
        private bool _underFear;
        private bool _isGrounded;

        /// <summary>
        /// Walking direction for PingPong (+1 forward, -1 back); it also decides which remaining
        /// waypoints PathLength counts.
        /// </summary>
        private int _sign = 1;
        /// <summary>
        /// Set in OnStart and cleared after the first arrival, so the view turns toward the next
        /// target only once.
        /// </summary>
        private bool _firstNode;

        
        /// <summary>
        /// Settings are passed as null to the base. With no explicit target, the entity heads
        /// straight for the waypoint at currentWaypointIndex, which must be a valid index into
        /// waypoints.
        /// </summary>
        public PathComponent(Node[] waypoints, int currentWaypointIndex, Node currentTargetNode) : base(null)
        {
            Waypoints = waypoints;
            CurrentWaypointIndex = currentWaypointIndex;

            if (currentTargetNode == null)
            {
                CurrentTargetNode = waypoints[currentWaypointIndex];
            }
            else
            {
                CurrentTargetNode = currentTargetNode;
            }
        }

        
        public PathLoopTypes LoopType { get; set; }

        
        public Node[] Waypoints { get; private set; }

        
        public Node CurrentTargetNode
        {
            get { return _currentTargetNode; }
            // Any assignment, including null, also refreshes the occupier-type snapshot that
            // OnReachedTarget compares against.
            set
            {
                _currentTargetNode = value;
                if (value == null)
                {
                    _currentTargetNodeOccupierType = null;
                }
                else
                {
                    _currentTargetNodeOccupierType = _currentTargetNode.OccupierType;
                }
            }
        }

        
        public int CurrentWaypointIndex { get; private set; }


        public int PathLength{ get; private set; }

        
        public Node CurrentWaypoint
        {
            get { return Waypoints[CurrentWaypointIndex]; }
        }

        
        /// <summary>
        /// A node qualifies only if its tile carries the Path flag, nothing but None or Support
        /// occupies it, and the path manager finds a route from it to the current waypoint for the
        /// owner's path type.
        /// </summary>
        public bool IsValidPathNode(Node node)
        {
            return IsTilePath(node) && IsFreePathNode(node) &&
                   SpawnManager.Instance.PathManager.ExistsPath(node, Waypoints[CurrentWaypointIndex],
                       Owner.GetPathType());
        }

        
        public bool IsTilePath(Node node)
        {
            // Bitmask test, so tiles that carry Path together with other flags also count.
            return (node.TileType & TileTypes.Path) == TileTypes.Path;
        }

        
        public bool IsFreePathNode(Node node)
        {
            return node.OccupierType == PathTypes.None || node.OccupierType== PathTypes.Support;
        }

        
        public void LocateToNode(Node node)
        {
            if (node != null)
            {
                CurrentTargetNode = node;
            }

            // Runs even when node is null, recomputing the length for whatever target is already
            // set.
            UpdatePathLength();
            if (Owner != null && Owner.Mover != null && Owner.View != null)
            {
                Owner.Mover.SetMoveTargetPosition(node.CenterPosition);
                Owner.View.Locate(node.CenterPosition);
            }
        }

        
        /// <summary>
        /// Looks ahead along the shortest path from the current target to the current waypoint. The
        /// step is distance / 80 rounded, and at least 1: a distance of 240 gives step 3 and
        /// returns path[3], or the last node if the path has 3 or fewer nodes; a distance of 30
        /// rounds to 0 and is raised to 1.
        /// </summary>
        public Node GetNextNodeInPath(float distance)
        {
            if (CurrentTargetNode == null)
            {
                return null;
            }
            
            int step = Mathf.RoundToInt(distance / 80.0f);
            if (step < 1)
            {
                step = 1;
            }

            Node[] path = SpawnManager.Instance.PathManager.ShortestPath(CurrentTargetNode, Waypoints[CurrentWaypointIndex], Owner.GetPathType());
            if (path == null || path.Length == 0)
            {
                return null;
            }

            if (step < path.Length)
            {
                return path[step];
            }

            return path[path.Length - 1];
        }

        
        /// <summary>
        /// Chains shortest paths from the owner's node (or the current waypoint if it has none)
        /// through every remaining waypoint; segments with no route are skipped, and the HashSet
        /// drops nodes shared between segments.
        /// </summary>
        public HashSet<Node> GetPathNodes()
        {
            var nodes = new List<Node>();
            Node fromNode = Owner.CurrentNode != null ? Owner.CurrentNode : Waypoints[CurrentWaypointIndex];
            for (int i = CurrentWaypointIndex; i < Waypoints.Length; i++)
            {
                Node[] path = SpawnManager.Instance.PathManager.ShortestPath(fromNode, Waypoints[i], Owner.GetPathType()); 
                if (path != null)
                {
                    nodes.AddRange(path);
                }
                fromNode = Waypoints[i];
            }

            return new HashSet<Node>(nodes);
        }
        
        
        public bool GoToNextWaypoint()
        {
            // Manual waypoint changes are accepted only for the Free loop type.
            if (LoopType != PathLoopTypes.Free)
            {
                return false;
            }
            // At the last waypoint the index stays put and the call returns false.
            if (CurrentWaypointIndex < Waypoints.Length - 1)
            {
                CurrentWaypointIndex++;
                UpdateCurrentTargetNode();
                return true;
            }

            return false;
        }

        
        /// <summary>
        /// Searches backward from the current index to 0 for node, so only the current or an
        /// earlier waypoint can be returned to. It returns true when node is found, even if it is
        /// already the current waypoint, and leaves the target untouched in that case.
        /// </summary>
        public bool ReturnToWaypoint(Node node)
        {
            if (LoopType != PathLoopTypes.Free)
            {
                return false;
            }
            
            var index = -1;
            for (var i = CurrentWaypointIndex; i >= 0; i--)
            {
                if (Waypoints[i] == node)
                {
                    index = i;
                    break;
                }
            }

            if (index >= 0)
            {
                if (CurrentWaypointIndex != index)
                {
                    CurrentWaypointIndex = index;
                    UpdateCurrentTargetNode();
                }

                return true;
            }

            return false;
        }

        protected override void OnStart()
        {
            // Without a mover nothing is set up, and _firstNode stays false.
            if (Owner.Mover != null)
            {
                _firstNode = true;
                Owner.Mover.SetMoveTargetPosition(CurrentTargetNode.CenterPosition);
                VectorNode vector = UpdatePathLength();
                if (vector != null && vector.NextVector != null)
                {
                    // Faces the node after the target, as given by the vector chain, so the entity
                    // starts out looking along its route.
                    Owner.View.LookAt(vector.NextVector.Node.CenterPosition);
                }
            }
        }

        /// <summary>
        /// PathLength is the node count from the target to the current waypoint plus 50 for each
        /// waypoint still ahead in the current direction. With 5 waypoints, index 1, going forward
        /// and 7 nodes to the waypoint: 7 + (5 - 2) * 50 = 157; going back it would be 7 + 1 * 50 =
        /// 57.
        /// </summary>
        private VectorNode UpdatePathLength()
        {
            PathLength = 0;

            VectorNode vector = null;
            if (CurrentTargetNode != null && SpawnManager.Instance != null && SpawnManager.Instance.PathManager != null)
            {
                vector = SpawnManager.Instance.PathManager.GetVectorNode(CurrentTargetNode,
                    Waypoints[CurrentWaypointIndex], Owner.GetPathType());

                if (vector != null)
                {
                    PathLength += vector.NodesCount;
                }
            }

            if (_sign > 0)
            {
                PathLength += (Waypoints.Length - (CurrentWaypointIndex + 1)) * 50;
            }
            else
            {
                PathLength += CurrentWaypointIndex * 50;
            }

            return vector;
        }
        /// <summary>
        /// Same computation with a caller-chosen path type instead of the owner's; unlike the
        /// private overload it does not check that SpawnManager or its PathManager exist.
        /// </summary>
        public VectorNode UpdatePathLength(PathTypes pathtype)
        {
            PathLength = 0;

            VectorNode vector = null;
            if (CurrentTargetNode != null)
            {
                vector = SpawnManager.Instance.PathManager.GetVectorNode(CurrentTargetNode,
                    Waypoints[CurrentWaypointIndex], pathtype);

                if (vector != null)
                {
                    PathLength += vector.NodesCount;
                }
            }

            if (_sign > 0)
            {
                PathLength += (Waypoints.Length - (CurrentWaypointIndex + 1)) * 50;
            }
            else
            {
                PathLength += CurrentWaypointIndex * 50;
            }

            return vector;
        }

        protected override void OnUpdate(float deltaTime)
        {
            if (Owner.State == EntityStates.Alive)
            {
                // The cached flags are updated only after the re-pick, so each change in fear or
                // grounding triggers exactly one new target.
                if (_underFear != Owner.Modifiers.Fear || _isGrounded != Owner.Modifiers.OnGround)
                {
                    UpdateCurrentTargetNode();
                    _underFear = Owner.Modifiers.Fear;
                    _isGrounded = Owner.Modifiers.OnGround;
                }
            }
        }

        public void UpdateCurrentTargetNode()
        {
            CurrentTargetNode = GetNextTargetNode();
            UpdatePathLength();

            // In Loop mode, returning to waypoint 0 is a jump: the entity is placed there directly
            // instead of walking back, and the end-of-path check below is skipped.
            if (LoopType == PathLoopTypes.Loop && CurrentWaypointIndex == 0)
            {
                Owner.Mover.SetMoveTargetPosition(CurrentTargetNode.CenterPosition);
                Owner.View.Locate(CurrentTargetNode.CenterPosition);
                
                return;
            }

            if (CurrentTargetNode == null)
            {
                // _finished makes sure the destination report and the despawn happen only once,
                // even if a later call finds no target again.
                if (!_finished)
                {
                    Core.SessionManager.ReachedDestination(Owner);
                    Owner.State = EntityStates.Despawn;
                    _finished = true;
                }
            }
            else if (Owner.Mover != null)
            {
                Owner.Mover.SetMoveTargetPosition(CurrentTargetNode.CenterPosition);
            }
            else
            {
                Debug.LogWarning(string.Format("Mover component for entity {0} is null", Owner.Id));
            }
        }
        
        private void CheckCurrentNode()
        {
            // The check goes on only for an owner with no Source that stands on a path node whose
            // occupier type is one other than None, GroundAgro, BuildLock or Support.
            if(Owner.CurrentNode == null || Owner.Source != null
               ||!Owner.CurrentNode.IsPathNode || Owner.CurrentNode.OccupierType == PathTypes.None
               || Owner.CurrentNode.OccupierType == PathTypes.GroundAgro
               || Owner.CurrentNode.OccupierType == PathTypes.BuildLock
               || Owner.CurrentNode.OccupierType == PathTypes.Support)
            {
                return;
            }
            
            // Only real creeps, not placeholders, clear occupied nodes.
            if(!Owner.Modifiers.Flags.Is(EntityFlags.Creep) || Owner.Modifiers.Flags.Is(EntityFlags.Placeholder))
            {
                return;
            }
            
            PathTypes pathType = Owner.GetPathType();
            // Every bit of the owner's path type must be present in the node's occupier type, or
            // the node does not block this owner.
            if ((Owner.CurrentNode.OccupierType & pathType) != pathType)
            {
                return;
            }
 
            Entity[] entities = SpawnManager.Instance.PathManager.GetOccupierEntitiesInNode(Owner.CurrentNode);
            if (entities != null && entities.Length > 0)
            {
                // The first occupier that is a placeholder, is not a path occupier, is not alive,
                // or is the owner's source ends the whole loop, so occupiers listed after it are
                // left as they are. Towers are sold through the session manager and totems are
                // killed.
                for (int i = 0; i < entities.Length; i++)
                {
                    if (entities[i].Modifiers.Flags.Is(EntityFlags.Placeholder) || !entities[i].Modifiers.Flags.Any(EntityFlags.PathOccupiers))
                    {
                        return;
                    }
                    
                    if(entities[i].State != EntityStates.Alive || entities[i] == Owner.Source)
                    {
                        return;
                    }

                    if (entities[i].Modifiers.Flags.Is(EntityFlags.Tower))
                    {
                        Core.SessionManager.SellTower(entities[i], SettingsStorage.GetCardType(entities[i].Key) as TowerCardType, true);
                    }
                    else if (entities[i].Modifiers.Flags.Is(EntityFlags.Totem))
                    {
                        entities[i].State = EntityStates.Dead;
                    }
                }
            }
        }
        
        public override void OnReachedTarget()
        {
            // The node being left is stored before CurrentNode is overwritten; when the arrival is
            // at the node already held in _prevNode, _prevNode keeps its value.
            if (_prevNode != CurrentTargetNode)
            {
                _prevNode = Owner.CurrentNode;
            }
            Owner.CurrentNode = CurrentTargetNode;

            // The occupancy check runs only on arrival at a new node whose occupier type has not
            // changed since the target was chosen.
            if (CurrentTargetNode != null && _prevNode != CurrentTargetNode && CurrentTargetNode.OccupierType ==
                _currentTargetNodeOccupierType)
            {
                CheckCurrentNode();
            }

            // The waypoint index advances only after the waypoint node itself is reached, not any
            // intermediate node.
            if (CurrentTargetNode == Waypoints[CurrentWaypointIndex])
            {
                CurrentWaypointIndex = GetNextWaypointIndex();
            }

            UpdateCurrentTargetNode();

            if (_firstNode && CurrentTargetNode != null)
            {
                Owner.View.LookAt(CurrentTargetNode.CenterPosition);
                _firstNode = false;
            }
        }

        /// <summary>
        /// Returns null to signal the end of the path. That happens in Free mode once the owner
        /// stands on the current waypoint, which GetNextWaypointIndex leaves unchanged only at the
        /// last waypoint.
        /// </summary>
        private Node GetNextTargetNode()
        {
            if (LoopType == PathLoopTypes.Free && Owner.CurrentNode == Waypoints[CurrentWaypointIndex])
            {
                return null;
            }

            // Loop mode at index 0 targets waypoint 0 itself, which UpdateCurrentTargetNode then
            // places the entity on directly.
            if (LoopType == PathLoopTypes.Loop && CurrentWaypointIndex == 0)
            {
                return Waypoints[CurrentWaypointIndex];
            }
            PathTypes pathType = Owner.GetPathType();
            Node result = null;
            // поиск следующей ноды пути
            VectorNode vector = SpawnManager.Instance.PathManager.GetVectorNode(Owner.CurrentNode, Waypoints[CurrentWaypointIndex], pathType);
            if (vector != null && vector.NextVector != null)
            {
                result = vector.NextVector.Node;
            }
            
            // Under fear the normal next node is replaced by the first neighbour that is a path
            // node, is neither that next node nor the previous node, and is not occupied for this
            // path type, with GroundAgro checked as Ground. If no neighbour fits, the normal next
            // node is kept.
            if (Owner.Modifiers.Fear && result != null && Owner.CurrentNode != null)
            {
                _underFear = Owner.Modifiers.Fear;

                PathTypes adaptedPathType = pathType == PathTypes.GroundAgro ? PathTypes.Ground : pathType;
                
                foreach(Node node in Owner.CurrentNode.Neighbors)
                {
                    if(node != result && node != _prevNode && 
                       node.IsPathNode && !PathTypesExtensions.OccupierForPath(node.OccupierType, adaptedPathType))
                    {
                        result = node;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Free stops at the last index, Loop wraps from the last index to 0, and PingPong reverses
        /// _sign at either end. With 4 waypoints going forward at index 3, the candidate 4 is out
        /// of range, so _sign becomes -1 and 2 is returned; going back at index 0, the candidate -1
        /// gives _sign 1 and returns 1. Any other loop type gives -1.
        /// </summary>
        private int GetNextWaypointIndex()
        {
            if (LoopType == PathLoopTypes.Free)
            {
                if (CurrentWaypointIndex < Waypoints.Length - 1)
                {
                    return CurrentWaypointIndex + 1;
                }
                return CurrentWaypointIndex;
            }
            if (LoopType == PathLoopTypes.Loop)
            {
                if (CurrentWaypointIndex < Waypoints.Length - 1)
                {
                    return CurrentWaypointIndex + 1;
                }
                return 0;
            }
            if (LoopType == PathLoopTypes.PingPong)
            {
                int tempRange = CurrentWaypointIndex + _sign;
                if (tempRange >= Waypoints.Length)
                {
                    _sign = -1;
                    return CurrentWaypointIndex - 1;
                }
                if (tempRange < 0)
                {
                    _sign = 1;
                    return 1;
                }
                return tempRange;
            }
            return -1;
        }
    }
}
