/*
 * Holds one event log entry: its raw XML, record and event IDs, numeric level, source, message,
 * user name and UTC creation time, all set once by the constructor. LevelName turns the numeric
 * level into a label. Levels 0 to 5 have fixed names, and any other level appears as 'Unknown [n]'
 * with the number in invariant form, e.g. level 7 gives 'Unknown [7]'.
 */
using System;

namespace ElvoRio
{
	public class BFEventLogItem
	{
		public readonly ulong RecordID;
		public readonly ulong EventID;
		public readonly uint Level;
		public readonly string RawXML = "";
		public readonly string Source = "";
		public readonly string Message = "";
		public readonly string UserName = "";
		public readonly DateTime DateTimeCreatedUTC = DateTime.MinValue;

		public BFEventLogItem(string rawXML, ulong recordID, ulong eventID, uint level, string source, string message, string userName, DateTime dateTimeCreatedUTC)
		{
			RawXML = rawXML;
			RecordID = recordID;
			EventID = eventID;
			Level = level;
			Source = source;
			Message = message;
			UserName = userName;
			DateTimeCreatedUTC = dateTimeCreatedUTC;
		}


		public string LevelName
		{
			get
			{
				if (Level == 0)
				{
					return "Log Always";
				}
				else if (Level == 1)
				{
					return "Critical";
				}
				else if (Level == 2)
				{
					return "Error";
				}
				else if (Level == 3)
				{
					return "Warning";
				}
				else if (Level == 4)
				{
					return "Informational";
				}
				else if (Level == 5)
				{
					return "Verbose";
				}
				else
				{
					return "Unknown [" + Level.ToStringInvariant() + "]";
				}
			}
		}
	}
}
