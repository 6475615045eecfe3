/*
 * Builds a weighted graph from path nodes and answers route queries by running Dijkstra's
 * algorithm toward each target vertex and caching the resulting shortest-path tree, so following
 * predecessor links from any vertex walks toward that target. Every per-target cache list is
 * indexed by Vertex.index, which AddNode and RemoveNode keep aligned with the _graph list.
 * Occupied vertices are not removed but carry a large extra weight, and a separate preview state
 * lets temporary occupancy be tested without disturbing the normal results. A depth-first search
 * over unoccupied vertices marks bridges and cut vertices, which UpdateLockedNodes combines with
 * the waypoint pairs from InitPaths to flag nodes whose blocking would break a route.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PWD {
public class GraphPathFinder
{
	/// <summary>
	/// Undirected connection shared by both endpoint vertices; isBridge is written by
	/// DepthFirstSearch and cost is the base step price used in FindPathsFrom.
	/// </summary>
	class Edge
	{
		public bool isBridge;
		public float cost;
		
		Vertex _vertex1;
		Vertex _vertex2;
		
		public Edge(Vertex vert1, Vertex vert2)
		{
			_vertex1 = vert1;
			_vertex2 = vert2;
		}
		
		/// <summary>
		/// Returns the opposite endpoint, or null when fromVertex is neither endpoint.
		/// </summary>
		public Vertex GetVertex(Vertex fromVertex)
		{
			if(fromVertex == _vertex1)
				return _vertex2;
			else if(fromVertex == _vertex2)
				return _vertex1;
			
			return null;
		}		
		
		/// <summary>
		/// Compares endpoints in the same order only, whereas IsAliquot also accepts the swapped
		/// order.
		/// </summary>
		public bool IsDouble(Edge edge)
		{
			return _vertex1 == edge._vertex1 && _vertex2 == edge._vertex2;			
		}
		
		public bool IsAliquot(Edge edge)
		{
			return (_vertex1 == edge._vertex1 && _vertex2 == edge._vertex2) 
				|| _vertex2 == edge._vertex1 && _vertex1 == edge._vertex2;		
		}
	}
	
	/// <summary>
	/// Per-node graph state holding its edges plus depth-first search bookkeeping and occupancy
	/// flags.
	/// </summary>
	class Vertex
	{
		public bool used;
		/// <summary>
		/// tin takes the DFS timer on entry; fup ends as the lowest tin reachable from this
		/// vertex's DFS subtree through one non-parent edge to an already visited vertex.
		/// </summary>
		public int tin;
		public int fup;
		public bool isCutVertex;
		
		public int index; //for graph indexation
		public Edge[] edges; //all edges that start with this vertex
		public Node node;
		
		public bool previewOccupied;
		public bool occupied;
		/// <summary>
		/// Vertices built by the constructor keep 80, AddNode supplies its own value (1 by
		/// default), and AddWeight adds to it cumulatively.
		/// </summary>
		public float defaultWeight = 80f;
		
		public Vertex()
		{
		}
		
		public Edge FindEdgeTo(Vertex neighbor)
		{
			if(edges != null && edges.Length > 0) {
				foreach(var edge in edges)
					if(edge.GetVertex(this) == neighbor)
						return edge;
			}
			return null;
		}	
		
		/// <summary>
		/// Grows the array by one on each call, so the edge is appended after the existing ones.
		/// </summary>
		public void AddEdge(Edge edge)
		{
			if(edges != null)
				System.Array.Resize(ref edges, edges.Length + 1);
			else
				edges = new Edge[1];
				
			edges[edges.Length - 1] = edge;
		}
		
		public void RemoveEdge(Edge edge)
		{
			List<Edge> list = new List<Edge>(edges);
			if(list.Remove(edge)) {
				edges = list.ToArray();
			}
		}
		
		/// <summary>
		/// Occupied vertices cost 1,000,000 extra, e.g. 80 becomes 1,000,080, so a route avoiding
		/// them wins unless it is about a million dearer, yet they stay reachable; previewOccupied
		/// counts only in preview mode while occupied counts in both.
		/// </summary>
		public float Weight(bool isPreview)
		{
			if(isPreview && previewOccupied)
				return 1000000f + defaultWeight;
			if(occupied)
				return 1000000f + defaultWeight;
			
			return defaultWeight;
		}
		
		public bool Occupied(bool isPreview)
		{
			return (isPreview && previewOccupied) || occupied;
		}
		
		public bool IsPathNode
		{
			get
			{
				return node.IsPathNode;
			}
		}
		
		public bool IsBuildPathNode
		{
			get
			{
				return node.IsPathNode && node.IsBuildNode;
			}
		}
	}		
	
	/// <summary>
	/// One consecutive waypoint step; GroupIndex numbers the PathSettings entry it came from.
	/// </summary>
	class VertexPair
	{
		public VertexPair(Vertex vFrom, Vertex vTo, int index)
		{
			this.From = vFrom;
			this.To = vTo;
			this.GroupIndex = index;			
		}
		
		public Vertex From { get; private set; }
		public Vertex To { get; private set; }
		public int GroupIndex { get; private set; }
	}
	
	/// <summary>
	/// Dijkstra entry for one vertex within one target's cache list; normal and preview results are
	/// stored side by side so a preview run leaves normal results intact, while isVisited is
	/// shared: null means never queued, false queued, true settled.
	/// </summary>
	class PathToVertex
	{		
		public Vertex vertex;
		
		private Edge _edge;
		private Edge _previewEdge;
		private PathToVertex _prevPath;
		private PathToVertex _previewPrevPath;
		public bool? isVisited;
		
		private float _cost;
		private float _previewCost;
		
		private int _vertexCount = 0;
		private int _previewVertexCount = 0;
		
		private bool _containsOccupiedNodes = false;
		private bool _previewContainsOccupiedNodes = false;
		
		/// <summary>
		/// Mirrors the computed results so callers can step along the route through VectorNode
		/// alone.
		/// </summary>
		public VectorNode vectorNode;
		
		public PathToVertex(Vertex vert)
		{
			vertex = vert;
			vectorNode = new VectorNode(vert.node);
		}
		
		public void SetPrevPath(PathToVertex path, Edge edge, bool isPreview)
		{
			if(isPreview) {
				_previewPrevPath = path;
				_previewEdge = edge;
			}
			else {
				_prevPath = path;
				_edge = edge;
			}
		}
		
		public PathToVertex GetPrevPath(bool isPreview)
		{
			return isPreview ? _previewPrevPath : _prevPath;
		}
		
		public float GetCost(bool isPreview)
		{
			return isPreview ? _previewCost : _cost;
		}
		
		public void SetCost(float cost, bool isPreview)
		{
			if(isPreview)
				_previewCost = cost;
			else
				_cost = cost;
		}
		
		public int GetVertexCount(bool isPreview)
		{
			return isPreview ? _previewVertexCount : _vertexCount;
		}
		
		public void SetVertexCount(int vertexCount, bool isPreview)
		{
			if(isPreview)
				_previewVertexCount = vertexCount;
			else
				_vertexCount = vertexCount;
		}
		
		public bool GetContainsOccupiedNodes(bool isPreview)
		{
			return isPreview ? _previewContainsOccupiedNodes : _containsOccupiedNodes;
		}
		
		public void SetContainsOccupiedNodes(bool containsOccupiedNodes, bool isPreview)
		{
			if(isPreview)
				_previewContainsOccupiedNodes = containsOccupiedNodes;
			else
				_containsOccupiedNodes = containsOccupiedNodes;
		}
		
		/// <summary>
		/// True when the edge leading from this vertex to its predecessor was marked a bridge.
		/// </summary>
		public bool IsBridge(bool isPreview)
		{
			return isPreview ? (_previewEdge != null && _previewEdge.isBridge) : (_edge != null && _edge.isBridge);
		}
	}
	
	List<Vertex> 	 _graph;
	Dictionary<string, Vertex> _vertexDict;
	
	VertexPair[] 		_ways;
	
	/// <summary>
	/// Keyed by target vertex; each list holds one entry per vertex at position Vertex.index.
	/// </summary>
	Dictionary<Vertex, List<PathToVertex>> _pathCache = new Dictionary<Vertex, List<PathToVertex>>();
	
	/// <summary>
	/// _dsfTimer numbers vertices in DFS entry order; _dsfSync serialises the bridge and cut-vertex
	/// pass with UpdateLockedNodes.
	/// </summary>
	int _dsfTimer;
	object _dsfSync = new object();
	
	/// <summary>
	/// Node names must be unique, since Dictionary.Add throws on a duplicate; vertex indices follow
	/// the dictionary's enumeration order.
	/// </summary>
	public GraphPathFinder(IEnumerable<Node> nodes)
	{
		_vertexDict = new Dictionary<string, Vertex>();
		
		Vertex v;
		Edge edge;
		
		Node inode;
		Node jnode;
		
		foreach(Node node in nodes) {
			v = new Vertex();
			v.node = node;
			
			_vertexDict.Add(node.Name, v);
		}
		
		_graph = new List<Vertex>(_vertexDict.Count);
		
		List<Edge> edges;		
		
		foreach(Vertex vert in _vertexDict.Values) {
			if(vert.IsPathNode) {
				inode = vert.node;
				
				if(inode.Neighbors != null) {
					edges = new List<Edge>(inode.Neighbors.Length);
					
					for(int i = 0; i < inode.Neighbors.Length; i++) {
						
						jnode = inode.Neighbors[i];
						if(!jnode.IsPathNode)
							continue;
						
						v = _vertexDict[jnode.Name];
						
						// Reuses the edge the neighbor already created toward this vertex, so both
						// ends share one Edge object and a later cost or isBridge change is seen
						// from either side; FindEdgeTo tolerates the neighbor's still-null edge
						// array.
						edge = v.FindEdgeTo(vert);
						
						if(edge == null) {
							edge = new Edge(vert, v);
							// Cost is Euclidean distance plus 1, e.g. centres 3 and 4 units apart
							// on two axes give 5 + 1 = 6.
							edge.cost = (v.node.CenterPosition - vert.node.CenterPosition).magnitude + 1f;
						}
						
						edges.Add(edge);
					}
					
					// Only this vertex's array is filled here; the neighbor receives the shared
					// edge on its own turn, if it lists this vertex among its neighbors.
					vert.edges = edges.ToArray();
				}
				else {
					vert.edges = new Edge[] { };
				}
			}
			else {
				// Non-path vertices stay in the graph with no edges so that indices and cache
				// lists cover every node.
				vert.edges = new Edge[] { };
			}
			
			vert.index = _graph.Count;
			_graph.Add(vert);
		}
	}
	
	/// <summary>
	/// Dijkstra from start, which is the route target; a newly created list needs no reset because
	/// TryGetFromCache fills it with infinite costs.
	/// </summary>
	List<PathToVertex> FindPathsFrom(Vertex start, bool isPreview)
	{
		List<PathToVertex> shortestPath = null;
		
		if(TryGetFromCache(start, ref shortestPath)) {		
			// Resets only the requested mode's state, keeping the other mode's results.
			for(int i = 0; i < shortestPath.Count; i++) {
				shortestPath[i].SetCost(float.PositiveInfinity, isPreview);
				shortestPath[i].SetVertexCount(0, isPreview);
				shortestPath[i].SetContainsOccupiedNodes(false, isPreview);
				shortestPath[i].isVisited = null;
				shortestPath[i].SetPrevPath(null, null, isPreview);
			}
		}
		
		List<PathToVertex> queue = new List<PathToVertex>(8);
		
		PathToVertex currentPath = shortestPath[start.index];
		currentPath.SetCost(0, isPreview);
		currentPath.SetVertexCount(0, isPreview);
		currentPath.isVisited = false;
		
		while(true) {
			Vertex currentVert = currentPath.vertex;
			
			for(int i = 0; i < currentVert.edges.Length; i++) {
				PathToVertex neighborPath = shortestPath[currentVert.edges[i].GetVertex(currentVert).index];
				if(neighborPath.isVisited != true) {
					// Entering a neighbor costs the edge cost plus the neighbor's weight, e.g. an
					// edge of 6 into an unoccupied vertex of weight 80 adds 86.
					float newCost = currentPath.GetCost(isPreview) + currentVert.edges[i].cost + neighborPath.vertex.Weight(isPreview);
					if(neighborPath.GetCost(isPreview) > newCost) {
						neighborPath.SetCost(newCost, isPreview);
						neighborPath.SetPrevPath(currentPath, currentVert.edges[i], isPreview);
						neighborPath.SetVertexCount(currentPath.GetVertexCount(isPreview) + 1, isPreview);
						// The flag includes the current vertex but never the neighbor itself, so
						// it reports occupied vertices between the neighbor and the target, the
						// target included.
						neighborPath.SetContainsOccupiedNodes(currentPath.GetContainsOccupiedNodes(isPreview) || currentPath.vertex.Occupied(isPreview), isPreview);
					}
					
					if(neighborPath.isVisited == null) {
						queue.Add(neighborPath);
						neighborPath.isVisited = false;
					}
				}
			}
			
			currentPath.isVisited = true;
			// queue is a plain list scanned by GetMin, so each extraction is linear in its length.
			queue.Remove(currentPath);
			
			if(queue.Count > 0)
				currentPath = GetMin(queue, isPreview);
			else
				break;
		}
		
		// Unreached vertices keep infinite cost, zero count and a null next vector.
		for(int i = 0; i < shortestPath.Count; i++) {
			shortestPath[i].vectorNode.SetNextVector(shortestPath[i].GetPrevPath(isPreview) != null ? shortestPath[i].GetPrevPath(isPreview).vectorNode : null, isPreview);
			shortestPath[i].vectorNode.SetPathCost(shortestPath[i].GetCost(isPreview), isPreview);
			shortestPath[i].vectorNode.SetNodesCount(shortestPath[i].GetVertexCount(isPreview), isPreview);
			shortestPath[i].vectorNode.SetContainsOccupiedNodes(shortestPath[i].GetContainsOccupiedNodes(isPreview), isPreview);
		}
		
		return shortestPath;
	}
	
	/// <summary>
	/// Linear scan; on equal costs the earliest entry wins.
	/// </summary>
	PathToVertex GetMin(IList<PathToVertex> list, bool isPreview)
	{
		PathToVertex min = list[0];
		for(int i = 1; i < list.Count; i++) {
			if(min.GetCost(isPreview) > list[i].GetCost(isPreview))
				min = list[i];
		}
		
		return min;
	}
	
	List<PathToVertex> GetFromCache(Vertex start)
	{
		List<PathToVertex> paths = null;
		TryGetFromCache(start, ref paths);		
		return paths;
	}
	
	/// <summary>
	/// Returns true only for an existing list; otherwise it creates, stores and returns a fresh
	/// list and reports false.
	/// </summary>
	bool TryGetFromCache(Vertex start, ref List<PathToVertex> paths)
	{
		if(!_pathCache.TryGetValue(start, out paths))
		{
			paths = new List<PathToVertex>(_graph.Count);
			
			PathToVertex path;
			for(int i = 0; i < _graph.Count; i++) {
				path = new PathToVertex(_graph[i]);
				path.SetCost(float.PositiveInfinity, true);
				path.SetCost(float.PositiveInfinity, false);
				path.isVisited = null;
				paths.Add(path);
			}
			_pathCache.Add(start, paths);
			
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// Same setup as TryGetFromCache without returning the list; true when a new entry was created.
	/// </summary>
	bool AddToCache(Vertex start)
	{
		if(!_pathCache.ContainsKey(start))
		{
			List<PathToVertex> paths = new List<PathToVertex>(_graph.Count);
			
			PathToVertex path;
			for(int i = 0; i < _graph.Count; i++) {
				path = new PathToVertex(_graph[i]);
				path.SetCost(float.PositiveInfinity, true);
				path.SetCost(float.PositiveInfinity, false);
				path.isVisited = null;
				paths.Add(path);
			}
			
			_pathCache.Add(start, paths);
			
			return true;
		}
		return false;
	}	
	
	/// <summary>
	/// Low-link pass over unoccupied vertices; neighbors are skipped by comparing with the parent
	/// vertex, so a repeated edge to the parent is ignored too. Recursion depth follows the depth
	/// of the DFS tree.
	/// </summary>
	void DepthFirstSearch(Vertex current, Vertex parent)
	{		
		current.used = true;
		current.tin = current.fup = _dsfTimer++;
		
		int childCount = 0;
		for(int i = 0; i < current.edges.Length; i++) {
			Edge edge = current.edges[i];
			Vertex v = edge.GetVertex(current);
			if(v == parent || v.Occupied(false))
				continue;
			
			if(v.used)
				current.fup = Mathf.Min(current.fup, v.tin); //это обратная дуга
			else {
				DepthFirstSearch(v, current);
				current.fup = Mathf.Min(current.fup, v.fup);
				
				// The parent check leaves the root to be judged after the loop by its child count.
				if(v.fup >= current.tin && parent != null) {
					//удаление этой вершины приведет к разрыву цепи
					current.isCutVertex = true;
				}
				// Strictly greater means the child's subtree has no edge back to current or any
				// earlier vertex.
				if(v.fup > current.tin) {
					//удаление этого ребра приведет к разрыву цепи
					edge.isBridge = true;
				}
				
				childCount++;
			}
		}
		
		//определение является ли корень точкой сбленения
		if(parent == null && childCount > 1)
			current.isCutVertex = true;
	}
	
	/// <summary>
	/// Breadth-first flood from start that treats occupied vertices and ignore as walls; start
	/// itself is marked even if occupied.
	/// </summary>
	void VisitAllVertex(Vertex start, Vertex ignore, bool[] visit)
	{
		Queue<Vertex> queue = new Queue<Vertex>();
		visit[start.index] = true;
		queue.Enqueue(start);
		
		while(queue.Count > 0)
		{
			Vertex curVert = queue.Dequeue();
			foreach(Edge edge in curVert.edges) {
				Vertex v = edge.GetVertex(curVert);
				if(!visit[v.index] && !v.Occupied(false) && v != ignore) {
					visit[v.index] = true;
					queue.Enqueue(v);
				}
			}
		}
	}
	
	Vertex FindVertex(Node node)
	{
		Vertex v;
		if(_vertexDict.TryGetValue(node.Name, out v))
		{
			return v;
		}
		return null;
	}
	
	Vertex FindVertex(string key)
	{
		Vertex v;
		if(_vertexDict.TryGetValue(key, out v))
		{
			return v;
		}
		
		return null;
	}	
	
	/// <summary>
	/// Clears every previous result first, because DepthFirstSearch only ever sets flags to true.
	/// </summary>
	void UpdateGraphCutVertexAndBridges()
	{
		lock(_dsfSync) {
			_dsfTimer = 0;
			foreach(Vertex v in _graph) {
				v.used = false;
				v.tin = 0;
				v.fup = 0;
				v.isCutVertex = false;
				
				foreach(Edge edge in v.edges) {
					edge.isBridge = false;
				}
			}
			
			// Each still unused path vertex starts a new tree, so disconnected parts are all
			// processed.
			foreach(Vertex vert in _graph) {
				if(vert.IsPathNode && vert.edges.Length > 0 && !vert.used) {
					//образуем остовное дерево
					DepthFirstSearch(vert, null);
				}
			}
		}
	}
	
	/// <summary>
	/// Following GetPrevPath from the returned entry leads step by step to vTo; the list for vTo is
	/// computed on first request.
	/// </summary>
	PathToVertex GetPathToVertex(Vertex vFrom, Vertex vTo)
	{
		List<PathToVertex> paths;
		lock(this) {
			if(!_pathCache.TryGetValue(vTo, out paths)) {
				paths = FindPathsFrom(vTo, false);
			}
		}
		
		return paths[vFrom.index];
	}
	
	/// <summary>
	/// Reports whether treating vert as a wall disconnects any waypoint pair, relying on _ways
	/// being ordered by GroupIndex as InitPaths builds it. Each group floods from its first pair's
	/// From; when a new group's first pair has both ends in the previous flood that flood is
	/// reused, and when exactly one end lies in it the vertex counts as blocking.
	/// </summary>
	bool CheckVertexIsLockPath(Vertex vert)
	{
		bool[] visitLock = null; //visit array of vertexes to N group
		int groupIndex = int.MinValue;
		
		foreach(VertexPair vp in _ways) {
			if(vp.GroupIndex > groupIndex) {
				if(groupIndex > int.MinValue) {
					//3 variant - vert between two ends of N-1 group
					if(visitLock[vp.From.index] && !visitLock[vp.To.index])
						return true;
					
					//2 variant - group between vert and N-1 group
					else if(!visitLock[vp.From.index] && visitLock[vp.To.index])
						return true;
					
					//1 variant - vert between two groups
					else if(visitLock[vp.From.index] && visitLock[vp.To.index]) {
						groupIndex = vp.GroupIndex;
						continue;
					}
				}
				//init visit array of vertices to find next group
				visitLock = new bool[_graph.Count];
				groupIndex = vp.GroupIndex;
				
				//visit all vertexes from 'vp.From' to find end of N group
				VisitAllVertex(vp.From, vert, visitLock);
				
				//if did't visit 'vp.To' of N group than 2 variant
				if(!visitLock[vp.To.index])
					return true;
			}
			else if(vp.GroupIndex == groupIndex) {
				// Every later pair in the same group must have both ends inside the group's flood.
				if(!visitLock[vp.From.index] || !visitLock[vp.To.index]) {
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Null or empty input clears _ways; otherwise each PathSettings with waypoints takes the next
	/// group index, so an entry with null Waypoints does not consume a number.
	/// </summary>
	public void InitPaths(PathSettings[] paths)
	{
		if(paths == null || paths.Length == 0) {
			_ways = null;
			return;
		}
		
		List<VertexPair> ways = new List<VertexPair>();
		VertexPair pair;
		
		int groupIndex = -1;
		
		foreach(PathSettings path in paths) {
			if(path.Waypoints != null) {
				groupIndex++;
				for(int i = 1; i < path.Waypoints.Length; i++) {
					pair = new VertexPair(FindVertex(path.Waypoints[i - 1]), FindVertex(path.Waypoints[i]), groupIndex);
					
					if(pair.To == null) 
						Debug.LogWarning("pair.To is null!!! " + path.Waypoints[i]);
					if(pair.From == null) 
						Debug.LogWarning("pair.From is null!!! " + path.Waypoints[i - 1]);
					
					// Identical pairs within one group are stored once; the same step in different
					// groups is kept.
					if(ways.Count == 0 || ways.FirstOrDefault(vp => vp.From == pair.From && vp.To == pair.To && vp.GroupIndex == pair.GroupIndex) == null) {
						ways.Add(pair);
						// Each pair's To becomes a cache target, and UpdateAllPaths below computes
						// all of them.
						AddToCache(pair.To);
					}
				}
			}
		}
		
		_ways = ways.ToArray();
		
		UpdateAllPaths();
	}
	
	/// <summary>
	/// Does nothing until InitPaths has supplied ways.
	/// </summary>
	public void UpdateLockedNodes()
	{
		lock(_dsfSync) {
			if(_ways == null)
				return;
			
			UpdateGraphCutVertexAndBridges();
			
			HashSet<int> buildNodesInPaths = new HashSet<int>();
			
			foreach(Vertex v in _graph) {
				v.node.IsLockPath = false;
			}
			
			foreach(VertexPair vp in _ways) {
				for(var path = GetPathToVertex(vp.From, vp.To); path != null; path = path.GetPrevPath(false)) {
					// A bridge on the route locks both its endpoints, since that edge links this
					// vertex to its predecessor.
					if(path.IsBridge(false)) {
						path.vertex.node.IsLockPath = true;
						var prevPath = path.GetPrevPath(false);
						
						//remove from locked list if it contains their
						if(path.vertex.IsBuildPathNode) {
							// Removal keeps a vertex already locked by a bridge from being
							// rechecked below.
							buildNodesInPaths.Remove(path.vertex.index);
						}

						if(prevPath != null) {
							prevPath.vertex.node.IsLockPath = true;
							
							if(prevPath.vertex.IsBuildPathNode) {
								buildNodesInPaths.Remove(prevPath.vertex.index);
							}
						}
					}
					else if(path.vertex.isCutVertex && path.vertex.IsBuildPathNode && !path.vertex.node.IsLockPath) {
						// Cut vertices on the route are only candidates, because removing one may
						// still leave every waypoint pair connected.
						buildNodesInPaths.Add(path.vertex.index);
					}
				}
			}
			
			if(buildNodesInPaths.Count > 0) {
				foreach(int index in buildNodesInPaths) {
					Vertex v = _graph[index];
					
					if(!v.node.IsLockPath) {
						// Each remaining candidate costs a full flood per group via
						// CheckVertexIsLockPath.
						v.node.IsLockPath = CheckVertexIsLockPath(v);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A null occupiedNodes recomputes normal results; an array sets previewOccupied from it (an
	/// empty array clears all) and recomputes preview results, in both cases for every cached
	/// target.
	/// </summary>
	public void UpdateAllPreviewPaths(Node[] occupiedNodes)
	{
		lock(this) {
			bool isPreview = occupiedNodes != null;
			
			if(isPreview) {
				if(occupiedNodes.Length > 0) {
					foreach(Vertex v in _graph) {
						// Single-element arrays use a direct comparison instead of Contains.
						v.previewOccupied = occupiedNodes.Length > 1 ? occupiedNodes.Contains(v.node) : v.node == occupiedNodes[0];
					}
				}
				else {
					foreach(Vertex v in _graph) {
						v.previewOccupied = false;
					}
				}
			}
			
			foreach(var pair in _pathCache) {
				FindPathsFrom(pair.Key, isPreview);
			}
		}
	}
	
	public void UpdateAllPaths()
	{
		UpdateAllPreviewPaths(null);
	}
	
	/// <summary>
	/// Lists are recreated on demand by later queries; _ways is kept.
	/// </summary>
	public void ClearPathCache()
	{
		_pathCache.Clear();
		
		foreach(Vertex v in _graph) {
			v.isCutVertex = false;
			v.node.IsLockPath = false;
		}
	}
	
	/// <summary>
	/// True for the same node; otherwise true when the predecessor chain from fromNode reaches
	/// toNode in at least one step, so routes through occupied vertices still count because they
	/// are only penalised. Runs without lock(this).
	/// </summary>
	public bool ExistsPath(Node fromNode, Node toNode)
	{
		if(fromNode != toNode) {
			List<PathToVertex> shortestPath;
			Vertex vertexTo = FindVertex(toNode);
			
			if(!_pathCache.TryGetValue(vertexTo, out shortestPath))
				shortestPath = FindPathsFrom(vertexTo, false);
			
			Vertex vertexFrom = FindVertex(fromNode);
			
			
			PathToVertex path = shortestPath[vertexFrom.index];
			
			bool isFind = false;
			
			while(path.GetPrevPath(false) != null) {
				path = path.GetPrevPath(false);
				isFind = true;
			}
			
			if(path.vertex == vertexTo && isFind)
				return true;
			
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Returns the route's nodes after fromNode, ending with toNode: for A to B to C, asking from A
	/// to C gives [B, C]. Null when unreachable, an empty array for the same node.
	/// </summary>
	public Node[] ShortestPath(Node fromNode, Node toNode)
	{
		lock(this) {
			if(fromNode != toNode) {
				List<PathToVertex> shortestPath;
				Vertex vertexTo = FindVertex(toNode);
				
				if(!_pathCache.TryGetValue(vertexTo, out shortestPath))
					shortestPath = FindPathsFrom(vertexTo, false);
				
				Vertex vertexFrom = FindVertex(fromNode);
				List<Node> lst = new List<Node>();
				
				
				PathToVertex path = shortestPath[vertexFrom.index];
				
				while(path.GetPrevPath(false) != null) {
					path = path.GetPrevPath(false);
					lst.Add(path.vertex.node);
				}
				
				if(path.vertex == vertexTo && lst.Count > 0)
					return lst.ToArray();
				
				return null;
			}
			return new Node[] { };
		}
	}
	
	public VectorNode GetVectorNode(Node currentNode, Node pathEndNode)
	{
		Vertex fromVertex = FindVertex(currentNode);
		Vertex vertexTo = FindVertex(pathEndNode);
		
		var path = GetPathToVertex(fromVertex, vertexTo);
		
		return path != null ? path.vectorNode : null;
	}
	
	public Node GetPathNodeByName(string name)
	{		
		Vertex v;
		if(_vertexDict.TryGetValue(name, out v))
			return v.node;
		
		return null;
	}
	
	/// <summary>
	/// The change affects routes only on the next FindPathsFrom run, such as from UpdateAllPaths.
	/// </summary>
	public bool AddWeight(string name, float weight)
	{
		Vertex v;
		bool result = _vertexDict.TryGetValue(name, out v);
		if(result) {
			v.defaultWeight += weight;
		}
		
		return result;
	}
	
	/// <summary>
	/// As with AddWeight, routes change only on the next recompute; bridges change on the next
	/// UpdateLockedNodes.
	/// </summary>
	public bool SetNodeOccupired(string name, bool value)
	{
		Vertex v;
		bool result = _vertexDict.TryGetValue(name, out v);
		if(result) {
			v.occupied = value;
		}
		
		return result;
	}
	
	/// <summary>
	/// When the target is not cached, both normal and preview results are computed; otherwise the
	/// stored vector node carries the preview data from the last UpdateAllPreviewPaths call.
	/// </summary>
	public VectorNode GetPreviewVectorNode(Node currentNode, Node endNode)
	{
		Vertex pathEndVertex = FindVertex(endNode);
		Vertex fromVertex = FindVertex(currentNode);
		
		List<PathToVertex> paths;
		
		lock(this) {
			if(!_pathCache.TryGetValue(pathEndVertex, out paths)) {
				paths = FindPathsFrom(pathEndVertex, false);
				paths = FindPathsFrom(pathEndVertex, true);
			}
		}
		
		return paths[fromVertex.index].vectorNode;
	}
	
	/// <summary>
	/// Returns true when a new edge is created or an existing edge's cost changes; paths are not
	/// recomputed. A new edge goes into both endpoints' arrays.
	/// </summary>
	public bool AddEdge(Node node1, Node node2, float cost)
	{
		Vertex v1 = _vertexDict[node1.Name];
		Vertex v2 = _vertexDict[node2.Name];
		
		Edge edge = v1.FindEdgeTo(v2);
		
		if(edge != null) {
			//if edge exists update cost
			if(edge.cost != cost) {
				edge.cost = cost;
				return true;
			}
		}
		else {
			edge = new Edge(v1, v2);
			edge.cost = cost;
			v1.AddEdge(edge);
			v2.AddEdge(edge);
			
			return true;
		}
		
		return false;
	}
	
	public bool RemoveEdge(Node node1, Node node2)
	{
		Vertex v1 = _vertexDict[node1.Name];
		Vertex v2 = _vertexDict[node2.Name];
		
		Edge edge = v1.FindEdgeTo(v2);
		
		if(edge != null) {
			v1.RemoveEdge(edge);
			v2.RemoveEdge(edge);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Unlike the constructor, a new edge is also appended to the neighbor's array so both sides
	/// see it; each path-node neighbor must already be registered or the dictionary lookup throws.
	/// </summary>
	public bool AddNode(Node node, float defaultWeight = 1f)
	{
		Vertex v;
		if(!_vertexDict.TryGetValue(node.Name, out v)) {
			v = new Vertex();
			v.defaultWeight = defaultWeight;
			v.node = node;
			
			_vertexDict.Add(node.Name, v);
			
			if(node.Neighbors != null) {
				List<Edge> edges = new List<Edge>(node.Neighbors.Length);
				for(int i = 0; i < node.Neighbors.Length; i++) {
					var inode = node.Neighbors[i];
					if(!inode.IsPathNode)
						continue;
					
					Vertex jvertex = _vertexDict[inode.Name];
					
					Edge edge = jvertex.FindEdgeTo(v);
					
					if(edge == null) {
						edge = new Edge(v, jvertex);
						edge.cost = (jvertex.node.CenterPosition - v.node.CenterPosition).magnitude + 1f;
						jvertex.AddEdge(edge);
					}
					
					edges.Add(edge);
				}
				
				v.edges = edges.ToArray();
			}
			else {
				v.edges = new Edge[] { };
			}
			
			v.index = _graph.Count;
			_graph.Add(v);
			
			// Appends an entry to every cached list so list positions stay equal to Vertex.index;
			// the new entries stay unreached until the next recompute.
			foreach(var list in _pathCache.Values) {
				PathToVertex path = new PathToVertex(v);
				path.SetCost(float.PositiveInfinity, true);
				path.SetCost(float.PositiveInfinity, false);
				path.isVisited = null;
				list.Add(path);
			}
			
			return true;
		}
		return false;
	}
	
	public bool RemoveNode(Node node)
	{
		Vertex v;
		if(_vertexDict.TryGetValue(node.Name, out v)) {
			_vertexDict.Remove(node.Name);
			
			Vertex[] neighbors = v.edges.Select(e => e.GetVertex(v)).ToArray();
			
			foreach(Vertex n in neighbors) {
				n.RemoveEdge(n.FindEdgeTo(v));
			}
			
			// Indices above the removed one shift down, e.g. removing index 2 of five turns 3 and
			// 4 into 2 and 3, matching RemoveAt below.
			foreach(Vertex vert in _graph) {
				if(vert.index > v.index)
					vert.index--;
			}
			
			_graph.RemoveAt(v.index);
			
			foreach(var list in _pathCache.Values) {
				list.RemoveAt(v.index);
			}
			
			_pathCache.Remove(v);
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Reflects the last UpdateGraphCutVertexAndBridges pass; false when node1 is unknown or has no
	/// edge to node2.
	/// </summary>
	public bool IsBridge(Node node1, Node node2)
	{
		Vertex v1 = FindVertex(node1);
		
		bool isBridge = false;
		
		if(v1 != null) {
			foreach(Edge edge in v1.edges) {
				if(edge.GetVertex(v1).node == node2) {
					isBridge = edge.isBridge;
					break;
				}
			}
		}
		
		return isBridge;
	}
}
}
