using System;
using System.Collections.Generic;

namespace ElvoRio
{
    /// <summary>
    /// These List extensions are safe.
    /// </summary>
    public static class ExtensionList
    {
        /// <summary>
        /// Adds item and returns the item.
        /// </summary>
        public static T AddAndReturnItem<T>(this List<T> list, T item)
        {
            list.Add(item);
            return item;
        }

        /// <summary>
        /// Sorts the list and ignores any sort errors.
        /// </summary>
        public static bool SortAndIgnoreErrors<T>(this List<T> list)
        {
            try
            {
                //  This sorts ONLY for types that implement IComparable
                list.Sort();

                return true;
            }
            catch (Exception ex)
            {
                BFLog.Write(ex);
                return false;
            }
        }

        public static T RemoveAtAndReturn<T>(this List<T> list, int index)
        {
            // Bounds are checked before the read, so a bad index throws IndexOutOfRangeException
            // rather than the list's own exception.
            if (index < 0 || index > list.Count - 1)
            {
                throw new IndexOutOfRangeException();
            }

            T item = list[index];
            list.RemoveAt(index);

            return item;
        }
    }
}
