/*
 * Fixed identifiers and settings for the app: the main and sub product IDs, account and store web
 * addresses, the package name and label, the primary assembly namespace and two build flags.
 * Constants adds nothing to ConstantsBASE and only calls its constructor.
 */
using ElvoRio;
using System.Reflection;

namespace Common
{
	[Obfuscation(Feature = "stringencryption", Exclude = true, ApplyToMembers = true)]
	public class Constants : ConstantsBASE
    {
		public Constants() : base()
		{
		}
	}

	[Obfuscation(Feature = "stringencryption", Exclude = true, ApplyToMembers = true)]
	public class ConstantsBASE
	{
		public const BFPublicEnums.BFProductID ProductID_MainProduct = BFPublicEnums.BFProductID.CloudShow;
		public const BFPublicEnums.BFProductID ProductID_SubProduct = BFPublicEnums.BFProductID.CloudShowManager;
		/// <summary>
		/// Unlike every other member this is a static field, not a const, so it can be assigned at
		/// run time; BuildApiRequestWithSavedUserAuthAsyncTHROWS reads it for each request it
		/// builds.
		/// </summary>
		public static BFPublicEnums.BFAPIAppIDEnum AppID;

		public const string URL_AccountCreate = "https://signage.example/Account/Create/";
		public const string URL_PasswordReset = "https://signage.example/Account/PasswordReset/";
		public const string URL_AmazonAppStoreProduct = "https://www.amazon.com/gp/product/B07YDZWVTF";

		public const string PackageNameBase = "com.pelrora.cloudshowmanager";
		public const string PackageLabel = "CloudShow Manager";
		public const string AssemblyPrimaryNamespace = "CloudShowManager"; 
		public const bool IsDebuggable = false;
		public const bool SetMainLauncher = true; 
	}

}
