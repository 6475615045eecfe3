/*
 * Serializable XML record pairing a name attribute with repeated setting-name elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
public class GroupConfigSetting
{
    [XmlAttribute("Name")]
    public string Name;

    [XmlElement("SettingName")]
    public List<string> SettingName = new List<string>();
}
