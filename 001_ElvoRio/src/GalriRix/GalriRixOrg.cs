using ElvoRio;
using System;
using System.Collections.Generic;

namespace GalriRix
{
	/// <summary>
	/// An organisation model holding a URL, an initially empty list of groups of T, and a date-time
	/// format built from the date and time formats and the timezone offset in minutes.
	/// </summary>
	public class GalriRixOrg<T> : GalriRixModelBase where T : GalriRixModelBase
	{
		public readonly string URL;
		public readonly List<GalriRixGroup<T>> Groups;

		public WelsaRoDateTimeFormat DateTimeFormat;

		public GalriRixOrg(Guid id, string name, string url, int timezoneOffsetMins, string dateFormat, string timeFormat)
			: base(id, name)
		{
			URL = url;
			Groups = new List<GalriRixGroup<T>>();

			DateTimeFormat = new WelsaRoDateTimeFormat(dateFormat, timeFormat, timezoneOffsetMins);
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
