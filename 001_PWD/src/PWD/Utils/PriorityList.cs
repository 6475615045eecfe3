/*
 * Keeps items sorted ascending by the default comparer, so the highest item is last. Add inserts
 * at the binary-search position, Remove deletes one equal item, and OnChange fires for each change
 * made. GetMostPriority reads the last item, and GetPrevByPriority walks down from the top to the
 * largest item strictly below a given one.
 */
using System;
using System.Collections.Generic;

namespace PWD.Utils
{
    public class PriorityList<T>
    {
        private readonly List<T> _items = new List<T>();

        public event Action OnChange;

        public void Add(T item)
        {
            int index = _items.BinarySearch(item);
            // BinarySearch returns a match's index or the complement of the insert point: adding 4
            // to [1,3,5] gives ~2, so 4 goes in at 2. An equal item is placed at the index of an
            // existing equal one.
            _items.Insert(index < 0 ? ~index : index, item);
            if (OnChange != null)
            {
                OnChange();
            }
        }

        public void Remove(T item)
        {
            // OnChange fires only when an item was actually removed.
            if (_items.Remove(item) && OnChange != null)
            {
                OnChange();
            }
        }

        public T GetMostPriority()
        {
            // An empty list returns default(T), which looks the same as a stored default value.
            return _items.Count > 0 ? _items[_items.Count - 1] : default(T);
        }

        public T GetPrevByPriority(T item)
        {
            Comparer<T> comparer = Comparer<T>.Default;
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                // For [1,3,5], item 5 gives 3, and item 1 gives default(T).
                if (comparer.Compare(_items[i], item) < 0)
                {
                    return _items[i];
                }
            }

            return default(T);
        }
    }
}
