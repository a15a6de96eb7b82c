using System;

namespace ElvoRio
{
	/// <summary>
	/// The enums shared by the products, their servers and their apps.
	/// </summary>
	public static class BFPublicEnums
	{
		/// <summary>
		/// The numbers are sent to the servers (BFAPIRequestV2 headers), so they never change. NULL is
		/// the default; CloudShowManager is 131.
		/// </summary>
		public enum BFProductID
		{
			Invalid = -2,
			Unknown = -1,
			NULL = 0,
			CheckCentral = 1,
			ClipboardFusion = 2,
			CloudShow = 3,
			DisplayFusion = 4,
			DONOTUSE_BFCodeFix_DONOTUSE = 5,
			DONOTUSE_BFConfuserEx_DONOTUSE = 6,
			DONOTUSE_BFCustomerTest_DONOTUSE = 7,
			DONOTUSE_BFGitLabAutoSearch_DONOTUSE = 8,
			DONOTUSE_BFImageCropper_DONOTUSE = 9,
			DONOTUSE_BFResourceFinder_DONOTUSE = 10,
			DONOTUSE_BFScreenZoom_DONOTUSE = 11,
			DONOTUSE_BFSecure_DONOTUSE = 12,
			DONOTUSE_BFSetupInstallerEnv_DONOTUSE = 13,
			DONOTUSE_BFSysInfo_DONOTUSE = 14,
			DONOTUSE_BFToolsTest_DONOTUSE = 15,
			DONOTUSE_BFToolsWinFormsTest_DONOTUSE = 16,
			DONOTUSE_BFWebWrapper_DONOTUSE = 17,
			DONOTUSE_BFWindowZOrder_DONOTUSE = 18,
			DONOTUSE_ElvoRioTests_DONOTUSE = 19,
			DONOTUSE_LMAdmin_DONOTUSE = 20,
			DONOTUSE_LMCheckCentralMailServerService_DONOTUSE = 21,
			DONOTUSE_LMCheckCentralUpdate_DONOTUSE = 22,
			DONOTUSE_LMPelroRaUpdate_DONOTUSE = 23,
			DONOTUSE_LMPushNotificationService_DONOTUSE = 24,
			DONOTUSE_LMTest_DONOTUSE = 25,
			DONOTUSE_LMWallpaperFusionUpdate_DONOTUSE = 26,
			FileSeek = 27,
			HashTools = 28,
			LogFusion = 29,
			MediaRenamer = 30,
			NotepadReplacer = 31,
			OnlineBase64Decoder = 32,
			OnlineBase64Encoder = 33,
			OnlineJSONFormatter = 34,
			RETIRED_ASPNETViewStateHelper_RETIRED = 35,
			RETIRED_ASPNETViewStateHelperFiddler_RETIRED = 36,
			RETIRED_G15SpeedFan_RETIRED = 37,
			RETIRED_iTunesCOMFix_RETIRED = 38,
			RETIRED_iTunesFusion_RETIRED = 39,
			RETIRED_JigsawMania_RETIRED = 40,
			RETIRED_LockPic_RETIRED = 41,
			RETIRED_MotionMonitor_RETIRED = 42,
			RETIRED_ShockDraw_RETIRED = 43,
			RETIRED_WallpaperFusionMobile_RETIRED = 44,
			RETIRED_WebPerformanceMonitor_RETIRED = 45,
			RETIRED_WordPressURLRewrite_RETIRED = 46,
			ShellSend = 47,
			TrayStatus = 48,
			VoiceBot = 49,
			WallpaperFusion = 50,
			WindowInspector = 51,
			CloudShowManager = 131,
		}

