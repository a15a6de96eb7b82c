/*
 * Decides whether a string looks like a usable email address. It runs a fixed series of rejection
 * checks on a trimmed, lower-cased copy and returns true only if none of them fires. The checks
 * cover overall length, exactly one @, a dotted domain without certain symbols, where @ and dots
 * may sit, a final suffix of at least two characters, a short list of rejected endings, and a list
 * of forbidden characters and pairs. An exception during checking is logged through BFLog, and the
 * address is then reported as valid.
 */
using System;

namespace ElvoRio
{
	public static class BFEmails
	{
		public static bool CheckEmailAddress(string address)
		{
			try
			{
				address = BFConvert.ToString(address).Trim().ToLowerInvariant();

				if (address.Length < 6)
				{
					return false;
				}

				// Find the @

				string[] atParts = address.SplitOrdinalIgnoreCase("@", true, false);

				// Must have only one @

				if (atParts.Length != 2)
				{
					return false;
				}

				// Domain must contain at least one period

				if (atParts[1].Contains(".") == false)
				{
					// 'a@bcd' passes the length check but fails here, because its domain has no
					// dot.
					return false;
				}

				if (
					atParts[1].ContainsOrdinalIgnoreCase("=") || atParts[1].ContainsOrdinalIgnoreCase("/") ||
					atParts[1].ContainsOrdinalIgnoreCase("\\") || atParts[1].ContainsOrdinalIgnoreCase("+") ||
					atParts[1].ContainsOrdinalIgnoreCase("#") || atParts[1].ContainsOrdinalIgnoreCase("$") ||
					atParts[1].ContainsOrdinalIgnoreCase("&") || atParts[1].ContainsOrdinalIgnoreCase("%") ||
					atParts[1].ContainsOrdinalIgnoreCase("!") || atParts[1].ContainsOrdinalIgnoreCase("^") ||
					atParts[1].ContainsOrdinalIgnoreCase("*")
					)
				{
					return false;
				}

				// Cannot start with @

				if (address.StartsWithOrdinalIgnoreCase("@"))
				{
					return false;
				}

				// Cannot end with @

				if (address.EndsWithOrdinalIgnoreCase("@"))
				{
					return false;
				}

				// Cannot start with dot

				if (address.StartsWithOrdinalIgnoreCase("."))
				{
					return false;
				}

				// Cannot end with dot

				if (address.EndsWithOrdinalIgnoreCase("."))
				{
					return false;
				}

				// Last part must be the domain extension

				string[] parts = address.SplitOrdinalIgnoreCase(".", true, false);

				// Must have at least one dot

				if (parts.Length < 2)
				{
					return false;
				}

				// Suffix must be atleast two characters

				int len = parts[parts.Length - 1].Length;

				if (len < 2)
				{
					return false;
				}

				// The search for a dot starts at the position of the last @, so a dot that appears
				// only before the @ does not satisfy the check.
				int iAt = address.LastIndexOf("@", StringComparison.OrdinalIgnoreCase);

				if (iAt == -1)
				{
					return false;
				}

				// Check for dot after @

				if (address.IndexOfOrdinalIgnoreCase(".", iAt) == -1)
				{
					return false;
				}

				// Special checks for email suffix

				if (address.EndsWithOrdinalIgnoreCase(".cmo"))
				{
					return false;
				}
				else if (address.EndsWithOrdinalIgnoreCase(".coom"))
				{
					return false;
				}
				else if (address.EndsWithOrdinalIgnoreCase(".ocm"))
				{
					return false;
				}
				else if (address.EndsWithOrdinalIgnoreCase(".con"))
				{
					return false;
				}
				else if (address.EndsWithOrdinalIgnoreCase(".moc"))
				{
					return false;
				}
				else if (address.EndsWithOrdinalIgnoreCase(".nte"))
				{
					return false;
				}
				else if (address.EndsWithOrdinalIgnoreCase("@hotmial.com"))
				{
					return false;
				}
				else if (address.EndsWithOrdinalIgnoreCase("@gmial.com"))
				{
					return false;
				}

				// Check for various invalid characters

				if (address.ContainsOrdinalIgnoreCase(" "))
				{
					// The first match in this chain returns false. It rejects whitespace, quotes,
					// brackets and separator characters anywhere in the address, then the
					// sequences '..', '@.', '.@' and '@@'.
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase(","))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase("*"))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase("`"))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase("\""))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase("'"))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase(":"))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase(";"))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase("!"))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase("?"))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase("["))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase("]"))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase("("))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase(")"))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase("<"))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase(">"))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase("\\"))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase("\t"))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase("\n"))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase("\r"))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase(".."))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase("@."))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase(".@"))
				{
					return false;
				}
				else if (address.ContainsOrdinalIgnoreCase("@@"))
				{
					return false;
				}

				// Email address appears valid

				return true;
			}
			catch (Exception ex)
			{
				// The failure is logged under this class and method name, and the address is then
				// accepted rather than rejected, so callers get true whenever checking throws.
				BFLog.Write("BFEmails", "CheckEmailAddress", ex);
				return true;
			}
		}
	}
}
