/*
 * Wraps an IList<T> for read-only access: count, enumeration and a bounds-checked read by
 * position. The wrapper keeps the reference it is given, so changes made through the original list
 * show through. The wrapped list may be null, either after the parameterless constructor or when
 * throwOnNull is false. In that case Count and both enumerators throw.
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
	public class BFListReadOnly<T> : IEnumerable<T>
	{
		// Values
		[Key(0)]
		readonly IList<T> WrappedList;

		//
		[SerializationConstructor]
		public BFListReadOnly()
		{

		}
		public BFListReadOnly(IList<T> list, bool throwOnNull)
		{
			WrappedList = list;

			if (throwOnNull == true && IsNull == true)
			{
				throw new Exception("List is NULL.");
			}
		}

		[IgnoreMember]
		public bool IsNull
		{
			get
			{
				return WrappedList == null;
			}
		}
		[IgnoreMember]
		public int Count
		{
			get
			{
				// Persistent Checks
				if (IsNull == true)
				{
					throw new Exception("List is NULL.");
				}

				//
				return WrappedList.Count;
			}
		}

		//
		public IEnumerator<T> GetEnumerator()
		{
			// Persistent Checks
			if (IsNull == true)
			{
				throw new Exception("List is NULL.");
			}

			//
			return WrappedList.GetEnumerator();
		}
		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			// Persistent Checks
			if (IsNull == true)
			{
				throw new Exception("List is NULL.");
			}

			//
			return WrappedList.GetEnumerator();
		}

		//
		public T GetItemAt(int index, T valueIfInvalidIndex)
		{
			// Check Index Valid
			if (index < 0 || index >= WrappedList.Count)
			{
				return valueIfInvalidIndex;
			}

			//
			return WrappedList[index];
		}
	}
}
