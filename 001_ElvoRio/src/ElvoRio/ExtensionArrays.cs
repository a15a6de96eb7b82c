/*
 * Extension helpers for arrays and lists: joining strings and GUIDs with a separator, comparing
 * and trimming byte arrays, and building new arrays by appending, inserting, removing or slicing.
 * Array-building methods return a new array except in no-op cases, where the caller's own instance
 * comes back, so results must be assigned back. The byte-array comparison and trimming methods
 * catch any exception, log it through BFLog.Write and return false or null. The generic helpers
 * let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ElvoRio
{

    ////////////////////////////////////////////////////
    //
    //  These string-array extensions are safe
    //

    /// <summary>
    /// These string-array extensions are safe.
    /// </summary>
    public static class ExtensionArrays
    {

        public static string Join(this string[] values, string separator)
        {
            // string.Join writes null elements as empty text, so {"a", null, "b"} with "," gives
            // "a,,b".
            return string.Join(separator, values);
        }

        public static string Join(this List<string> values, string separator)
        {
            return string.Join(separator, values);
        }

        public static string Join(this List<Guid> values, string separator)
        {
            // Copies the list into an array so the Guid[] overload does the formatting.
            return values.ToArray().Join(separator);
        }

        public static string Join(this Guid[] values, string separator)
        {
            StringBuilder sb = new StringBuilder();
            // Each GUID becomes 36 lowercase characters with hyphens. An empty array leaves the
            // builder empty.
            foreach (Guid v in values)
            {
                // The builder is empty only before the first GUID, since every GUID adds text.
                // This puts the separator between items and never before the first.
                if (sb.Length > 0)
                {
                    sb.Append(separator);
                }
                sb.Append(v.ToStringLowerInvariant());
            }

            return sb.ToStringTrimmed();
        }

        /// <summary>
        /// A null/null pair counts as a match, but an empty start never does. So {1,2,3} with {1,2}
        /// is true, and {1,2,3} with {} is false.
        /// </summary>
        public static bool StartsWith(this byte[] array, byte[] start)
        {
            try
            {
                //  Check special cases
                if (array == null && start == null)
                {
                    //  Both arrays are null - return true
                    return true;
                }
                else if (array == null || start == null)
                {
                    //  An array is null and the other isn't - return false
                    return false;
                }
                else if (start.Length > array.Length)
                {
                    //  start is longer than array - return false
                    return false;
                }
                else if (start.Length == 0)
                {
                    //  Empty start - return false
                    return false;
                }

                // The length checks above guarantee that every index here is inside both arrays.
                for (int index = 0; index < start.Length; index++)
                {
                    if (array[index] != start[index])
                    {
                        //  Not a match
                        return false;
                    }
                }

                //  Match
                return true;
            }
            catch (Exception ex)
            {
                BFLog.Write("ExtensionArrays", "StartsWith", ex);
                return false;
            }
        }

        /// <summary>
        /// The second parameter is the suffix to test, despite its name. The null and empty rules
        /// match StartsWith.
        /// </summary>
        public static bool EndsWith(this byte[] array, byte[] start)
        {
            try
            {
                //  Check special cases
                if (array == null && start == null)
                {
                    //  Both arrays are null - return true
                    return true;
                }
                else if (array == null || start == null)
                {
                    //  An array is null and the other isn't - return false
                    return false;
                }
                else if (start.Length > array.Length)
                {
                    //  start is longer than array - return false
                    return false;
                }
                else if (start.Length == 0)
                {
                    //  Empty start - return false
                    return false;
                }

                for (int index = 0; index < start.Length; index++)
                {
                    // The offset aligns the suffix with the tail. For {1,2,3,4} and {3,4} the
                    // offset is 2, so array[2]=3 and array[3]=4 are compared.
                    if (array[index + (array.Length - start.Length)] != start[index])
                    {
                        //  Not a match
                        return false;
                    }
                }

                //  Match
                return true;
            }
            catch (Exception ex)
            {
                BFLog.Write("ExtensionArrays", "EndsWith", ex);
                return false;
            }
        }

        /// <summary>
        /// A count larger than the array is clamped, which yields an empty array. A negative count
        /// makes Array.Copy throw, so the catch logs it and returns null.
        /// </summary>
        public static byte[] RemoveFromStart(this byte[] array, int count)
        {
            try
            {
                if (array == null)
                {
                    //  No array
                    return null;
                }
                else if (count > array.Length)
                {
                    count = array.Length;
                }

                // A zero count hands back the caller's own instance, not a copy, so changes to the
                // result also change the input.
                if (count == 0)
                {
                    //  Return the same array
                    return array;
                }

                byte[] removed = new byte[array.Length - count];

                // For {1,2,3,4,5} with count 2, removed has length 3 and copying from index 2
                // gives {3,4,5}.
                Array.Copy(array, count, removed, 0, removed.Length);

                return removed;
            }
            catch (Exception ex)
            {
                BFLog.Write("ExtensionArrays", "RemoveFromStart", ex);
                return null;
            }
        }

        /// <summary>
        /// Follows the RemoveFromStart rules for null, clamping and zero, but it keeps the leading
        /// bytes.
        /// </summary>
        public static byte[] RemoveFromEnd(this byte[] array, int count)
        {
            try
            {
                if (array == null)
                {
                    //  No array
                    return null;
                }
                else if (count > array.Length)
                {
                    count = array.Length;
                }

                if (count == 0)
                {
                    //  Return the same array
                    return array;
                }

                byte[] removed = new byte[array.Length - count];

                // For {1,2,3,4,5} with count 2, the first 3 bytes are kept, giving {1,2,3}.
                Array.Copy(array, 0, removed, 0, removed.Length);

                return removed;
            }
            catch (Exception ex)
            {
                BFLog.Write("ExtensionArrays", "RemoveFromEnd", ex);
                return null;
            }
        }

        /// <summary>
        /// Compares contents, not references. Two null arrays are equal, and arrays of different
        /// lengths are never equal.
        /// </summary>
        public static bool AreArraysEqual(this byte[] array, byte[] a2)
        {
            try
            {
                //  Check special cases
                if (array == null && a2 == null)
                {
                    //  Both arrays are null - return true
                    return true;
                }
                else if (array == null || a2 == null)
                {
                    //  An array is null and the other isn't - return false
                    return false;
                }
                else if (array.Length != a2.Length)
                {
                    //  Size mismatch
                    return false;
                }

                for (int index = 0; index < array.Length; index++)
                {
                    if (array[index] != a2[index])
                    {
                        //  Mismatch values
                        return false;
                    }
                }

                //  All matched
                return true;
            }
            catch (Exception ex)
            {
                BFLog.Write("ExtensionArrays", "AreArraysEqual", ex);
                return false;
            }
        }

        /// <summary>
        /// The value must be non-null because its Length is read first. Empty strings are skipped
        /// unless allowEmptyString is true, and duplicates are found by ordinal, case-sensitive
        /// List.Contains.
        /// </summary>
        public static void AddIfNotAlreadyInList(this List<string> list, string value, bool allowEmptyString = false)
        {
            if (allowEmptyString == false && value.Length == 0)
            {
                return;
            }

            if (list.Contains(value) == false)
            {
                list.Add(value);
            }
        }

        public static string ToStringBF(this byte[] array)
        {
            return BFFormat.Format(array);
        }

        /// <summary>
        /// Returns a new array with the item appended - the result must be assigned back.
        /// </summary>
        public static T[] AddItemToArrayNeedsSet<T>(this T[] target, T item)
        {
            // A null target is treated as empty, so appending to null gives a one-element array.
            if (target == null)
            {
                target = new T[0];
            }

            // When T is a value type, item is never null, so this early return applies only to
            // reference and nullable types.
            if (item == null)
            {
                //  Nothing to add
                return target;
            }

            // For a two-element target, result has length 3 and the item goes into index 2.
            T[] result = new T[target.Length + 1];

            target.CopyTo(result, 0);

            result[result.Length - 1] = item;

            return result;
        }

        /// <summary>
        /// Returns a new array with the items appended - the result must be assigned back.
        /// </summary>
        public static T[] AddItemsToArrayNeedsSet<T>(this T[] target, T[] items)
        {
            // Null inputs on either side become empty arrays. The result is therefore always a new
            // array, even when there is nothing to append.
            if (target == null)
            {
                target = new T[0];
            }

            if (items == null)
            {
                items = new T[0];
            }

            T[] result = new T[target.Length + items.Length];

            target.CopyTo(result, 0);
            // Items follow the target. Lengths 2 and 3 give 5, with the items starting at index 2.
            items.CopyTo(result, target.Length);

            return result;
        }

        /// <summary>
        /// target must be non-empty and removeAtIndex must be in range. Otherwise every element is
        /// copied into the shorter array and the last write throws. For {a,b,c} with index 1 the
        /// result is {a,c}.
        /// </summary>
        public static T[] RemoveAt<T>(this T[] target, int removeAtIndex)
        {
            T[] result = new T[target.Length - 1];

            int resultIndex = 0;

            for (int index = 0; index < target.Length; index++)
            {
                if (index != removeAtIndex)
                {
                    result[resultIndex] = target[index];
                    resultIndex++;
                }
            }

            return result;
        }

        public static T[] InsertAtBeginning<T>(this T[] array, T[] values)
        {
            // When there is nothing to insert, the same array instance is returned, not a copy.
            if (values == null || values.Length == 0)
            {
                //  Nothing to insert
                return array;
            }

            T[] result = new T[array.Length + values.Length];

            Array.Copy(values, 0, result, 0, values.Length);
            // For array {3,4} and values {1,2}, values fill indices 0 to 1 and array fills 2 to 3,
            // giving {1,2,3,4}.
            Array.Copy(array, 0, result, values.Length, array.Length);

            return result;
        }

        public static bool Contains<T>(this T[] array, T value)
        {
            foreach (T item in array)
            {
                if (item == null && value == null)
                {
                    //  Both null - match
                    return true;
                }

                // Uses the element's own Equals, so overridden equality is respected. The null
                // test comes first so that Equals is never called on a null element.
                if (item != null && item.Equals(value))
                {
                    //  Match
                    return true;
                }
            }

            //  No match
            return false;
        }

        public static T[] GetRange<T>(this T[] array, int index, int length)
        {
            // Array.Copy throws if index + length runs past the end of the source array. {a,b,c,d}
            // with index 1 and length 2 gives {b,c}.
            T[] result = new T[length];

            Array.Copy(array, index, result, 0, length);

            return result;
        }

    }
}