		/// <summary>
		/// Exactly the apps that ExtensionPublicEnums.GetDisplayName names; sent as a number in the
		/// ClientAppID header.
		/// </summary>
		public enum BFAPIAppIDEnum
		{
			NULL = 0,
			Test = 1,
			ASPNETViewStateHelper_Windows = 2,
			CheckCentral_Native_GoogleAndroid = 3,
			CheckCentral_Native_AppleiOS = 4,
			CheckCentral_Native_WindowsUWP = 5,
			CheckCentral_Online = 6,
			CheckCentral_ChromeExtension = 7,
			CheckCentral_CustomerAPI = 8,
			CheckCentral_Xamarin_GoogleAndroid_AppCenter = 9,
			CheckCentral_Xamarin_AmazonFireTV_ADM = 10,
			CheckCentral_Xamarin_AppleiOS_AppCenter = 11,
			CheckCentral_Xamarin_WindowsUWP_AppCenter = 12,
			CheckCentral_Xamarin_GoogleAndroid_Firebase = 13,
			CheckCentral_Xamarin_GoogleAndroid_AzureHub = 14,
			CheckCentral_Xamarin_AmazonFireTV_AzureHub = 15,
			CheckCentral_Xamarin_AppleiOS_AzureHub = 16,
			CheckCentral_Xamarin_WindowsUWP_AzureHub = 17,
			ClipboardFusion_Native_GoogleAndroid = 18,
			ClipboardFusion_ChromeExtension = 19,
			ClipboardFusion_Native_AppleiOS = 20,
			ClipboardFusion_Native_AppleMacOS = 21,
			ClipboardFusion_Native_Linux = 22,
			ClipboardFusion_Online = 23,
			ClipboardFusion_Native_Windows = 24,
			ClipboardFusion_Native_WindowsUWP = 25,
			ClipboardFusion_Xamarin_GoogleAndroid_AzureHub = 26,
			ClipboardFusion_Xamarin_AmazonFireTV_AzureHub = 27,
			ClipboardFusion_Xamarin_AppleiOS_AzureHub = 28,
			ClipboardFusion_Xamarin_WindowsUWP_AzureHub = 29,
			CloudShow_WindowsDotNet = 30,
			CloudShow_Native_GoogleAndroid = 31,
			CloudShow_Native_GoogleAndroidTV = 32,
			CloudShow_Native_GoogleChromeOS = 33,
			CloudShow_Template = 34,
			CloudShow_Native_AmazonFireTV_ADM = 35,
			CloudShow_Native_AppleiOS = 36,
			CloudShow_Xamarin_GoogleAndroid_AzureHub = 37,
			CloudShow_Xamarin_GoogleAndroidTV_AzureHub = 38,
			CloudShow_Xamarin_GoogleChromeOS_AzureHub = 39,
			CloudShow_Xamarin_AmazonFireTV_AzureHub = 40,
			CloudShow_Xamarin_AppleiOS_AzureHub = 41,
			CloudShow_Xamarin_WindowsUWP_AzureHub = 42,
			CloudShow_Xamarin_AppleMacOS_Unknown = 43,
			CloudShow_Xamarin_Linux_Unknown = 44,
			CloudShow_WebClient_SignalR = 45,
			CloudShow_APIGetFileContent = 46,
			CloudShow_CustomerAPI = 47,
			CloudShowManager_Xamarin_GoogleAndroid_AzureHub = 48,
			CloudShowManager_Xamarin_AppleiOS_AzureHub = 49,
			CloudShowManager_Xamarin_WindowsUWP_AzureHub = 50,
			CloudShowManager_Xamarin_AmazonFire_AzureHub = 51,
			DisplayFusion_Windows = 52,
			FileSeek_Windows = 53,
			HashTools_Windows = 54,
			iTunesFusion_Windows = 55,
			LockPic_WindowsUWP = 56,
			LockPic_WindowsPhone8 = 57,
			LogFusion_Windows = 58,
			TrayStatus_Windows = 59,
			VoiceBot_Windows = 60,
			WallpaperFusion_GoogleAndroid = 61,
			WallpaperFusion_AppleiOS = 62,
			WallpaperFusionCats_Android = 63,
			WallpaperFusionDogs_Android = 64,
			WallpaperFusionMacro_Android = 65,
			WallpaperFusionAbstract_Android = 66,
			WallpaperFusionTimeOfDay_Android = 67,
			WallpaperFusionWeather_Android = 68,
			WallpaperFusionPuzzles_Generic = 69,
			WallpaperFusionPuzzles_GoogleAndroid = 70,
			WallpaperFusionPuzzles_AppleiOS = 71,
			WallpaperFusionPuzzles_WindowsUWP = 72,
			WallpaperFusionPuzzles_WebPlayer = 73,
			WallpaperFusionPuzzles_Windows = 74,
			WallpaperFusionPuzzles_Linux = 75,
			WallpaperFusionPuzzles_AppleMacOS = 76,
			Website_WallpaperFusion = 77,
			Website_WallpaperFusion_APITest = 78,
			WindowInspector_Windows = 79,
		}

