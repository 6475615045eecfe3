/*
 * Wraps one value of any type in a public field, inside a static holder class.
 */
using UnityEngine;

namespace Helpers
{
    public static class SerializableDictionary
    {
        public class Storage<T>
        {
            public T data;
        }
    }
}
