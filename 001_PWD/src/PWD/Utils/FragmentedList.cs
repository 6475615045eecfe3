/*
 * A list whose slots can be emptied without shifting later items, so each item keeps its index.
 * Subclasses decide what counts as empty. SetOnEmpty reuses the first empty slot or appends a new
 * one, ClearAt and Clear(item) empty a slot in place, and Clear() removes all slots.
 * FragmentedList is the form for reference types, where null marks an empty slot.
 */
using System.Collections.Generic;

namespace PWD.Utils
{
    public abstract class BaseFragmentedList<T>
    {
        private readonly List<T> _items = new List<T>();

        /// <summary>
        /// Counts all slots, empty ones included.
        /// </summary>
        public int Count
        {
            get { return _items.Count; }
        }

        public T this[int index]
        {
            get { return _items[index]; }
        }

        /// <summary>
        /// Index of the first empty slot, or -1 when there is none.
        /// </summary>
        public int FirstEmptyIndex
        {
            get
            {
                for (int i = 0; i < _items.Count; i++)
                {
                    if (IsEmpty(_items[i]))
                    {
                        return i;
                    }
                }
                return -1;
            }
        }

        public abstract bool IsEmpty(T item);

        /// <summary>
        /// Receives the slot's current item and returns the value to store there instead.
        /// </summary>
        public abstract T MakeEmpty(T item);

        /// <summary>
        /// Returns the slot used: for slots [x, empty, y] a new item goes to 1; with no empty slot
        /// it is appended at the old Count.
        /// </summary>
        public int SetOnEmpty(T item)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                if (IsEmpty(_items[i]))
                {
                    _items[i] = item;
                    return i;
                }
            }

            _items.Add(item);
            return _items.Count - 1;
        }

        public void ClearAt(int index)
        {
            _items[index] = MakeEmpty(_items[index]);
        }

        /// <summary>
        /// Finds the first equal item with IndexOf, empties only that slot, and returns false when
        /// the item is not present.
        /// </summary>
        public bool Clear(T item)
        {
            int index = _items.IndexOf(item);
            if (index < 0)
            {
                return false;
            }

            ClearAt(index);
            return true;
        }

        /// <summary>
        /// Unlike ClearAt, this removes the slots themselves, so Count becomes 0.
        /// </summary>
        public void Clear()
        {
            _items.Clear();
        }
    }

    public class FragmentedList<T> : BaseFragmentedList<T> where T : class
    {
        public override bool IsEmpty(T item)
        {
            return item == null;
        }

        public override T MakeEmpty(T item)
        {
            return null;
        }
    }
}