		/// <summary>
		/// The names are the URL paths (BFAPIRequestV2.Url); a CloudShow_ prefix is dropped from the path.
		/// </summary>
		public enum BFAPIFunctionEnum
		{
			UNKNOWN = 0,
			Authenticate = 1,
			SetGroupCollapsed = 2,
			GetOrgs = 3,
			CloudShow_RunDeviceCommand = 4,
			CloudShow_SetDeviceName = 5,
			CloudShow_GetTemplates = 6,
			CloudShow_SetDeviceTemplate = 7,
			CloudShow_GetDevices = 8,
			CloudShow_PairDevice = 9,
			GetItems = 10,
			SyncItems = 11,
			DeleteAllItems = 12,
			RegisterPushDevice = 13,
			GetSearchResults = 14,
			GetTags = 15,
			GeoLookup = 16,
		}

		/// <summary>
		/// OK, NoError and Success are the one value 0: a success reply has no error node, so the
		/// status keeps its default. The others are the error IDs the servers send.
		/// </summary>
		public enum BFAPIResponseStatusEnum
		{
			OK = 0,
			NoError = OK,
			Success = OK,
			ErrorClientDateTimeIsInvalid = 1,
			ErrorClientVersionTooOld = 2,
			ErrorCustomMessage = 3,
			ErrorDataXMLIsNull = 4,
			ErrorDateTimeIsInFuture = 5,
			ErrorDateTimeIsNull = 6,
			ErrorDateTimeIsTooOld = 7,
			ErrorFailedToCallSaveItem = 8,
			ErrorFailedToDecryptData = 9,
			ErrorFailedToDownloadUnknownFailure = 10,
			ErrorFailedToDownloadUserCancelled = 11,
			ErrorFailedToFindLocation = 12,
			ErrorFailedToLoadData = 13,
			ErrorFailedToLoadItem = 14,
			ErrorFailedToLoadItems = 15,
			ErrorIncorrectTwoFactorCode = 16,
			ErrorInvalidProTrialLicenseKey = 17,
			ErrorItemIDIsNull = 18,
			ErrorItemSizeTooLarge = 19,
			ErrorLoginFailedBadCredentials = 20,
			ErrorLoginFailedServerError = 21,
			ErrorMachineIDIsNull = 22,
			ErrorNeedProLicense = 23,
			ErrorResponseIsNull = 24,
			ErrorResponseNodesIsNull = 25,
			ErrorSSLRequired = 26,
			ErrorTrialExpired = 27,
			ErrorUnknown = 28,
			ErrorUnknownAppID = 29,
			ErrorUnknownItemTypeID = 30,
			ErrorUnknownProPurchasedLicenseKey = 31,
			ErrorUnknownProductID = 32,
			ErrorUnknownRequestType = 33,
			ErrorValuesIsEmpty = 34,
			ErrorWPFCantRateOwnImages = 35,
		}

		/// <summary>
		/// Item types of the item sync functions.
		/// </summary>
		public enum BFAPIItemTypeIDEnum
		{
			Invalid = -1,
			NULL = 0,
			ClipboardFusion_ItemPinned = 1,
			ClipboardFusion_ItemRecent = 2,
			ClipboardFusion_Macro = 3,
			DisplayFusion_Function = 4,
			DisplayFusion_Trigger = 5,
			FileSeek_SearchProfile = 6,
			iTunesFusion_Device = 7,
			LogFusion_HighlightRule = 8,
			Test = 9,
			VoiceBot_MacroScript = 10,
			VoiceBot_Profile = 11,
		}

