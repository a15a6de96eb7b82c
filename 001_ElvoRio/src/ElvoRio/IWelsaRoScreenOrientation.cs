namespace ElvoRio
{
	public interface IWelsaRoScreenOrientation
	{
		/// <summary>
		/// Null when unknown; setting null lets the screen follow the device again.
		/// </summary>
		BFPublicEnums.BFMonitorOrientationEnum? Orientation { get; set; }
	}
}
