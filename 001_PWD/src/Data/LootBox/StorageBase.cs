/*
 * Stores items by string id in one shared instance per item type, so every user of the same T sees
 * the same data.
 */
using System.Collections.Generic;

namespace Data.LootBox
{
    public class StorageBase<T> where T : class
    {
        public static readonly StorageBase<T> Instance = new StorageBase<T>();

        private readonly Dictionary<string, T> _items = new Dictionary<string, T>();

        public void Clear()
        {
            _items.Clear();
        }

        public void Add(string id, T item)
        {
            // Adding an existing id replaces its item.
            _items[id] = item;
        }

        public T Get(string id)
        {
            T item;
            // A null or unknown id gives null rather than an exception.
            if (id == null || !_items.TryGetValue(id, out item))
                return null;
            return item;
        }
    }
}
