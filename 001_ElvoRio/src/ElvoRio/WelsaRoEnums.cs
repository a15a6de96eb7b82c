namespace ElvoRio
{
	/// <summary>
	/// The enums of the WelsaRo app framework. Names that mean the same thing share one value, so
	/// the shared code and the platform heads agree.
	/// </summary>
	public static class WelsaRoEnums
	{
		public enum WelsaRoToastModeEnum
		{
			NoToast = 0,
			ShowToast = 1,
			ShouldShowToast = ShowToast,
			ShowToastWhenErrorLoggedErrorOccurs = ShowToast,
		}

		public enum WelsaRoSubmitToAppCenterModeEnum
		{
			SubmitToAppCenterAsError = 1,
			ShouldSubmitToAppCenter = SubmitToAppCenterAsError,
			CreateNewErrorLog = SubmitToAppCenterAsError,
		}

		/// <summary>
		/// The platform's resources that the shared code asks IWelsaRoResources for.
		/// </summary>
		public enum WelsaRoResourceEnum
		{
			SplashScreen,
			AppIconNotificationAndroid,
			CheckCentralSuccessAndroid,
			CheckCentralWarningAndroid,
			CheckCentralFailureAndroid,
		}
	}
}
