using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A Vector3 as written in level XML files.
/// </summary>
[Serializable]
public class Vector3SL
{
    [XmlAttribute("x")]
    public float x;
    [XmlAttribute("y")]
    public float y;
    [XmlAttribute("z")]
    public float z;

    public Vector3SL()
    {
    }

    public Vector3SL(Vector3 vector)
    {
        x = vector.x;
        y = vector.y;
        z = vector.z;
    }

    public Vector3 GetPosition()
    {
        return new Vector3(x, y, z);
    }
}
