using System.IO;

/// <summary>
/// Reads level-data objects of type T from XML text.
/// </summary>
public static class XmlSerializer<T> where T : class
{
    private static readonly System.Xml.Serialization.XmlSerializer _serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));

    public static T Deserialize(string text)
    {
        using (var reader = new StringReader(text))
        {
            return _serializer.Deserialize(reader) as T;
        }
    }
}
