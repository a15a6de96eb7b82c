/*
 * Lists the file extensions treated as video and checks whether a filename ends with a dot
 * followed by one of them, ignoring case.
 */
namespace ElvoRio
{
    public class BFVideoPlayer
    {
		#region Static Members
        public static readonly string[] SupportedExtensions = new string[] {
			"3g2",
			"3gp",
			"3gp2",
			"3gpp",
			"amv",
			"avi",
			"divx",
			"dv",
			"evo",
			"f4v",
			"f4p",
			"f4a",
			"f4b",
			"flv",
			"gif",
			"hdmov",
			"m1v",
			"m2p",
			"m2t",
			"m2ts",
			"m4v",
			"mjpeg",
			"mkv",
			"mod",
			"mov",
			"mp2v",
			"mp4",
			"mp4v",
			"mpa",
			"mpeg",
			"mpg",
			"mpv4",
			"mts",
			"ogg",
			"ogm",
			"ogv",
			"rm",
			"rv",
			"tp",
			"tps",
			"trp",
			"ts",
			"tts",
			"vob",
			"webm",
			"wm",
			"wmv"
		};

		/// <summary>
		/// Only the ending is compared, so "clip.MP4" matches, but "mp4" on its own does not
		/// because it lacks the dot.
		/// </summary>
		public static bool IsSupportedFileType(string filename)
		{
			foreach (string value in SupportedExtensions)
			{
				if (filename.EndsWithOrdinalIgnoreCase("." + value))
				{
					return true;
				}
			}
			return false;
		}
		#endregion
	}
}
