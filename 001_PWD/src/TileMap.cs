/*
 * The constructor tags the file as TILEMAP for BaseXMLFile. GetNodes works in two passes: it first
 * makes one Node per tile id, copying the position and the three spawn flags, and only then links
 * neighbours. The split is needed because a tile may list a neighbour that appears later in
 * tileList. FindTileById returns the first tile with the id, or null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PWD;

/// <summary>
/// XML data model of a map: its tiles with their positions and neighbours, from which the
/// pathfinding nodes are built.
/// </summary>
[XmlRoot("TileMap")]
public class TileMap : BaseXMLFile
{
    public class Tile
    {
        [XmlAttribute("ID")]
        public int ID;

        [XmlElement("Position")]
        public Vector3SL Position = new Vector3SL();

        [XmlAttribute("GroupConnector")]
        public bool IsGroupConnector;

        [XmlAttribute("CantSpawnTotem")]
        public bool CantSpawnTotem;

        [XmlAttribute("CantSpawnAnomaly")]
        public bool CantSpawnAnomaly;

        [XmlAttribute("CantSpawnBurrow")]
        public bool CantSpawnBurrow;

        [XmlArray("Neighbors")]
        [XmlArrayItem(typeof(int), ElementName = "ID")]
        public List<int> Neighbors = new List<int>();
    }

    [XmlAttribute("MapName")]
    public string MapName;

    [XmlArray("Tiles")]
    [XmlArrayItem(typeof(Tile), ElementName = "tile")]
    public List<Tile> tileList = new List<Tile>();

    public TileMap()
    {
        _typeOfFile = XMLFileType.TILEMAP;
    }

    public Tile FindTileById(int id)
    {
        return tileList.FirstOrDefault(tile => tile.ID == id);
    }

    /// <summary>
    /// Builds a new node for every tile, linked to the nodes of its neighbours.
    /// </summary>
    public Node[] GetNodes()
    {
        // Keyed by tile id, so a duplicate id keeps only the last tile's node, and the result
        // holds one node per distinct id.
        var nodes = new Dictionary<int, Node>();
        foreach (var tile in tileList)
        {
            nodes[tile.ID] = new Node
            {
                Name = tile.ID.ToString(),
                CenterPosition = tile.Position.GetPosition(),
                CantSpawnTotem = tile.CantSpawnTotem,
                CantSpawnAnomaly = tile.CantSpawnAnomaly,
                CantSpawnBurrow = tile.CantSpawnBurrow
            };
        }
        foreach (var tile in tileList)
        {
            var neighbors = new List<Node>();
            foreach (var id in tile.Neighbors)
            {
                Node neighbor;
                // Self-references and ids with no tile are dropped. For example, tile 3 listing 3,
                // 5 and 9, where only tile 5 exists, gets just node 5 as its neighbour.
                if (id != tile.ID && nodes.TryGetValue(id, out neighbor))
                {
                    neighbors.Add(neighbor);
                }
            }
            // Links are not made symmetric: if tile 3 lists 5 but tile 5 omits 3, only node 3
            // points to node 5.
            nodes[tile.ID].Neighbors = neighbors.ToArray();
        }
        // Nodes come out in the dictionary's enumeration order, which .NET does not promise to
        // match tileList.
        return nodes.Values.ToArray();
    }
}
