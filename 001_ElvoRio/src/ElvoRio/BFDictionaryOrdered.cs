/*
 * Keeps a dictionary together with a list of its keys in insertion order. Lookups go by key, while
 * enumeration, GetKeyAtIndex and the int indexer follow the order of first insertion. Every change
 * has to touch both collections to keep them matching. MessagePack stores the key list under key 0
 * and the dictionary under key 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MessagePack;

namespace ElvoRio
{
	//
	[Serializable]
	[MessagePackObject(keyAsPropertyName: false)]
	public class BFDictionaryOrdered<K, V> : IEnumerable<K>
	{
		// Indexed By Keys
		[IgnoreMember]
		public V this[K key]
		{
			get
			{
				return DictionaryPRIVATE[key];
			}
			// Setting a missing key adds it at the end of the order; an existing key keeps its
			// place.
			set
			{
				if (!DictionaryPRIVATE.ContainsKey(key)) KeysPRIVATE.Add(key);
				DictionaryPRIVATE[key] = value;
			}
		}

		// Indexed By Int
		[IgnoreMember]
		public V this[int index]
		{
			get
			{
				// Positions come from the key list, so an out-of-range index throws from the list.
				return DictionaryPRIVATE[KeysPRIVATE[index]];
			}
			set
			{
				// The int setter can only replace the value at an existing position; it never adds
				// a key.
				DictionaryPRIVATE[KeysPRIVATE[index]] = value;
			}
		}

		[IgnoreMember]
		public IEnumerable<K> Keys
		{
			get
			{
				return KeysPRIVATE;
			}
		}
		[IgnoreMember]
		public int Count
		{
			get
			{
				return KeysPRIVATE.Count;
			}
		}
		/// <summary>
		/// Values come straight from the dictionary, so their order is not tied to the key list.
		/// </summary>
		[IgnoreMember]
		public Dictionary<K, V>.ValueCollection Values
		{
			get
			{
				return DictionaryPRIVATE.Values;
			}
		}

		// Keys
		[Key(0)]
		readonly List<K> KeysPRIVATE = new List<K>();

		// Items
		[Key(1)]
		readonly Dictionary<K, V> DictionaryPRIVATE = new Dictionary<K, V>();

		//
		[SerializationConstructor]
		public BFDictionaryOrdered()
		{

		}

		//
		public bool ContainsKey(K key)
		{
			return DictionaryPRIVATE.ContainsKey(key);
		}
		public bool TryGetValue(K key, out V value)
		{
			return DictionaryPRIVATE.TryGetValue(key, out value);
		}
		/// <summary>
		/// A duplicate key throws from the dictionary before the list changes, which keeps the two
		/// collections in step.
		/// </summary>
		public void Add(K key, V value)
		{
			DictionaryPRIVATE.Add(key, value);
			KeysPRIVATE.Add(key);
		}
		public void AddOrUpdate(K key, V value)
		{
			if (ContainsKey(key))
			{
				// Updating goes through the key indexer, so an existing key keeps its position.
				this[key] = value;
			}
			else
			{
				KeysPRIVATE.Add(key);
				DictionaryPRIVATE.Add(key, value);
			}
		}
		public void Remove(K key)
		{
			// The list removal scans linearly, and a missing key leaves both collections
			// unchanged.
			KeysPRIVATE.Remove(key);
			DictionaryPRIVATE.Remove(key);
		}
		public void Remove(int index)
		{
			// An out-of-range index is ignored instead of throwing.
			if (index < 0 || index >= KeysPRIVATE.Count)
			{
				return;
			}

			var key = KeysPRIVATE[index];

			KeysPRIVATE.Remove(key);
			DictionaryPRIVATE.Remove(key);
		}
		public void Clear()
		{
			KeysPRIVATE.Clear();
			DictionaryPRIVATE.Clear();
		}

		//
		IEnumerator<K> IEnumerable<K>.GetEnumerator()
		{
			return Keys.GetEnumerator();
		}
		public IEnumerator GetEnumerator()
		{
			return Keys.GetEnumerator();
		}

		//
		public K GetKeyAtIndex(int index)
		{
			return KeysPRIVATE[index];
		}
	}
}
