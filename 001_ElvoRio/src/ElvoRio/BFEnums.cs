/*
 * Lists the members of an enum type T and turns names or numeric values back into members, falling
 * back to a caller-supplied default instead of throwing. Listing reads Enum.GetValues and sorts
 * either by underlying value or by member name ignoring case. Name lookup scans Enum.GetNames. The
 * numeric overloads all go through one worker that checks Enum.IsDefined before parsing, and
 * failures are logged via BFLog.
 */
using System;
using System.Collections.Generic;

namespace ElvoRio
{
	public static class BFEnums<T>
	{
		public static List<T> GetNamesSortedByValue()
		{
			List<T> values = new List<T>((T[])Enum.GetValues(typeof(T)));

			// The default comparison of enum values orders them by their underlying numeric value.
			values.Sort();

			return values;
		}

		public static List<T> GetNamesSortedByName()
		{
			List<T> values = new List<T>((T[])Enum.GetValues(typeof(T)));

			values.Sort(GetNamesSortedByNameSorter);

			return values;
		}

		private static int GetNamesSortedByNameSorter(T o1, T o2)
		{
			if (o1 == null && o2 == null)
			{
				return 0;
			}

			if (o1 == null)
			{
				return -1;
			}

			if (o2 == null)
			{
				return 1;
			}

			// Member names from ToString are compared ordinally, ignoring case; e.g. Beta = 1 and
			// alpha = 2 sort as alpha, Beta.
			return string.Compare(o1.ToString(), o2.ToString(), StringComparison.OrdinalIgnoreCase);
		}

		public static T GetValueByName(string name, T defaultValue)
		{
			try
			{
				string[] names = Enum.GetNames(typeof(T));
				if (names == null || names.Length == 0)
				{
					throw new Exception("Names is NULL.");
				}

				name = BFConvert.ToString(name).Trim();

				// Because only exact declared names match, numeric text such as '2' returns the
				// default, unlike a bare Enum.Parse call.
				foreach (string aEnumName in names)
				{
					if (aEnumName.Equals(name, StringComparison.OrdinalIgnoreCase))
					{
						return (T)Enum.Parse(typeof(T), aEnumName, true);
					}
				}

				return defaultValue;
			}
			catch (Exception ex)
			{
				BFLog.Write("BFEnums", "GetValueByName", ex);
				return defaultValue;
			}
		}

		public static T GetValueByValueINT(int value, T defaultValue)
		{
			return GetValueByValueWorker(value, defaultValue);
		}

		public static T GetValueByValueUINT(uint value, T defaultValue)
		{
			return GetValueByValueWorker(value, defaultValue);
		}

		public static T GetValueByValueLONG(long value, T defaultValue)
		{
			return GetValueByValueWorker(value, defaultValue);
		}

		public static T GetValueByValueULONG(ulong value, T defaultValue)
		{
			return GetValueByValueWorker(value, defaultValue);
		}

		public static T GetValueByValueBYTE(byte value, T defaultValue)
		{
			return GetValueByValueWorker(value, defaultValue);
		}

		private static T GetValueByValueWorker(object value, T defaultValue)
		{
			try
			{
				if (value == null)
				{
					return defaultValue;
				}

				// Enum.IsDefined throws when the boxed value's type differs from the enum's
				// underlying type, and the catch then returns the default. For example,
				// GetValueByValueLONG on an int-based enum ends in the default, and so does any
				// value that no member declares.
				if (Enum.IsDefined(typeof(T), value) == false)
				{
					return defaultValue;
				}

				// Parsing the decimal text of the value yields the member that has that number.
				return (T)Enum.Parse(typeof(T), value.ToString() ?? "", true);
			}
			catch (Exception ex)
			{
				BFLog.Write("BFEnums", "GetValueByValue", ex);
				return defaultValue;
			}
		}
	}
}
