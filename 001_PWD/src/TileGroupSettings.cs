/*
 * XML data model for one tile group of a map: map and group names as attributes, the level views
 * it is enabled in, and its tile settings under a Tiles element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
public class TileGroupSettings : BaseXMLFile
{
    [XmlAttribute("MapName")]
    public string MapName;

    [XmlAttribute("TileGroupName")]
    public string TileGroupName;

    [XmlArrayItem(typeof(string), ElementName = "ViewItem")]
    public List<string> enableLevelViews; /*level views*/

    [XmlArray("Tiles")]
    [XmlArrayItem(typeof(TileSetting), ElementName = "tile")]
    public List<TileSetting> tileList;

    public TileGroupSettings()
    {
        _typeOfFile = XMLFileType.TILE_GROUP_SETTINGS;
    }
}
