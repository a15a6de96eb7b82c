/*
 * Describes an event channel named by a string ID, splitting the ID at its first '/' into a path
 * part and a channel part. ToString and sorting both build on these parts. CompareTo orders
 * channels by the text 'path\channel', so channels sort grouped by path.
 */
using System;

namespace ElvoRio
{
	public class BFEventChannel : IComparable<BFEventChannel>
	{
		public readonly string ID = "";
		public readonly string NamePath = "";
		public readonly string NameChannel = "";
		public readonly string PublisherID = "";

		public BFEventChannel(string id, string publisherID)
		{
			ID = id;
			PublisherID = publisherID;

			// Split
			int split = id.IndexOf("/", StringComparison.OrdinalIgnoreCase);
			// The test split > 0 ignores a leading '/'. An ID without '/' leaves NamePath empty
			// and, like an empty channel part, falls to the fallback below, where '-' and '/'
			// become backslashes, e.g. 'A-B' gives 'A\B'.
			if (split > 0)
			{
				NamePath = id.Substring(0, split).Trim();
				NameChannel = id.Remove(0, split + 1).Trim();
			}

			if (NameChannel.Length == 0)
			{
				NameChannel = ID.Replace("-", "\\").Replace("/", "\\");
			}
		}

		public override string ToString()
		{
			if (NamePath.Length == 0)
			{
				return NameChannel;
			}
			else
			{
				return NamePath + ": " + NameChannel;
			}
		}

		public int CompareTo(BFEventChannel other)
		{
			// Compare display name
			return (NamePath + "\\" + NameChannel).CompareTo(other?.NamePath + "\\" + other?.NameChannel);
		}
	}
}
