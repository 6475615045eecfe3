/*
 * Small array helpers: Swap exchanges two elements in place, and RemoveAt returns a new array one
 * element shorter, without the element at index, and leaves the input unchanged.
 */
using System;

namespace PWD.Utils
{
    public static class ArrayUtils
    {
        public static void Swap<T>(T[] array, int first, int second)
        {
            T item = array[first];
            array[first] = array[second];
            array[second] = item;
        }

        public static T[] RemoveAt<T>(this T[] array, int index)
        {
            T[] result = new T[array.Length - 1];
            // Example: [a,b,c,d] with index 1 copies a, then the 4-1-1 = 2 items c and d, giving
            // [a,c,d].
            Array.Copy(array, 0, result, 0, index);
            Array.Copy(array, index + 1, result, index, array.Length - index - 1);
            return result;
        }
    }
}