		/// <summary>
		/// Sent as a number in the compression headers; the accepted modes are combined.
		/// </summary>
		[Flags]
		public enum BFAPICompressionModesEnum
		{
			None = 0,
			GZIP = 1,
			ZIP = 2,
		}

		/// <summary>
		/// LIVE is the default.
		/// </summary>
		public enum BFAPIForceTargetServerModeEnum
		{
			LIVE = 0,
			DEV = 1,
			LOCAL = 2,
		}

		/// <summary>
		/// The product lists of BFProducts.GetProducts, combined.
		/// </summary>
		[Flags]
		public enum BFProductListModeEnum
		{
			None = 0,
			CSharpDesktopAppsFree = 1,
			CSharpDesktopAppsPaid = 2,
			CSharpConsoleFree = 4,
			NativeConsoleFree = 8,
			HostedWebApps = 16,
			RetiredApps = 32,
			InternalApps = 64,
			NullValue = 128,
		}

		/// <summary>
		/// How much BFLog writes; a level above the setting is skipped.
		/// </summary>
		public enum BFLogLevelEnum
		{
			L0_None = 0,
			L1_Important = 1,
			L2_Detailed = 2,
			L3_All = 3,
		}

		/// <summary>
		/// The kind of a log line.
		/// </summary>
		public enum BFLogModeEnum
		{
			Info = 0,
			Warn = 1,
			Fail = 2,
		}

		/// <summary>
		/// How the JSON writers lay out their text.
		/// </summary>
		public enum BFJSONWriterFormattingEnum
		{
			Minified = 0,
			PlainSingleLine = 1,
			UseIndentingAndNewLines = 2,
		}

		/// <summary>
		/// License key types.
		/// </summary>
		public enum BFLicenseKeyTypeEnum
		{
			NULL = 0,
			StandardLicense = 1,
			PersonalLicense = 2,
			SiteLicense = 3,
			EnterpriseLicense = 4,
			Steam = 5,
		}

		/// <summary>
		/// Orientation of a size.
		/// </summary>
		public enum BFOrientationEnum
		{
			Square = 0,
			Landscape = 1,
			Portrait = 2,
		}

		/// <summary>
		/// Language of a script.
		/// </summary>
		public enum BFCodeLanguageEnum
		{
			CSharp = 0,
			VBNet = 1,
		}

		/// <summary>
		/// Where BFFormat.FormatVersionBF shows a version.
		/// </summary>
		public enum BFVersionFormatEnum
		{
			CurrentVersion = 0,
			DownloadPage = 1,
			Filename = 2,
		}

		/// <summary>
		/// Secure: the normal certificate checks.
		/// </summary>
		public enum BFWebClientCertificateModeEnum
		{
			Secure = 0,
		}

		/// <summary>
		/// Events sent to App Center.
		/// </summary>
		public enum AppCenterAnalyticsEventsEnum
		{
			PushReceived = 0,
		}

		/// <summary>
		/// What a BFCacheSingleValue getter did.
		/// </summary>
		public enum BFCacheSingleValueEnum
		{
		}

		/// <summary>
		/// Why a window counts as full screen.
		/// </summary>
		public enum BFFullScreenReasonEnum
		{
		}

		/// <summary>
		/// Which side of the screen is up.
		/// </summary>
		public enum BFMonitorOrientationEnum
		{
			PortraitTop = 0,
			PortraitBottom = 1,
			LandscapeLeft = 2,
			LandscapeRight = 3,
		}

		/// <summary>
		/// Notification channels; the name is the channel id.
		/// </summary>
		public enum BFPushNotificationChannelEnum
		{
			DeviceDisconnected = 0,
		}

		/// <summary>
		/// Window styles.
		/// </summary>
		[Flags]
		public enum BFWindowStyle
		{
		}

		/// <summary>
		/// Extended window styles.
		/// </summary>
		[Flags]
		public enum BFWindowStyleEx
		{
		}
	}
}
