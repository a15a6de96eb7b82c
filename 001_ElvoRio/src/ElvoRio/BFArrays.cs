/*
 * Builds and parses separator-delimited text and compares string arrays. The List overloads of
 * Join copy to an array and reuse the array forms. GetIntArray splits on one char, converts each
 * trimmed piece through BFConvert.ToInt and keeps values inside an inclusive range, optionally
 * without repeats. AreArraysEqual turns any exception into a logged false.
 */
using System;
using System.Collections.Generic;

namespace ElvoRio
{
    /// <summary>Provides a array of useful functions to join, split, compare, and manage strings. Most of the classes are implemented to reproduce functions like PHP implode / explode, as can be found in the online Microsoft C# manual.</summary>
    public static class BFArrays
    {
        // --------------------------------------------------------------------------------
        // JOIN
        // --------------------------------------------------------------------------------

        public static string Join(List<int> values, string separator)
        {
            return Join(values.ToArray(), separator);
        }

        public static string Join(int[] values, string separator)
        {
            string s = "";
            foreach (int i in values)
            {
                // The separator is added only once the result is non-empty, and an int's text is
                // never empty, so {1, 2, 3} with ", " gives "1, 2, 3" and an empty array gives "".
                if (s.Length > 0)
                {
                    s += separator;
                }
                s += i.ToString();
            }
            return s;
        }


        public static string Join(List<string> values, string separator)
        {
            return Join(values.ToArray(), separator);
        }
        public static string Join(string[] values, string separator)
        {
            string s = "";
            foreach (string i in values)
            {
                // The check is on the built length, not the index, so leading empty strings add no
                // separator: {"", "a", "b"} with "," gives "a,b", while {"a", "", "b"} gives
                // "a,,b".
                if (s.Length > 0)
                {
                    s += separator;
                }
                s += i;
            }
            return s;
        }





        // --------------------------------------------------------------------------------
        // GET INT ARRAY
        // --------------------------------------------------------------------------------

        public static List<int> GetIntArray(string value, char separator, bool allowDuplicates)
        {
            return GetIntArray(value, separator, int.MinValue, int.MaxValue, allowDuplicates);
        }
        public static List<int> GetIntArray(string value, char separator, int min, int max, bool allowDuplicates)
        {
            List<int> list = new List<int>();
            // RemoveEmptyEntries drops the piece between adjacent separators, so "3,,5" yields two
            // pieces; whitespace-only pieces still pass through and are trimmed below.
            string[] numbers = value.Split(new char[] { separator }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in numbers)
            {
                int i = BFConvert.ToInt(s.Trim());
                // Bounds are inclusive. Example: "3, 5,5,9" with min 0 and max 6, if ToInt reads
                // 3, 5, 5, 9, gives [3, 5, 5] with duplicates allowed and [3, 5] without; 9 is out
                // of range.
                if (i >= min && i <= max)
                {
                    // Duplicates are found by a linear List.Contains scan, and the first
                    // occurrence keeps its position.
                    if (allowDuplicates || (!allowDuplicates && !list.Contains(i)))
                    {
                        list.Add(i);
                    }
                }
            }
            return list;
        }




        // --------------------------------------------------------------------------------
        // ARRAY EQUAL
        // --------------------------------------------------------------------------------

        ///<summary>Returns true if a1 and a2 contain the same elements in the same order</summary>
        public static bool AreArraysEqual(string[] a1, string[] a2)
        {
            try
            {
                // Handle nulls
                if (a1 == null && a2 == null)
                {
                    return true;
                }
                else if ((a1 == null && a2 != null) || (a1 != null && a2 == null))
                {
                    return false;
                }

                // Handle different sizes
                if (a1.Length != a2.Length)
                {
                    return false;
                }

                for (int i = 0; i < a1.Length; i++)
                {
                    // Elements are compared with EqualsOrdinal in index order, and the first
                    // mismatch returns false.
                    if (!a1[i].EqualsOrdinal(a2[i]))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any exception raised during the comparison is logged and reported as not equal
                // rather than rethrown.
                BFLog.Write(nameof(BFArrays), nameof(AreArraysEqual), ex);
                return false;
            }
        }

    }
}
