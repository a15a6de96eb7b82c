/*
 * Extension methods for enums nested in BFPublicEnums. For product IDs there is a fixed membership
 * test and three name lookups that forward to BFProducts. For the two window-style flag enums
 * there are typed wrappers over Enum.HasFlag. For API app IDs, GetDisplayName maps each value to a
 * label of the form "Product (Platform, ...)", and two helpers split that label at its first "("
 * into the product part and the bracketed part. Because both helpers call GetDisplayName first,
 * any app ID it does not handle makes them throw too.
 */
using ElvoRio;
using System;
using System.Xml.Serialization;

namespace ElvoRio
{
	/// <summary>
	/// Extension methods for BFPublicEnums managment.
	/// </summary>
	public static class ExtensionPublicEnums
	{
		#region BFProductID

		/// <summary>
		/// Returns true for exactly the seven product IDs in the case list below. Every other value
		/// falls through to false, so a product must be named here to count as listed.
		/// </summary>
		public static bool IsProductListedOnWinGet( this BFPublicEnums.BFProductID productID )
		{
			switch( productID )
			{
				case BFPublicEnums.BFProductID.ClipboardFusion:
				case BFPublicEnums.BFProductID.DisplayFusion:
				case BFPublicEnums.BFProductID.FileSeek:
				case BFPublicEnums.BFProductID.LogFusion:
				case BFPublicEnums.BFProductID.TrayStatus:
				case BFPublicEnums.BFProductID.VoiceBot:
				case BFPublicEnums.BFProductID.WindowInspector:
					return true;
			}
			return false;
		}

		/// <summary>
		/// This forwarder and the two below let callers write productID.GetProductNameCode() and
		/// similar. Each result is whatever the matching BFProducts method returns for that ID,
		/// with nothing added here.
		/// </summary>
		public static string GetProductNameCode( this BFPublicEnums.BFProductID productID )
		{
			return BFProducts.GetProductNameCode( productID );
		}

		public static string GetProductNameData( this BFPublicEnums.BFProductID productID )
		{
			return BFProducts.GetProductNameData( productID );
		}

		public static string GetProductNameDisplay( this BFPublicEnums.BFProductID productID )
		{
			return BFProducts.GetProductNameDisplay( productID );
		}

		#endregion

		#region BFWindowStyle

		/// <summary>
		/// Enum.HasFlag is true when every bit set in flag is also set in style, so a zero flag
		/// always gives true. The typed parameter stops a value of another enum type from being
		/// passed as the flag.
		/// </summary>
		public static bool HasFlagTyped( this BFPublicEnums.BFWindowStyle style, BFPublicEnums.BFWindowStyle flag )
		{
			return style.HasFlag( flag );
		}

		#endregion

		#region BFWindowStyleEx

		/// <summary>
		/// Same check as the BFWindowStyle overload, applied to the extended style flags.
		/// </summary>
		public static bool HasFlagTyped( this BFPublicEnums.BFWindowStyleEx styleEx, BFPublicEnums.BFWindowStyleEx flag )
		{
			return styleEx.HasFlag( flag );
		}

		#endregion

		#region BFAPIAppID

		/// <summary>
		/// Returns the qualifier inside the parentheses of the display name. For example,
		/// "CheckCentral (Google Android, Modern, App Center)" has "(" at 13, so the substring
		/// starts at 14 and ends with ")". Trimming then gives "Google Android, Modern, App
		/// Center".
		/// </summary>
		public static string GetDisplayNameWithoutProductNamePrefix( this BFPublicEnums.BFAPIAppIDEnum appID )
		{
			string name = appID.GetDisplayName();
			int index = name.IndexOfOrdinalIgnoreCase( "(", 0 );
			// A label with no "(", such as "Null" or "Test", is not cut, so the whole label comes
			// back. A "(" at position 0 is not cut either.
			if( index > 0 )
			{
				name = name.Substring( index + 1, name.Length - index - 1 );
			}
			// The first Trim stops trailing spaces from hiding the ")". TrimEnd removes every
			// trailing ")", not only one, and the last Trim drops any space left before them.
			return name.Trim().TrimEnd( ')' ).Trim(); // Remove trailing ")".
		}

		/// <summary>
		/// Returns the text before the first "(". For example, "CloudShow Manager (Apple iOS, Azure
		/// Hub)" has "(" at 18, so Substring(0, 18) is "CloudShow Manager " and Trim gives
		/// "CloudShow Manager".
		/// </summary>
		public static string GetDisplayNameProductNameOnly( this BFPublicEnums.BFAPIAppIDEnum appID )
		{
			string name = appID.GetDisplayName();
			// When there is no "(" the label is kept whole, so "Test" returns "Test". That makes
			// this method and GetDisplayNameWithoutProductNamePrefix give the same result for such
			// IDs.
			int index = name.IndexOfOrdinalIgnoreCase( "(", 0 );
			if( index > 0 )
			{
				name = name.Substring( 0, index );
			}
			return name.Trim();
		}

