namespace ElvoRio
{
	/// <summary>
	/// How an organisation shows dates and times, and its offset from UTC.
	/// </summary>
	public class WelsaRoDateTimeFormat
	{
		public static WelsaRoDateTimeFormat Default { get; } = new WelsaRoDateTimeFormat("yyyy-MM-dd", "HH:mm", 0);

		public readonly string DateFormat;
		public readonly string TimeFormat;
		public readonly int TimezoneOffsetMins;

		public WelsaRoDateTimeFormat(string dateFormat, string timeFormat, int timezoneOffsetMins)
		{
			DateFormat = dateFormat;
			TimeFormat = timeFormat;
			TimezoneOffsetMins = timezoneOffsetMins;
		}
	}
}
