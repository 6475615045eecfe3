/*
 * Base for level-data files serialized with XmlSerializer. The file's type is stored in an
 * XmlFileType element, and ConvertStringToFileType maps a type's exact text name back to the enum.
 */
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class BaseXMLFile
{
    [XmlElement("XmlFileType")]
    public XMLFileType _typeOfFile;

    public BaseXMLFile()
    {
    }

    public XMLFileType GetTypeOfXMLFile()
    {
        return _typeOfFile;
    }

    public static XMLFileType ConvertStringToFileType(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return XMLFileType.UNKNOW;
        }
        switch (str)
        {
            case "UNKNOW":
                return XMLFileType.UNKNOW;
            case "TILEMAP":
                return XMLFileType.TILEMAP;
            case "TILE_GROUP_SETTINGS":
                return XMLFileType.TILE_GROUP_SETTINGS;
            case "MAP_GROUP_SETTIING":
                return XMLFileType.MAP_GROUP_SETTIING;
        }
        // Any name that does not match exactly, including one that differs only in case, falls
        // back to UNKNOW.
        return XMLFileType.UNKNOW;
    }
}
