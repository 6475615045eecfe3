/*
 * Non-generic dictionary types marked Serializable, keyed by string, holding Unity objects or
 * sprites on top of SerializableDictionary.
 */
using Helpers;

namespace ThirdParty.SerializableDictionary
{
    [System.Serializable]
    public class StringObjectDictionary : SerializableDictionary<string, UnityEngine.Object> { }
    [System.Serializable]
    public class StringSpriteDictionary : SerializableDictionary<string, UnityEngine.Sprite> { }
}
