namespace ElvoRio
{
	public static class BFScriptCode
	{
		/// <summary>
		/// The assemblies a script is compiled against when it names none.
		/// </summary>
		public static string[] DefaultReferences => new[] { "System.dll", "System.Core.dll" };
	}
}
