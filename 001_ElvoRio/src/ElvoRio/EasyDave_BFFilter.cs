/*
 * Holds one filter entry: a lower-cased extension and a class name fixed at creation, with DLL
 * name and version set afterwards.
 */
using System;

namespace ElvoRio
{
	public class BFIFilterItem
	{
		public readonly string Extension = "";
		public readonly string ClassName = "";
		public string DLLName = "";
		public string DLLVersion = "";

		internal BFIFilterItem(string extension, string className)
		{
			this.Extension = extension.ToLowerInvariant();
			this.ClassName = className;
		}

		public override string ToString()
		{
			return Extension + ": " + ClassName + ", " + DLLName + ", " + DLLVersion;
		}
	}
}
