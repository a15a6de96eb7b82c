using System;
using System.Text.RegularExpressions;

namespace ElvoRio
{
	public static class BFRegEx
	{
		/// <summary>
		/// False for an empty pattern or one that Regex rejects.
		/// </summary>
		public static bool IsPatternValid(string pattern)
		{
			if (string.IsNullOrEmpty(pattern))
			{
				return false;
			}
			try
			{
				new Regex(pattern);
				return true;
			}
			catch (ArgumentException)
			{
				return false;
			}
		}
	}
}
