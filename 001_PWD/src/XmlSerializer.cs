/*
 * Builds a System.Xml.Serialization.XmlSerializer for T and reads the given XML text into a T;
 * malformed XML throws InvalidOperationException.
 */
using System.IO;

public static class XmlSerializer<T>
{
    public static T Deserialize(string text)
    {
        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
        using (StringReader reader = new StringReader(text))
        {
            return (T)serializer.Deserialize(reader);
        }
    }
}
