using System;
using System.Collections.Generic;

namespace ElvoRio
{
    public static class ExtensionDictionary
    {

        public delegate T GetValueIfKeyMissingDelegate<T>();

        /// <summary>
        /// Covers the case where the key is present but its stored value is null; that null is
        /// returned, not defaultValue.
        /// </summary>
        public static TValue GetOrDefaultNullable<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
            where TValue : class
        {
            TValue value;

            if (dictionary.TryGetValue(key, out value))
            {
                return value;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// An existing key keeps its current value; Add is only reached for a new key.
        /// </summary>
        public static void AddKeyIfNeededSAFE<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key, TValue valueForAdd)
        {
            //  Check if key is already in the dictionary
            if (dict.ContainsKey(key))
            {
                //  Oops, the dictionary already has this key - just skip it and don't add
            }
            else
            {
                //  Dictionary does not have the key, go ahead and add
                dict.Add(key, valueForAdd);
            }
        }

        /// <summary>
        /// A single call can add one value for a new key and set a different one for an existing
        /// key.
        /// </summary>
        public static void AddOrUpdateKeySAFE<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key, TValue valueForAdd, TValue valueForUpdate)
        {
            if (dict.ContainsKey(key))
            {
                dict[key] = valueForUpdate;
            }
            else
            {
                dict.Add(key, valueForAdd);
            }
        }

        public static TValue GetValueForKeySAFE<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key, TValue valueIfKeyMissing = default)
        {
            TValue value;

            if (dict.TryGetValue(key, out value))
            {
                return value;
            }

            return valueIfKeyMissing;
        }

        /// <summary>
        /// The factory runs only on a miss, and its result is stored even when it is null.
        /// </summary>
        public static TValue GetValueForKeyAddIfMissingSAFE<TKey, TValue>(
            this IDictionary<TKey, TValue> dict,
            TKey key,
            GetValueIfKeyMissingDelegate<TValue> methodGetValueIfKeyMissing)
        {
            TValue value;

            if (dict.TryGetValue(key, out value))
            {
                return value;
            }

            value = methodGetValueIfKeyMissing();

            // A factory that adds the same key itself makes this Add throw.
            dict.Add(key, value);

            return value;
        }

        /// <summary>
        /// A missing key starts at 1, so the values count how many times each key was seen.
        /// </summary>
        public static void AddOrUpdateKeyIncrementValueSAFE<TKey>(this IDictionary<TKey, int> dict, TKey key)
        {
            if (dict.ContainsKey(key))
            {
                dict[key] = dict[key] + 1;
            }
            else
            {
                dict.Add(key, 1);
            }
        }

        /// <summary>
        /// Creates a new Dictionary with same number of elements as the original, using the original's keys and comparer, 
        /// but with new, cloned values.  Return value of ICloneable.Clone() must be a TValue, or else case will throw.
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="original"></param>
        /// <returns></returns>
        public static Dictionary<TKey, TValue> CloneDictionaryAndCloneValues<TKey, TValue>(
            this Dictionary<TKey, TValue> original)
                where TKey : class
                where TValue : ICloneable
        {
            // The capacity and comparer are copied so that lookups behave the same as in the
            // original.
            Dictionary<TKey, TValue> ret = new Dictionary<TKey, TValue>(original.Count, original.Comparer);

            foreach (KeyValuePair<TKey, TValue> entry in original)
            {
                // Only the values are cloned; the keys are shared with the original.
                ret.Add(entry.Key, (TValue)entry.Value.Clone());
            }

            return ret;
        }

        /// <summary>
        /// Attempts to add something to the given key in a dictionary whose values are collections.
        /// If the dictionary key is not already present, 
        /// we create a new collection and insert it into the dictionary.
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TCollection"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="dictionary"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="collectionCreator"></param>
        /// <returns></returns>
        public static TCollection AddToNestedCollection<TKey, TCollection, TValue>(
            this IDictionary<TKey, TCollection> dictionary,
            TKey key,
            TValue value,
            Func<TCollection> collectionCreator = null)
                where TCollection : ICollection<TValue>, new()
        {
            // The collection is created and stored first, so the value is always added to the
            // collection held in the dictionary.
            TCollection nestedCollection = dictionary.GetNestedCollection(key, collectionCreator);

            nestedCollection.Add(value);

            return nestedCollection;
        }

        /// <summary>
        /// Attempts to get the collection at the given key in a dictionary whose values are collections.
        /// If the dictionary key is not already present, 
        /// we create a new collection and insert it into the dictionary.
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TCollection"></typeparam>
        /// <param name="dictionary"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static TCollection GetNestedCollection<TKey, TCollection>(this IDictionary<TKey, TCollection> dictionary, TKey key)
            where TCollection : new()
        {
            return dictionary.GetNestedCollection(key, null);
        }

        /// <summary>
        /// As GetNestedCollection, but allows you to specify how to 
        /// create the new collection if the key isn't already present.
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TCollection"></typeparam>
        /// <param name="dictionary"></param>
        /// <param name="key"></param>
        /// <param name="collectionCreator"></param>
        /// <returns></returns>
        public static TCollection GetNestedCollection<TKey, TCollection>(this IDictionary<TKey, TCollection> dictionary, TKey key, Func<TCollection> collectionCreator)
            where TCollection : new()
        {
            TCollection collection;
            // A miss leaves collection at its default, so the null check covers both a missing key
            // and a stored null.
            dictionary.TryGetValue(key, out collection);

            if (collection == null)
            {
                if (collectionCreator == null)
                {
                    collection = new TCollection();
                }
                else
                {
                    collection = collectionCreator();
                }

                // The indexer is used rather than Add, so a key that held null is overwritten
                // without throwing.
                dictionary[key] = collection;
            }

            return collection;
        }

        public static TValue GetOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        {
            TValue result;
            return dictionary.TryGetValue(key, out result) ? result : defaultValue;
        }

    }
}
