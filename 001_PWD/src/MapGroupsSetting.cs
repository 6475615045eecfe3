/*
 * Holds one map's key and its group settings as XML-serializable fields, and tags itself with its
 * file type when constructed.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
/// <summary>
/// Represent the value of a setting
/// </summary>
public class MapGroupsSetting : BaseXMLFile
{

    [XmlAttributeAttribute("MapKey")]
    public string MapKey;

    [XmlArrayAttribute("Groups")]
    [XmlArrayItemAttribute(typeof(GroupConfigSetting), ElementName = "Group")]
    public List<GroupConfigSetting> Groups;

    public MapGroupsSetting()
    {
        _typeOfFile = XMLFileType.MAP_GROUP_SETTIING;
        // Starts with an empty list rather than null, so groups can be added to a new setting at
        // once.
        Groups = new List<GroupConfigSetting>();
    }
}
