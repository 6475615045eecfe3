// Stand-in for the SerializableDictionary asset's generic dictionary (its Storage half is the project's Helpers/SerializableDictionary.cs): a dictionary the inspector could edit.
using System;
using System.Collections.Generic;

namespace Helpers
{
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
