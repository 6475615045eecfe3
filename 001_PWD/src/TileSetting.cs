using System.Xml.Serialization;
using PWD;

/// <summary>
/// One tile of a tile group: its id in the map, its type and the decoration placed on it.
/// </summary>
public class TileSetting
{
    [XmlAttribute("ID")]
    public int ID;

    [XmlAttribute("Type")]
    public TileTypes Type;

    [XmlElement("Decorate")]
    public Decorate TileDecorate;
}