		/// <summary>
		/// Labels are written out here and are not always formed from the enum names. The split
		/// helpers depend on the "Product (qualifier)" shape, so a new label should keep its
		/// qualifier in one pair of parentheses after the product name.
		/// </summary>
		public static string GetDisplayName( this BFPublicEnums.BFAPIAppIDEnum appID )
		{
			switch( appID )
			{
				// NULL and Test are the only labels without parentheses, and the split helpers
				// return them whole.
				case BFPublicEnums.BFAPIAppIDEnum.NULL: return "Null";
				case BFPublicEnums.BFAPIAppIDEnum.Test: return "Test";
				case BFPublicEnums.BFAPIAppIDEnum.ASPNETViewStateHelper_Windows: return "ASP.NET ViewState Helper (Windows)";
				case BFPublicEnums.BFAPIAppIDEnum.CheckCentral_Native_GoogleAndroid: return "CheckCentral (Google Android)";
				case BFPublicEnums.BFAPIAppIDEnum.CheckCentral_Native_AppleiOS: return "CheckCentral (Apple iOS)";
				case BFPublicEnums.BFAPIAppIDEnum.CheckCentral_Native_WindowsUWP: return "CheckCentral (Windows UWP)";
				case BFPublicEnums.BFAPIAppIDEnum.CheckCentral_Online: return "CheckCentral (Online)";
				case BFPublicEnums.BFAPIAppIDEnum.CheckCentral_ChromeExtension: return "CheckCentral (Chrome Extension)";
				case BFPublicEnums.BFAPIAppIDEnum.CheckCentral_CustomerAPI: return "CheckCentral (Customer API)";
				case BFPublicEnums.BFAPIAppIDEnum.CheckCentral_Xamarin_GoogleAndroid_AppCenter: return "CheckCentral (Google Android, Modern, App Center)";
				case BFPublicEnums.BFAPIAppIDEnum.CheckCentral_Xamarin_AmazonFireTV_ADM: return "CheckCentral (Amazon Fire TV, Modern, ADM)";
				case BFPublicEnums.BFAPIAppIDEnum.CheckCentral_Xamarin_AppleiOS_AppCenter: return "CheckCentral (Apple iOS, Modern, App Center)";
				case BFPublicEnums.BFAPIAppIDEnum.CheckCentral_Xamarin_WindowsUWP_AppCenter: return "CheckCentral (Windows UWP, Modern, App Center)";
				case BFPublicEnums.BFAPIAppIDEnum.CheckCentral_Xamarin_GoogleAndroid_Firebase: return "CheckCentral (Google Android, Modern, Firebase)";
				case BFPublicEnums.BFAPIAppIDEnum.CheckCentral_Xamarin_GoogleAndroid_AzureHub: return "CheckCentral (Google Android, Modern, Azure Hub)";
				case BFPublicEnums.BFAPIAppIDEnum.CheckCentral_Xamarin_AmazonFireTV_AzureHub: return "CheckCentral (Amazon Fire TV, Modern, Azure Hub)";
				case BFPublicEnums.BFAPIAppIDEnum.CheckCentral_Xamarin_AppleiOS_AzureHub: return "CheckCentral (Apple iOS, Modern, Azure Hub)";
				case BFPublicEnums.BFAPIAppIDEnum.CheckCentral_Xamarin_WindowsUWP_AzureHub: return "CheckCentral (Windows UWP, Modern, Azure Hub)";
				case BFPublicEnums.BFAPIAppIDEnum.ClipboardFusion_Native_GoogleAndroid: return "ClipboardFusion (Google Android)";
				case BFPublicEnums.BFAPIAppIDEnum.ClipboardFusion_ChromeExtension: return "ClipboardFusion (Chrome Extension)";
				case BFPublicEnums.BFAPIAppIDEnum.ClipboardFusion_Native_AppleiOS: return "ClipboardFusion (Apple iOS)";
				case BFPublicEnums.BFAPIAppIDEnum.ClipboardFusion_Native_AppleMacOS: return "ClipboardFusion (Apple MacOS)";
				case BFPublicEnums.BFAPIAppIDEnum.ClipboardFusion_Native_Linux: return "ClipboardFusion (Linux)";
				case BFPublicEnums.BFAPIAppIDEnum.ClipboardFusion_Online: return "ClipboardFusion (Online)";
				case BFPublicEnums.BFAPIAppIDEnum.ClipboardFusion_Native_Windows: return "ClipboardFusion (Windows)";
				case BFPublicEnums.BFAPIAppIDEnum.ClipboardFusion_Native_WindowsUWP: return "ClipboardFusion (Windows UWP)";
				case BFPublicEnums.BFAPIAppIDEnum.ClipboardFusion_Xamarin_GoogleAndroid_AzureHub: return "ClipboardFusion (Google Android, Modern, Azure Hub)";
				case BFPublicEnums.BFAPIAppIDEnum.ClipboardFusion_Xamarin_AmazonFireTV_AzureHub: return "ClipboardFusion (Amazon Fire TV, Modern, Azure Hub)";
				case BFPublicEnums.BFAPIAppIDEnum.ClipboardFusion_Xamarin_AppleiOS_AzureHub: return "ClipboardFusion (Apple iOS, Modern, Azure Hub)";
				case BFPublicEnums.BFAPIAppIDEnum.ClipboardFusion_Xamarin_WindowsUWP_AzureHub: return "ClipboardFusion (Windows UWP, Modern, Azure Hub)";
				// The label says "Windows Native" although the enum name ends in WindowsDotNet.
				case BFPublicEnums.BFAPIAppIDEnum.CloudShow_WindowsDotNet: return "CloudShow (Windows Native)";
				case BFPublicEnums.BFAPIAppIDEnum.CloudShow_Native_GoogleAndroid: return "CloudShow (Google Android)";
				case BFPublicEnums.BFAPIAppIDEnum.CloudShow_Native_GoogleAndroidTV: return "CloudShow (Google Android TV)";
				case BFPublicEnums.BFAPIAppIDEnum.CloudShow_Native_GoogleChromeOS: return "CloudShow (Google Chrome OS)";
				case BFPublicEnums.BFAPIAppIDEnum.CloudShow_Template: return "CloudShow (Template)";
				case BFPublicEnums.BFAPIAppIDEnum.CloudShow_Native_AmazonFireTV_ADM: return "CloudShow (Amazon Fire TV, ADM)";
				case BFPublicEnums.BFAPIAppIDEnum.CloudShow_Native_AppleiOS: return "CloudShow (Apple iOS)";
				case BFPublicEnums.BFAPIAppIDEnum.CloudShow_Xamarin_GoogleAndroid_AzureHub: return "CloudShow (Google Android, Modern, Azure Hub)";
				case BFPublicEnums.BFAPIAppIDEnum.CloudShow_Xamarin_GoogleAndroidTV_AzureHub: return "CloudShow (Google Android TV, Modern, Azure Hub)";
				case BFPublicEnums.BFAPIAppIDEnum.CloudShow_Xamarin_GoogleChromeOS_AzureHub: return "CloudShow (Google Chrome OS, Modern, Azure Hub)";
				case BFPublicEnums.BFAPIAppIDEnum.CloudShow_Xamarin_AmazonFireTV_AzureHub: return "CloudShow (Amazon Fire TV, Modern, Azure Hub)";
				case BFPublicEnums.BFAPIAppIDEnum.CloudShow_Xamarin_AppleiOS_AzureHub: return "CloudShow (Apple iOS, Modern, Azure Hub)";
				case BFPublicEnums.BFAPIAppIDEnum.CloudShow_Xamarin_WindowsUWP_AzureHub: return "CloudShow (Windows UWP, Modern, Azure Hub)";
				case BFPublicEnums.BFAPIAppIDEnum.CloudShow_Xamarin_AppleMacOS_Unknown: return "CloudShow (Apple MacOS, Modern, Unknown)";
				case BFPublicEnums.BFAPIAppIDEnum.CloudShow_Xamarin_Linux_Unknown: return "CloudShow (Linux, Modern, Unknown)";
				case BFPublicEnums.BFAPIAppIDEnum.CloudShow_WebClient_SignalR: return "CloudShow (Web Client, SignalR)";
				case BFPublicEnums.BFAPIAppIDEnum.CloudShow_APIGetFileContent: return "CloudShow (APIGetFileContent)";
				case BFPublicEnums.BFAPIAppIDEnum.CloudShow_CustomerAPI: return "CloudShow (Customer API)";
				// CloudShow Manager labels contain a space, so the product part returned by
				// GetDisplayNameProductNameOnly is two words.
				case BFPublicEnums.BFAPIAppIDEnum.CloudShowManager_Xamarin_GoogleAndroid_AzureHub: return "CloudShow Manager (Google Android, Azure Hub)";
				case BFPublicEnums.BFAPIAppIDEnum.CloudShowManager_Xamarin_AppleiOS_AzureHub: return "CloudShow Manager (Apple iOS, Azure Hub)";
				case BFPublicEnums.BFAPIAppIDEnum.CloudShowManager_Xamarin_WindowsUWP_AzureHub: return "CloudShow Manager (Windows UWP, Azure Hub)";
				case BFPublicEnums.BFAPIAppIDEnum.CloudShowManager_Xamarin_AmazonFire_AzureHub: return "CloudShow Manager (Amazon Fire, Azure Hub)";
				case BFPublicEnums.BFAPIAppIDEnum.DisplayFusion_Windows: return "DisplayFusion (Windows)";
				case BFPublicEnums.BFAPIAppIDEnum.FileSeek_Windows: return "FileSeek (Windows)";
				case BFPublicEnums.BFAPIAppIDEnum.HashTools_Windows: return "HashTools (Windows)";
				case BFPublicEnums.BFAPIAppIDEnum.iTunesFusion_Windows: return "iTunesFusion (Windows)";
				case BFPublicEnums.BFAPIAppIDEnum.LockPic_WindowsUWP: return "LockPic (Windows UWP)";
				case BFPublicEnums.BFAPIAppIDEnum.LockPic_WindowsPhone8: return "LockPic (Windows Phone 8)";
				case BFPublicEnums.BFAPIAppIDEnum.LogFusion_Windows: return "LogFusion (Windows)";
				case BFPublicEnums.BFAPIAppIDEnum.TrayStatus_Windows: return "TrayStatus (Windows)";
				case BFPublicEnums.BFAPIAppIDEnum.VoiceBot_Windows: return "VoiceBot (Windows)";
				case BFPublicEnums.BFAPIAppIDEnum.WallpaperFusion_GoogleAndroid: return "WallpaperFusion (Google Android)";
				case BFPublicEnums.BFAPIAppIDEnum.WallpaperFusion_AppleiOS: return "WallpaperFusion (Apple iOS)";
				case BFPublicEnums.BFAPIAppIDEnum.WallpaperFusionCats_Android: return "WallpaperFusion Cats (Android)";
				case BFPublicEnums.BFAPIAppIDEnum.WallpaperFusionDogs_Android: return "WallpaperFusion Dogs (Android)";
				case BFPublicEnums.BFAPIAppIDEnum.WallpaperFusionMacro_Android: return "WallpaperFusion Macro (Android)";
				case BFPublicEnums.BFAPIAppIDEnum.WallpaperFusionAbstract_Android: return "WallpaperFusion Abstract (Android)";
				case BFPublicEnums.BFAPIAppIDEnum.WallpaperFusionTimeOfDay_Android: return "WallpaperFusion Time-of-Day (Android)";
				case BFPublicEnums.BFAPIAppIDEnum.WallpaperFusionWeather_Android: return "WallpaperFusion Weather (Android)";
				// Every WallpaperFusionPuzzles_* value is labelled "JigsawMania", so the product
				// name shown differs from the enum prefix.
				case BFPublicEnums.BFAPIAppIDEnum.WallpaperFusionPuzzles_Generic: return "JigsawMania (Generic)";
				case BFPublicEnums.BFAPIAppIDEnum.WallpaperFusionPuzzles_GoogleAndroid: return "JigsawMania (Google Android)";
				case BFPublicEnums.BFAPIAppIDEnum.WallpaperFusionPuzzles_AppleiOS: return "JigsawMania (Apple iOS)";
				case BFPublicEnums.BFAPIAppIDEnum.WallpaperFusionPuzzles_WindowsUWP: return "JigsawMania (Windows UWP)";
				case BFPublicEnums.BFAPIAppIDEnum.WallpaperFusionPuzzles_WebPlayer: return "JigsawMania (Web Player)";
				case BFPublicEnums.BFAPIAppIDEnum.WallpaperFusionPuzzles_Windows: return "JigsawMania (Windows)";
				case BFPublicEnums.BFAPIAppIDEnum.WallpaperFusionPuzzles_Linux: return "JigsawMania (Linux)";
				case BFPublicEnums.BFAPIAppIDEnum.WallpaperFusionPuzzles_AppleMacOS: return "JigsawMania (Apple MacOS)";
				case BFPublicEnums.BFAPIAppIDEnum.Website_WallpaperFusion: return "Website (WallpaperFusion)";
				case BFPublicEnums.BFAPIAppIDEnum.Website_WallpaperFusion_APITest: return "Website (WallpaperFusion APITest)";
				// The label inserts a space ("Window Inspector") that the enum name does not have.
				case BFPublicEnums.BFAPIAppIDEnum.WindowInspector_Windows: return "Window Inspector (Windows)";
				default:
					// Any value without a case throws instead of returning a fallback. This
					// includes an integer cast to the enum that matches no member, whose
					// ToString() is its number. The exception reaches callers of both split
					// helpers.
					throw new Exception( "Unknown AppID [GetDisplayName]: " + appID.ToString() );
			}
		}

		#endregion
	}
}
