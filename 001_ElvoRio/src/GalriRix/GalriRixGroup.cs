using ElvoRio;
using System;
using System.Collections.Generic;

namespace GalriRix
{
	/// <summary>
	/// A named model with an ID that also holds an organisation ID, a collapsed flag and child
	/// models; a null list becomes an empty one.
	/// </summary>
	public class GalriRixGroup<T> : GalriRixModelBase  where T : GalriRixModelBase
	{
		public readonly Guid OrgID;
		public readonly bool IsCollapsed;
		public readonly List<T> Items;

		public GalriRixGroup(Guid orgID, Guid id, string name, bool isCollapsed, List<T> items)
			: base(id, name)
		{
			OrgID = orgID;
			IsCollapsed = isCollapsed;
			Items = items ?? new List<T>();
		}
	}
}
