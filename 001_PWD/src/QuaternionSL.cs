/*
 * Copies a rotation's four components into public fields that XmlSerializer writes as attributes,
 * and rebuilds the Quaternion from them. Because w defaults to 1, a new instance, or one read from
 * an element with no attributes, is the identity rotation.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A Quaternion as written in level XML files.
/// </summary>
[Serializable]
public class QuaternionSL
{
    [XmlAttribute("x")]
    public float x;
    [XmlAttribute("y")]
    public float y;
    [XmlAttribute("z")]
    public float z;
    [XmlAttribute("w")]
    public float w = 1f;

    public QuaternionSL()
    {
    }

    public QuaternionSL(Quaternion rotation)
    {
        x = rotation.x;
        y = rotation.y;
        z = rotation.z;
        w = rotation.w;
    }

    public Quaternion GetRotation()
    {
        return new Quaternion(x, y, z, w);
    }
}
