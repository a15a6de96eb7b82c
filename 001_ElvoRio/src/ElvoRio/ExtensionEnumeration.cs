/*
 * Wraps a non-generic enumerator as a lazy, typed sequence.
 */
using System.Collections;
using System.Collections.Generic;

namespace ElvoRio
{
    public static class ExtensionEnumeration
    {
        public static IEnumerable<T> ToIEnumerable<T>(this IEnumerator enumerator)
        {
            while (enumerator.MoveNext())
            {
                // A cast failure surfaces only during enumeration. The source enumerator is not
                // reset, so a second pass yields nothing.
                yield return (T)enumerator.Current;
            }
        }
    }
}
