/*
 * Pairs a Unity component that holds a default visual and a list of custom visuals with Decorate,
 * an XML-serializable record of an asset path plus a position and rotation wrapped in Vector3SL
 * and QuaternionSL.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using PWD;
using UnityEngine;

public class DecorateEditorView : MonoBehaviour
{
    public GameObject defaultVisual;
    public List<GameObject> customVisual;
}

[XmlRoot("Decorate")]
public class Decorate
{
    public Decorate() {}

    public Decorate(string path, Vector3 pos, Quaternion rotation)
    {
        Path = path;
        Position = new Vector3SL(pos);
        Rotation = new QuaternionSL(rotation);
    }

    /// <summary>
    /// Stores local position and rotation, so the saved values are relative to the transform's
    /// parent.
    /// </summary>
    public Decorate(string path, Transform o)
    {
        Path = path;
        Position = new Vector3SL(o.transform.localPosition);
        Rotation = new QuaternionSL(o.transform.localRotation);
    }

    [XmlElement("Path")]
    public string Path;

    [XmlElement("Position")]
    public Vector3SL Position;

    [XmlElement("Rotation")]
    public QuaternionSL Rotation;
}
