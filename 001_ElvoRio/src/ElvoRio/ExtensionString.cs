using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ElvoRio
{
	/// <summary>
	/// Case-insensitive helpers here use ordinal comparison, and most trap exceptions, log them and
	/// return a neutral value (-1, false, 0, "" or the input) rather than throw.
	/// </summary>
	public static class ExtensionString
	{
		#region HTML Encode / HTML Decode / URL Encode / URL Decode

		public static string HtmlEncode(this string s)
		{
			return HttpUtility.HtmlEncode(s);
		}

		public static string HtmlDecode(this string s)
		{
			return HttpUtility.HtmlDecode(s);
		}

		public static string UrlEncode(this string s)
		{
			return HttpUtility.UrlEncode(s);
		}

		public static string UrlDecode(this string s)
		{
			return HttpUtility.UrlDecode(s);
		}

		#endregion

		#region EnsureStartsWith / EnsureEndsWith / ReplaceChar / HasReplacementUnicodeChar

		public static string EnsureStartsWith(this string s, string prefix)
		{
			if (s.StartsWithOrdinalIgnoreCase(prefix))
				return s;
			return prefix + s;
		}

		public static string EnsureEndsWith(this string s, string suffix)
		{
			if (s.EndsWithOrdinalIgnoreCase(suffix))
				return s;
			return s + suffix;
		}

		public static string ReplaceChar(this string s, int index, string replacement)
		{
			if (index >= 0 && index < s.Length)
			{
				s = s.Remove(index, 1);
				s = s.Insert(index, replacement);
			}

			return s;
		}

		public static bool HasReplacementUnicodeChar(this string s)
		{
			foreach (char c in s)
			{
				if (c == 65533)
					return true;
			}
			return false;
		}

		#endregion

		#region RemoveFromStart

		public static string RemoveFromStart(this string s, string text)
		{
			if (s.StartsWithOrdinalIgnoreCase(text))
				return s.RemoveFromStart(text.Length);
			return s;
		}

		public static string RemoveFromStart(this string s, int count)
		{
			if (count > s.Length)
				count = s.Length;
			return s.Remove(0, count);
		}

		#endregion

		#region RemoveFromEnd

		public static string RemoveFromEnd(this string s, string text)
		{
			if (s.EndsWithOrdinalIgnoreCase(text))
				return s.RemoveFromEnd(text.Length);
			return s;
		}

		public static string RemoveFromEnd(this string s, int count)
		{
			if (count > s.Length)
				count = s.Length;
			return s.Remove(s.Length - count, count);
		}

		#endregion
		public static int IndexOfOrdinalIgnoreCase(this string s, string value, int startIndex = 0)
		{
			try
			{
				if (s == null || value == null)
					return -1;
				return s.IndexOf(value, startIndex, StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "IndexOfOrdinalIgnoreCase", e);
				return -1;
			}
		}

		/// <summary>
		/// Scans from startIndex down to 0 and returns the first position where value matches
		/// ignoring case, so the result is the last match starting at or before startIndex.
		/// Example: "abcabc" for "abc" from 5 returns 3.
		/// </summary>
		public static int IndexOfBackwardsOrdinalIgnoreCase(this string s, string value, int startIndex)
		{
			try
			{
				if (s == null || value == null)
					return -1;

				// Clamping to Length lets callers pass int.MaxValue to search from the end;
				// SubstringSafe returns "" past the end, so that position never matches a
				// non-empty value.
				if (startIndex >= s.Length)
					startIndex = s.Length;

				for (int i = startIndex; i >= 0; i--)
				{
					if (s.SubstringSafe(i, value.Length).EqualsOrdinalIgnoreCase(value))
						return i;
				}

				return -1;
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "IndexOfBackwardsOrdinalIgnoreCase", e);
				return -1;
			}
		}

		public static bool StartsWithOrdinalIgnoreCase(this string s, string search)
		{
			try
			{
				if (s == null || search == null)
					return false;
				return s.StartsWith(search, StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "StartsWith", e);
				return false;
			}
		}

		public static bool EndsWithOrdinalIgnoreCase(this string s, string search)
		{
			try
			{
				if (s == null || search == null)
					return false;
				return s.EndsWith(search, StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "EndsWith", e);
				return false;
			}
		}

		public static bool EqualsOrdinalIgnoreCase(this string s, string other)
		{
			try
			{
				if (s == null || other == null)
					return false;
				return s.Equals(other, StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "EqualsOrdinalIgnoreCase", e);
				return false;
			}
		}

		public static bool EqualsOrdinal(this string s, string other)
		{
			try
			{
				if (s == null || other == null)
					return false;
				return s.Equals(other, StringComparison.Ordinal);
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "EqualsOrdinal", e);
				return false;
			}
		}

		public static bool ContainsOrdinalIgnoreCase(this string s, string search)
		{
			return s.Contains(search, StringComparison.OrdinalIgnoreCase);
		}

		public static bool Contains(this string s, string search, StringComparison comparison)
		{
			try
			{
				if (s == null || search == null)
					return false;
				return s.IndexOf(search, comparison) >= 0;
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "Contains", e);
				return false;
			}
		}

		public static bool ContainsOrdinalIgnoreCase(this string s, char[] search)
		{
			return s.Contains(search, StringComparison.OrdinalIgnoreCase);
		}

		public static bool Contains(this string s, char[] search, StringComparison comparison)
		{
			try
			{
				if (s == null)
					return false;
				if (search == null)
					return false;
				foreach (char c in search)
				{
					if (s.IndexOf(c.ToStringInvariant(), comparison) >= 0)
						return true;
				}
				return false;
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "Contains", e);
				return false;
			}
		}

		/// <summary>Compares based on the actual sort order returned by the current system's culture setting.</summary>
		public static int CompareToStringSort(this string s, string other)
		{
			// StringSort orders hyphens and apostrophes like other symbols instead of the word
			// sort that ignores them.
			return CompareTo(s, other, CompareOptions.StringSort);
		}

		public static int CompareToOrdinalIgnoreCase(this string s, string other)
		{
			return CompareTo(s, other, CompareOptions.OrdinalIgnoreCase);
		}

		public static int CompareTo(this string s, string other, CompareOptions comparison)
		{
			try
			{
				// A null on either side compares as greater, so two nulls also give 1 and the
				// comparison is not symmetric.
				if (s == null || other == null)
					return 1;
				return CultureInfo.CurrentCulture.CompareInfo.Compare(s, other, comparison);
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "CompareTo", e);
				return 0;
			}
		}

		public static string ReplaceOrdinal(this string s, string search, string replace)
		{
			return s.Replace(search, replace, StringComparison.Ordinal);
		}

		public static string ReplaceOrdinalIgnoreCase(this string s, string search, string replace)
		{
			return s.Replace(search, replace, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Unlike string.Replace, this accepts a StringComparison, returns "" for a null source and
		/// leaves the source unchanged for an empty or null search or a null replace.
		/// </summary>
		public static string Replace(this string s, string search, string replace, StringComparison comparison)
		{
			try
			{
				if (s == null)
					return "";
				if (search == null || search.Length == 0 || replace == null)
					return s;
				int index = s.IndexOf(search, comparison);
				if (index < 0)
					return s;
				int previous = 0;
				StringBuilder sb = new StringBuilder();
				while (index != -1)
				{
					// Copies the text between the previous match end and this match, then the
					// replacement, so the replaced text is never searched again. Example: "aAa"
					// with "a" to "b" ignoring case gives "bbb".
					sb.Append(s.Substring(previous, index - previous));
					sb.Append(replace);
					// Resuming after the whole match means overlapping occurrences are replaced
					// once: "aaa" with "aa" to "x" gives "xa".
					index += search.Length;
					previous = index;
					index = s.IndexOf(search, index, comparison);
				}
				sb.Append(s.Substring(previous));
				return sb.ToString();
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "Replace", e);
				return s;
			}
		}

		/// <summary>Very useful to call before another scrub allowing that scrub to remove parts of the content based on LeadSwitch used.</summary>
		public static string ScrubWhitespaceBefore(this string text)
		{
			return new StringBuilder(text).ScrubWhitespaceBefore().ToString();
		}

		/// <summary>Very useful to call after another scrub allowing that scrub to remove parts of the content based on LeadSwitch used.</summary>
		public static string ScrubWhitespaceAfter(this string text)
		{
			return new StringBuilder(text).ScrubWhitespaceAfter().ToString();
		}

		/// <summary>Strips white space, white space is: (space); (horizontal tab) (vertical tab) (form feed) (end of space) (end of block).</summary>
		public static string ScrubWhitespace(this string text)
		{
			return new StringBuilder(text).ScrubWhitespace().ToString();
		}

		public static string ScrubLineBreaksBefore(this string text)
		{
			return new StringBuilder(text).ScrubLineBreaksBefore().ToString();
		}

		public static string ScrubLineBreaksAfter(this string text)
		{
			return new StringBuilder(text).ScrubLineBreaksAfter().ToString();
		}

		/// <summary>Strips line breaks, line breaks are: (cariage return) or (line feed) or (next line).</summary>
		public static string ScrubLineBreaks(this string text)
		{
			return new StringBuilder(text).ScrubLineBreaks().ToString();
		}

		public static string ScrubTabsBefore(this string text)
		{
			return new StringBuilder(text).ScrubTabsBefore().ToString();
		}

		public static string ScrubTabsAfter(this string text)
		{
			return new StringBuilder(text).ScrubTabsAfter().ToString();
		}

		public static string ScrubTabs(this string text)
		{
			return new StringBuilder(text).ScrubTabs().ToString();
		}

		public static string ScrubHtml(this string text, bool isIgnorningEmptyTags)
		{
			return new StringBuilder(text).ScrubHtml(isIgnorningEmptyTags).ToString();
		}

		/// <summary>Truncates a string based on the maximum characters allowed, only truncates at start by placing "..." at start (works great for showing the end of a long string).</summary>
		public static string TruncateLongStart(this string s, int max)
		{
			try
			{
				if (s == null)
					return "";

				// For max of 3 or less the result is only the dots, regardless of input length; a
				// negative max gets "...".
				string trunc = BuildTruncate(max);
				if (max <= trunc.Length)
					return trunc;

				// String should be used
				if (s.Length <= max)
					return s;

				// Truncate above max - subtract the length of truncation string so it all fits in max space
				return trunc + s.Substring(s.Length - max + trunc.Length, max - trunc.Length);
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "TruncateLongStringStart", e);
				return s;
			}
		}

		/// <summary>Truncates a string based on the maximum characters allowed, only truncates in middle.</summary>
		public static string TruncateLongMiddle(this string s, int max)
		{
			try
			{
				if (s == null)
					return "";

				string trunc = BuildTruncate(max);
				if (max <= trunc.Length)
					return trunc;

				// String should be used
				if (s.Length <= max)
					return s;

				// Truncate above max - subtract the length of truncation string so it all fits in max space
				int sLength = (max - trunc.Length) / 2;
				// Guards the odd case where halving leaves no room; with max 4 the head is 0, so
				// the start form is used instead.
				if (sLength + trunc.Length >= max)
					sLength = max - trunc.Length - 1;
				if (sLength <= 0)
					return s.TruncateLongStart(max);

				// The head gets half of the room left after the dots, and the tail fills the rest.
				// Example: "abcdefghij" with max 8 gives head 2, "ab...hij".
				return s.Substring(0, sLength) + trunc + s.Substring(s.Length - max + sLength + trunc.Length);
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "TruncateLongStringMiddle", e);
				return s;
			}
		}

		/// <summary>Truncates a string based on the maximum characters allowed, only truncates at end by placing "..." at end.</summary>
		public static string TruncateLongEnd(this string s, int max)
		{
			try
			{
				if (s == null)
					return "";

				string trunc = BuildTruncate(max);
				if (max <= trunc.Length)
					return trunc;

				// String should be used
				if (s.Length <= max)
					return s;

				// Truncate above max - subtract the length of truncation string so it all fits in max space
				return s.Substring(0, max - trunc.Length) + trunc;
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "TruncateLongEnd", e);
				return s;
			}
		}

		/// <summary>Truncates a string based on the maximum characters allowed, only truncates at end on puntuation first then truncates normally, normal truncation by placing "..." at end.</summary>
		public static string TruncateLongEndOnPunctuation(this string s, int max)
		{
			try
			{
				if (s == null)
					return "";

				string sOrig = s;
				string trunc = BuildTruncate(max);
				if (max <= trunc.Length)
					return trunc;

				// String should be used
				if (s.Length <= max)
					return s;

				// Remove everything over max characters
				s = s.Substring(0, max);

				// Sentence endings win first; only if none lies in the last three quarters are
				// spaces and line breaks tried, and only then is the ellipsis form used on the
				// full text.
				if (TruncateLongEndOnPunctuationWorker(new char[] { '.', '!', '?' }, s, out string t))
					return t;

				if (TruncateLongEndOnPunctuationWorker(new char[] { '.', '!', '?', ' ', '\n', '\r' }, s, out t))
					return t;

				// Returns without dots when a break point is found, so the result can be shorter
				// than max and carries no ellipsis.
				return sOrig.TruncateLongEnd(max);
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "TruncateLongEnd", e);
				return s;
			}
		}

		/// <summary>
		/// Dots never exceed max, so a truncated result always fits: max 1 gives ".", max 2 gives
		/// "..".
		/// </summary>
		static string BuildTruncate(int max)
		{
			if (max == 0)
				return "";
			if (max == 1)
				return ".";
			if (max == 2)
				return "..";
			return "...";
		}

		static bool TruncateLongEndOnPunctuationWorker(char[] splits, string s, out string valueTruncated)
		{
			// Only look back as far as 25% of the passed in length
			for (int i = s.Length - 1; i >= s.Length / 4; i--)
			{
				foreach (char split in splits)
				{
					if (s[i].Equals(split))
					{
						// The break character itself is kept and only trailing white space is
						// trimmed.
						valueTruncated = s.Substring(0, i + 1).TrimEnd(); // leave preceding punctuation be
						return true;
					}
				}
			}

			valueTruncated = "";
			return false;
		}

		public static int CountInstancesOrdinalIgnoreCase(this string s, string search)
		{
			return s.CountInstances(search, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Each search restarts one character after the last hit, so overlapping matches are
		/// counted: "aaa" contains "aa" twice. An empty search counts one per position plus one,
		/// since IndexOf finds "" everywhere.
		/// </summary>
		public static int CountInstances(this string s, string search, StringComparison comparison)
		{
			try
			{
				if (s == null || search == null)
					return 0;
				int count = 0;
				int index = s.IndexOf(search, 0, comparison);
				if (index == -1)
					return 0;
				count++;
				while (index != -1 && index < s.Length)
				{
					index = s.IndexOf(search, index + 1, comparison);
					if (index == -1)
						break;
					count++;
				}
				return count;
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "CountInstances", e);
				return 0;
			}
		}

		/// <summary>Converts Unicode strings containing Diacritics in to ASCII. This only works because the letter is encoded as two separate characters, the base character and then the Diacritic character.</summary>
		public static string RemoveDiacritics(this string s, char replacement)
		{
			try
			{
				// Normalize the string to form "D", which decomposes unicode characters.
				string formD = s.Normalize(System.Text.NormalizationForm.FormD);

				// Create a StringBuilder to hold the result.
				System.Text.StringBuilder sb = new System.Text.StringBuilder();

				// Inspect each character in the decomposed string.
				foreach (char ch in formD)
				{
					// Get the Unicode category for the current character.
					System.Globalization.UnicodeCategory uc = System.Globalization.CharUnicodeInfo.GetUnicodeCategory(ch);

					// See if the character is a non-spacing character.
					if (uc != System.Globalization.UnicodeCategory.NonSpacingMark)
					{
						// Append all other character types to the new string.
						sb.Append(ch);
					}
				}

				// Do one final normalization on the new string to put it back in to form "C", then replace the remaining Unicode characters.
				return sb.ToString().Normalize(System.Text.NormalizationForm.FormC).ReplaceUnicodeCharactersWORKER(replacement);
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "RemoveDiacritics", e);
				// Just swap out all the Unicode characters with the replacement
				return s.ReplaceUnicodeCharactersWORKER(replacement);
			}
		}

		/// <summary>
		/// Keeps chars below 255 and swaps the rest for replacement, so char 255 is also replaced
		/// even though it is Latin 1.
		/// </summary>
		static string ReplaceUnicodeCharactersWORKER(this string s, char replacement)
		{
			try
			{
				// Create a StringBuilder to hold the result.
				System.Text.StringBuilder sb = new System.Text.StringBuilder();

				// Inspect each character in the string.
				foreach (char ch in s)
				{
					// See if the character is the ASCII extended limit
					if (ch < 255)
					{
						// Append the characters we want to keep
						sb.Append(ch);
					}
					else
					{
						// Drop the characters we don't want to keep and put our replacement character in its place
						sb.Append(replacement);
					}
				}
				return sb.ToString();
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "ReplaceUnicodeCharacters", e);
				return s;
			}
		}

		public static string[] SplitOrdinalIgnoreCase(this string s, string separator, bool trimValues, bool allowEmptyValues = false)
		{
			try
			{
				// Handle a situation where we pass a null separator and we just want the single value passed back
				if (separator == null)
				{
					if (trimValues)
						s = s.Trim();
					if (allowEmptyValues || s.Length > 0)
						return new string[] { s };
					return new string[0];
				}

				// Handle the single separator well
				return s.SplitOrdinalIgnoreCase(new string[] { separator }, trimValues, allowEmptyValues);
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "SplitOrdinalIgnoreCase", e);
				if (trimValues)
					s = s.Trim();
				if (allowEmptyValues || s.Length > 0)
					return new string[] { s };
				return new string[0];
			}
		}

		/// <summary>
		/// Splitting uses string.Split, which compares separators ordinally and by case, so the
		/// name's ignore-case is not applied here.
		/// </summary>
		public static string[] SplitOrdinalIgnoreCase(this string s, string[] separators, bool trimValues, bool allowEmptyValues = false)
		{
			try
			{
				// Handle a situation where we pass null separators and we just want the single value passed back
				if (separators == null)
				{
					if (trimValues)
						s = s.Trim();
					if (allowEmptyValues || s.Length > 0)
						return new string[] { s };
					return new string[0];
				}

				// Handle multiple separators, make the empty values return properly so we get proper split
				StringSplitOptions option = StringSplitOptions.RemoveEmptyEntries;
				// With empty values allowed, None keeps the blanks; otherwise values that become
				// empty after trimming are also dropped below.
				if (allowEmptyValues)
					option = StringSplitOptions.None;

				// Build trimmed list
				List<string> al = new List<string>();
				foreach (string a in s.Split(separators, option))
				{
					string temp = a;
					if (trimValues)
						temp = temp.Trim();
					if (allowEmptyValues || temp.Length > 0)
						al.Add(temp);
				}
				return al.ToArray();
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "SplitOrdinalIgnoreCase", e);
				if (trimValues)
					s = s.Trim();
				if (allowEmptyValues || s.Length > 0)
					return new string[] { s };
				return new string[0];
			}
		}

		/// <summary>
		/// maxSplits of 0 or less means unlimited; once maxSplits values exist, the rest of the
		/// input, separators and quotes included, becomes the last value.
		/// </summary>
		public static string[] SplitOrdinalIgnoreCaseWithQuotedValues(this string s, string separator, bool includeEmptyValues, bool trimValues, int maxSplits)
		{
			try
			{
				// Handle a situation where we pass a null separator and we just want the single value passed back
				if (separator == null)
					return new string[] { s };

				// Handle the separator that can span more than one character
				string temp = "";
				bool inQuotes = false;
				List<string> al = new List<string>();

				// Parse each character handling quotes
				foreach (char c in s)
				{
					// If we are working on the last possible item, just append till we finish - take everything!
					if (maxSplits > 0 && al.Count >= maxSplits)
					{
						temp += c.ToString();
					}
					else
					{
						// Found a quote
						if (c == '\"')
							inQuotes = !inQuotes;

						// Append char
						temp += c.ToString();

						// Proceed if not in a quoted area
						if (!inQuotes)
						{
							// Check for the split
							if (SplitOrdinalIgnoreCaseWithQuotedValuesWORKER(temp, separator, StringComparison.OrdinalIgnoreCase))
							{
								// Valid split found - remove separator so we can figure out if empty entries are allowed
								temp = SplitOrdinalIgnoreCaseWithQuotedValuesBUILDER(temp, separator);

								// Trim based on passed in value
								if (trimValues)
									temp = temp.Trim();

								// Check to see if we want empty values
								if (includeEmptyValues || temp.Length > 0)
									al.Add(temp);

								// Strip out previous value - we already output it
								temp = "";
							}
						}
					}
				}

				// Handle the last split - never has a separator attached at the end
				temp = SplitOrdinalIgnoreCaseWithQuotedValuesBUILDER(temp, "");

				// Trim based on passed in value
				if (trimValues)
					temp = temp.Trim();

				// Check to see if we want empty values
				if (includeEmptyValues || temp.Length > 0)
					al.Add(temp);

				return al.ToArray();
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "SplitOrdinalIgnoreCaseWithQuotedValues", e);
				return new string[] { s };
			}
		}

		public static Guid[] SplitToGuidArray(this string s, string separator)
		{
			try
			{
				// Values that do not convert to a Guid, judged by Guid.Empty, are dropped rather
				// than returned.
				if (String.IsNullOrEmpty(separator))
				{
					Guid one = BFConvert.ToGuid(s);
					if (one != Guid.Empty)
						return new Guid[] { one };
					else
						return new Guid[0];
				}

				List<Guid> guids = new List<Guid>();
				foreach (string guid in s.SplitOrdinalIgnoreCase(separator, true))
				{
					Guid g = BFConvert.ToGuid(guid);
					if (g != Guid.Empty)
						guids.Add(g);
				}
				return guids.ToArray();
			}
			catch (Exception e)
			{
				BFLog.Write(e);
				Guid one = BFConvert.ToGuid(s);
				if (one != Guid.Empty)
					return new Guid[] { one };
				else
					return new Guid[0];
			}
		}

		public static int[] SplitToIntArray(this string s, string separator)
		{
			try
			{
				if (String.IsNullOrEmpty(separator))
					return new int[] { BFConvert.ToInt(s) };

				List<int> ints = new List<int>();
				foreach (string i in s.SplitOrdinalIgnoreCase(separator, true))
					ints.Add(BFConvert.ToInt(i));
				return ints.ToArray();
			}
			catch (Exception e)
			{
				BFLog.Write(e);
				return new int[] { BFConvert.ToInt(s) };
			}
		}

		static bool SplitOrdinalIgnoreCaseWithQuotedValuesWORKER(string temp, string match, StringComparison comparison)
		{
			// Sanity checks
			if (temp == null || match == null)
				return false;

			// Handle small string values
			if (temp.Length < match.Length)
				return false;

			// Gotta do the Substring - this is not very GC friendly
			return temp.Substring(temp.Length - match.Length, match.Length).Equals(match, comparison);
		}

		static string SplitOrdinalIgnoreCaseWithQuotedValuesBUILDER(string expression, string remove)
		{
			// Sanity checks
			if (expression == null || remove == null)
				return "";

			// Cheap checks
			if (remove.Length == 0)
				return expression;
			if (expression.Length < remove.Length)
				return expression;

			// Use Remove instead of Substring
			return expression.Remove(expression.Length - remove.Length, remove.Length);
		}

		/// <summary>Trims the string and removes surrounding double quotes if it both starts and ends with one.</summary>
		public static string RemoveQuotes(this string s)
		{
			s = s.Trim();
			// A lone quote passes both tests, so it is returned as it is.
			if (s.Length < 2 || !s.StartsWithOrdinalIgnoreCase("\"") || !s.EndsWithOrdinalIgnoreCase("\""))
				return s;
			return s.Substring(1, s.Length - 2);
		}

		/// <summary>If a string contains Unicode characters, it returns true, otherwise it returns false.</summary>
		public static bool ContainsUnicodeCharacters(this string s)
		{
			foreach (char c in s)
			{
				// Char 255 itself is not counted here, unlike the replacement worker that treats
				// 255 as outside the kept range.
				if (c > 255) // Beyond Latin 1 (ISO-8859-1)
					return true;
			}
			return false;
		}

		/// <summary>Converts a string to a Capitalized first letter, e.g. CONVert ToUppER CaSe -> Convert To Upper Case</summary>
		public static string ConvertToTitleCase(this string s)
		{
			try
			{
				return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(BFConvert.ToString(s).ToLowerInvariant().Trim());
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "ConvertToTitleCase", e);
				return s;
			}
		}

		/// <summary>Converts a string to a Capitalized first letter, e.g. CONVert ToUppER CaSe -> Convert to upper case</summary>
		public static string ConvertToSentenceCase(this string s)
		{
			try
			{
				s = BFConvert.ToString(s).Trim();
				if (s.Length == 0)
					return s;
				s = s.ToLowerInvariant();
				return s[0].ToStringInvariant().ToUpperInvariant() + s.Substring(1, s.Length - 1);
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "ConvertToSentenceCase", e);
				return s;
			}
		}

		/// <summary>Converts a string to JS-safe AlphaNumeric, e.g. All characters are removed except: (0-9), (A-Z), (a-z)</summary>
		public static string ConvertToAlphaNumericSafeJS(this string s)
		{
			// Char.MinValue acts as the no-replacement marker, so spaces, underscores and dashes
			// are removed rather than replaced.
			return s.ConvertToAlphaNumeric(Char.MinValue);
		}

		/// <summary>Converts a string to alphanumeric, e.g. All characters are removed except: (0-9), (A-Z), (a-z)</summary>
		public static string ConvertToAlphaNumeric(this string s, char replacementChar)
		{
			try
			{
				// RemoveDiacritics puts replacementChar where chars at or above 255 were; letters
				// outside A to Z are then dropped, as is that char unless it is a space,
				// underscore or dash.
				s = s.Trim().RemoveDiacritics(replacementChar).Trim();
				string replacement = "";
				if (replacementChar != Char.MinValue)
					replacement = replacementChar.ToStringInvariant();
				StringBuilder sb = new StringBuilder();
				foreach (char c in s)
				{
					if (c >= '0' && c <= '9')
						sb.Append(c);
					else if (c >= 'A' && c <= 'Z')
						sb.Append(c);
					else if (c >= 'a' && c <= 'z')
						sb.Append(c);
					else
					{
						// Replace separator characters with the replacement
						switch (c)
						{
							case ' ':
							case '_':
							case '-':
								sb.Append(replacement);
								break;
							// All others just remove
						}
					}
				}

				string pass = sb.ToStringTrimmed();

				// Collapse duplicates and remove all leading/trailing replacement chars
				if (replacement.Length > 0)
				{
					// Collapsing and edge stripping let "  Hello -- World! " become "Hello-World"
					// with '-' as the replacement.
					while (pass.Contains(replacement + replacement))
						pass = pass.Replace(replacement + replacement, replacement).Trim();
					while (pass.StartsWith(replacement))
						pass = pass.Remove(0, 1).Trim();
					while (pass.EndsWith(replacement))
						pass = pass.Remove(pass.Length - 1, 1).Trim();
				}

				// Build the proper value to hand back
				return pass.Trim();
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "ConvertToAlphaNumeric", "Text: " + s, e);
				return "";
			}
		}

		/// <summary>Converts a string to alphanumeric, e.g. All characters are removed except: (0-9), (a-z), (A-Z), Replacements allowed with '-' and turned to lowercae</summary>
		public static string ConvertToAlphaNumericSlug(this string s)
		{
			try
			{
				// Example: " Café Show_2 " gives "cafe-show-2".
				return s.ConvertToAlphaNumeric('-').ToLowerInvariant();
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "ConvertToAlphaNumericSlug", "Text: " + s, e);
				return "";
			}
		}

		/// <summary>Wraps a string to a desired maxLengthPerLine, wont split words but good enough for what we need. Usually used in console app before sending hard lines.</summary>
		public static string WrapString(this string s, int maxLengthPerLine)
		{
			try
			{
				// Flatten line breaks and tabs to single spaces
				s = s.Replace("\n", " ").Replace("\r", "").Replace("\t", " ");
				while (s.Contains("  "))
					s = s.Replace("  ", " ");

				// Pass built up string
				string t = "", line = "", total = "";

				// Go through each character and detect white space to concatenate to output
				foreach (char c in s)
				{
					// Wait till we have a full word, this is faster in most cases
					if (c == ' ')
					{
						if (t.Length > 0)
							WrapStringWORKER(maxLengthPerLine, ref line, ref t, ref total);
					}
					else
					{
						// Build the word as we loop
						t += c.ToString();
					}
				}
				// Finish what we had
				if (t.Length > 0)
					WrapStringWORKER(maxLengthPerLine, ref line, ref t, ref total);

				// Add the rest of total
				total += Environment.NewLine + line;

				// Handle the total
				return total.Trim();
			}
			catch (Exception e)
			{
				BFLog.Write("ExtensionString", "WrapString", "Text: " + s, e);
				return s;
			}
		}

		static void WrapStringWORKER(int maxLengthPerLine, ref string line, ref string word, ref string total)
		{
			// Sanity check
			if (line == null || word == null || total == null)
				return;

			// Check to see if we could have enough space on current line to insert the word - adding 1 for the space between
			if (line.Length + word.Length + 1 <= maxLengthPerLine)
			{
				if (line.Length > 0)
					line = line + " " + word; // Append word with space in middle because we have a line to insert
				else
					line = line + word; // Append word straight because we have no line to insert
				word = "";
			}
			else
			{
				// Save previous line to total forcing a line break to not lose the value
				total += Environment.NewLine + line;
				// Start the next line with the word
				line = word;
				word = "";
			}
		}

		public static string SubstringSafe(this string s, int startIndex, int count)
		{
			// Clamps only at the top end; a negative startIndex or count still reaches Substring
			// and throws.
			if (startIndex >= s.Length)
				return "";
			if (count > s.Length - startIndex)
				count = s.Length - startIndex;
			return s.Substring(startIndex, count);
		}

		// starting at startIndex in the string, and all the rest after that
		public static string SubstringEnd(this string s, int startIndex)
		{
			return s.SubstringSafe(startIndex, s.Length - startIndex);
		}

		/// <summary>Wraps s in single quotes</summary>
		public static string InSingleQuotes(this string s)
		{
			return "\'" + s + "\'";
		}

		public static bool IsDigitsOnly(this string s)
		{
			foreach (char c in s)
			{
				if (c < '0' || c > '9')
					return false;
			}
			return true;
		}

		public static string InsertSpacesBeforeWords(this string s)
		{
			// Puts a space before an uppercase letter that follows a lowercase one, or that starts
			// a capitalised word other than at the start, so "MyShowName" gives "My Show Name".
			// The apostrophe replacements ignore case and word edges, so "dont" inside a longer
			// word also changes.
			return Regex.Replace(s, @"((?<=\p{Ll})\p{Lu})|((?!\A)\p{Lu}(?>\p{Ll}))", " $0").ReplaceOrdinalIgnoreCase("Cant", "Can\'t").ReplaceOrdinalIgnoreCase("Dont", "Don\'t").ReplaceOrdinalIgnoreCase("Wont", "Won\'t");
		}

		/// <summary>Does not detect tags such as <div/> or <br></br> only real content in tags</summary>
		public static bool ContainsHtml(this string s)
		{
			return BFHTML.ContainsHTML(s);
		}

		/// <summary>Does not detect tags such as [DIV/] or [BR][/BR] only real content in tags</summary>
		public static bool ContainsBBCode(this string s)
		{
			return BFHTML.ContainsBBCode(s);
		}

		public static string RemoveHtml(this string s, bool removeAngleBrackets, bool replaceBRWithNewLine, bool formatLinksWithSquareBrackets = false)
		{
			return BFHTML.RemoveHTML(s, removeAngleBrackets, replaceBRWithNewLine, formatLinksWithSquareBrackets);
		}

		public static string FormatHtml(this string s)
		{
			return BFHTML.FormatHTML(s);
		}

		/// <summary>Converts a string to a Guid.</summary>
		public static Guid ConvertToGuid(this string s)
		{
			try
			{
				// The MD5 of the UTF-16 bytes is 16 bytes, exactly a Guid, so the same text always
				// maps to the same Guid and text differing only in case gives a different one.
				return new Guid(BFHash.GetHashMd5AsByteArray(Encoding.Unicode.GetBytes(s)));
			}
			catch (Exception e)
			{
				BFLog.Write("Text: " + s, e);
				return Guid.Empty;
			}
		}
	}
}
