/*
 * Maps each BFProductID value to catalog facts: which listing groups it belongs to, which license
 * types and features apply, and its display name, data name, short code, two-part split name and
 * tagline. GetProducts is the hub. It turns a combination of BFProductListModeEnum flags into a
 * deduplicated list sorted by name, and the preset getters and several Is/Has predicates are thin
 * wrappers that build such a list and test membership. The name methods are long if-chains that
 * throw for any ID they do not list, so a new enum member has to be added to every chain that can
 * reach it. Three internal static fields hold process-wide override state, and a non-empty display
 * override also changes the data name, some short codes and prefixed taglines, because those
 * methods call GetProductNameDisplay.
 */
using System;
using System.Collections.Generic;

namespace ElvoRio
{
	/// <summary>
	/// Static and stateless apart from the three OVERRIDE fields further down; every list it
	/// returns is freshly built, so callers may modify it without affecting later calls.
	/// </summary>
	public static class BFProducts
	{
		#region ProductIDs

		/// <summary>
		/// Returns whatever BFEnums yields for the whole enum, with no filtering, so internal,
		/// retired and NULL IDs all appear; the attribute message spells out where it must not be
		/// used.
		/// </summary>
		[Obsolete("DO NOT USE THIS FOR ANY CUSTOMER-FACING PAGES! This includes obsolete, test, prototype and public products.")]
		public static List<BFPublicEnums.BFProductID> GetProductsAllDONOTUSE()
		{
			return BFEnums<BFPublicEnums.BFProductID>.GetNamesSortedByName();
		}

		/// <summary>
		/// Public preset: the five shipping groups only, so NULL, retired and internal IDs are left
		/// out.
		/// </summary>
		public static List<BFPublicEnums.BFProductID> GetProductsAllPublic()
		{
			return GetProducts(BFPublicEnums.BFProductListModeEnum.CSharpDesktopAppsFree |
							   BFPublicEnums.BFProductListModeEnum.CSharpDesktopAppsPaid |
							   BFPublicEnums.BFProductListModeEnum.CSharpConsoleFree |
							   BFPublicEnums.BFProductListModeEnum.NativeConsoleFree |
							   BFPublicEnums.BFProductListModeEnum.HostedWebApps);
		}

		/// <summary>
		/// Same as GetProductsAllPublic plus the NullValue flag, which adds BFProductID.NULL to the
		/// list; the final sort places it among the other IDs by its name "NULL".
		/// </summary>
		public static List<BFPublicEnums.BFProductID> GetProductsAllPublicWithBFS()
		{
			return GetProducts(BFPublicEnums.BFProductListModeEnum.CSharpDesktopAppsFree |
							   BFPublicEnums.BFProductListModeEnum.CSharpDesktopAppsPaid |
							   BFPublicEnums.BFProductListModeEnum.CSharpConsoleFree |
							   BFPublicEnums.BFProductListModeEnum.NativeConsoleFree |
							   BFPublicEnums.BFProductListModeEnum.HostedWebApps |
							   BFPublicEnums.BFProductListModeEnum.NullValue);
		}

		/// <summary>
		/// Widest public preset: adds every retired ID on top of GetProductsAllPublicWithBFS, while
		/// InternalApps is still left out, so no DONOTUSE_ ID is returned.
		/// </summary>
		public static List<BFPublicEnums.BFProductID> GetProductsAllPublicWithBFSAndRetired()
		{
			return GetProducts(BFPublicEnums.BFProductListModeEnum.CSharpDesktopAppsFree |
							   BFPublicEnums.BFProductListModeEnum.CSharpDesktopAppsPaid |
							   BFPublicEnums.BFProductListModeEnum.CSharpConsoleFree |
							   BFPublicEnums.BFProductListModeEnum.NativeConsoleFree |
							   BFPublicEnums.BFProductListModeEnum.HostedWebApps |
							   BFPublicEnums.BFProductListModeEnum.RetiredApps |
							   BFPublicEnums.BFProductListModeEnum.NullValue);
		}

		/// <summary>
		/// Builds a product list from a flag combination: each group flag that is fully present in
		/// mode contributes its hard-coded IDs through GetProductsWorker, and the result is then
		/// sorted by enum name. Groups are checked independently, so combining flags unions their
		/// members, and a mode with none of the checked flags set adds nothing and yields an empty
		/// list.
		/// </summary>
		public static List<BFPublicEnums.BFProductID> GetProducts(BFPublicEnums.BFProductListModeEnum mode)
		{
			List<BFPublicEnums.BFProductID> products = new List<BFPublicEnums.BFProductID>();

			// The (mode & flag) == flag test requires every bit of the flag to be set, so the test
			// stays correct even for a flag value made up of several bits.
			if ((mode & BFPublicEnums.BFProductListModeEnum.CSharpDesktopAppsFree) == BFPublicEnums.BFProductListModeEnum.CSharpDesktopAppsFree)
			{
				GetProductsWorker(products, BFPublicEnums.BFProductID.HashTools);
				GetProductsWorker(products, BFPublicEnums.BFProductID.WindowInspector);
			}

			if ((mode & BFPublicEnums.BFProductListModeEnum.CSharpDesktopAppsPaid) == BFPublicEnums.BFProductListModeEnum.CSharpDesktopAppsPaid)
			{
				GetProductsWorker(products, BFPublicEnums.BFProductID.ClipboardFusion);
				GetProductsWorker(products, BFPublicEnums.BFProductID.DisplayFusion);
				GetProductsWorker(products, BFPublicEnums.BFProductID.FileSeek);
				GetProductsWorker(products, BFPublicEnums.BFProductID.LogFusion);
				GetProductsWorker(products, BFPublicEnums.BFProductID.TrayStatus);
				GetProductsWorker(products, BFPublicEnums.BFProductID.VoiceBot);
			}

			if ((mode & BFPublicEnums.BFProductListModeEnum.CSharpConsoleFree) == BFPublicEnums.BFProductListModeEnum.CSharpConsoleFree)
			{
				GetProductsWorker(products, BFPublicEnums.BFProductID.ShellSend);
			}

			if ((mode & BFPublicEnums.BFProductListModeEnum.NativeConsoleFree) == BFPublicEnums.BFProductListModeEnum.NativeConsoleFree)
			{
				GetProductsWorker(products, BFPublicEnums.BFProductID.NotepadReplacer);
			}

			if ((mode & BFPublicEnums.BFProductListModeEnum.HostedWebApps) == BFPublicEnums.BFProductListModeEnum.HostedWebApps)
			{
				GetProductsWorker(products, BFPublicEnums.BFProductID.CheckCentral);
				GetProductsWorker(products, BFPublicEnums.BFProductID.CloudShow);
				GetProductsWorker(products, BFPublicEnums.BFProductID.OnlineBase64Decoder);
				GetProductsWorker(products, BFPublicEnums.BFProductID.OnlineBase64Encoder);
				GetProductsWorker(products, BFPublicEnums.BFProductID.OnlineJSONFormatter);
				GetProductsWorker(products, BFPublicEnums.BFProductID.WallpaperFusion);
			}

			// Retired IDs are not listed by hand; they are found by scanning the whole enum for
			// the RETIRED_ name prefix, so adding a new RETIRED_ member puts it in this group
			// automatically.
			if ((mode & BFPublicEnums.BFProductListModeEnum.RetiredApps) == BFPublicEnums.BFProductListModeEnum.RetiredApps)
			{
				foreach (BFPublicEnums.BFProductID productID in BFEnums<BFPublicEnums.BFProductID>.GetNamesSortedByName())
				{
					if (ProductIsRetired(productID))
					{
						GetProductsWorker(products, productID);
					}
				}
			}

			// Only this flag adds DONOTUSE_ IDs, and none of the public presets above set it. It
			// adds twelve of the internal IDs, while other DONOTUSE_ members that
			// GetProductNameDisplay knows are not listed here.
			if ((mode & BFPublicEnums.BFProductListModeEnum.InternalApps) == BFPublicEnums.BFProductListModeEnum.InternalApps)
			{
				GetProductsWorker(products, BFPublicEnums.BFProductID.DONOTUSE_LMAdmin_DONOTUSE);
				GetProductsWorker(products, BFPublicEnums.BFProductID.DONOTUSE_LMTest_DONOTUSE);
				GetProductsWorker(products, BFPublicEnums.BFProductID.DONOTUSE_BFConfuserEx_DONOTUSE);
				GetProductsWorker(products, BFPublicEnums.BFProductID.DONOTUSE_BFCustomerTest_DONOTUSE);
				GetProductsWorker(products, BFPublicEnums.BFProductID.DONOTUSE_BFImageCropper_DONOTUSE);
				GetProductsWorker(products, BFPublicEnums.BFProductID.DONOTUSE_BFResourceFinder_DONOTUSE);
				GetProductsWorker(products, BFPublicEnums.BFProductID.DONOTUSE_BFScreenZoom_DONOTUSE);
				GetProductsWorker(products, BFPublicEnums.BFProductID.DONOTUSE_BFSecure_DONOTUSE);
				GetProductsWorker(products, BFPublicEnums.BFProductID.DONOTUSE_BFSysInfo_DONOTUSE);
				GetProductsWorker(products, BFPublicEnums.BFProductID.DONOTUSE_BFToolsTest_DONOTUSE);
				GetProductsWorker(products, BFPublicEnums.BFProductID.DONOTUSE_BFToolsWinFormsTest_DONOTUSE);
				GetProductsWorker(products, BFPublicEnums.BFProductID.DONOTUSE_BFWindowZOrder_DONOTUSE);
			}

			// Adds the NULL ID, which the name methods treat as a real entry with its own display
			// name, code and tagline.
			if ((mode & BFPublicEnums.BFProductListModeEnum.NullValue) == BFPublicEnums.BFProductListModeEnum.NullValue)
			{
				GetProductsWorker(products, BFPublicEnums.BFProductID.NULL);
			}

			// The sort discards insertion order, so the result order depends only on enum member
			// names, and the order in which groups or the retired scan add IDs makes no
			// difference.
			products.Sort(SortByProductName);
			return products;
		}

		/// <summary>
		/// Appends productID only if it is not already in the list, so each ID appears at most once
		/// however many flags or scan passes supply it. The check is a linear Contains, which stays
		/// cheap for lists of a few dozen IDs.
		/// </summary>
		private static void GetProductsWorker(List<BFPublicEnums.BFProductID> products, BFPublicEnums.BFProductID productID)
		{
			if (products.Contains(productID))
			{
				return;
			}

			products.Add(productID);
		}

		/// <summary>
		/// Comparison delegate for List.Sort that compares the enum member names from ToString, not
		/// display names. For example, a DONOTUSE_ name sorts by its full text starting with
		/// "DONOTUSE_", not by the readable name GetProductNameDisplay returns.
		/// </summary>
		public static int SortByProductName(BFPublicEnums.BFProductID a, BFPublicEnums.BFProductID b)
		{
			return a.ToString().CompareToOrdinalIgnoreCase(b.ToString());
		}

		/// <summary>
		/// Membership is tested by rebuilding the free-desktop group list on every call, so the
		/// answer always matches the list in GetProducts; it is true only for the two IDs added
		/// under CSharpDesktopAppsFree.
		/// </summary>
		public static bool ProductIsCSharpDesktopAppFree(BFPublicEnums.BFProductID productID)
		{
			return BFProducts.GetProducts(BFPublicEnums.BFProductListModeEnum.CSharpDesktopAppsFree).Contains(productID);
		}

		/// <summary>
		/// Same approach as the free check, using the six IDs added under CSharpDesktopAppsPaid.
		/// </summary>
		public static bool ProductIsCSharpDesktopAppPaid(BFPublicEnums.BFProductID productID)
		{
			return BFProducts.GetProducts(BFPublicEnums.BFProductListModeEnum.CSharpDesktopAppsPaid).Contains(productID);
		}

		/// <summary>
		/// A separate hard-coded list that does not consult GetProducts: it holds the six paid
		/// desktop IDs plus one internal WinForms test ID. Adding a paid product to GetProducts
		/// does not change this result, so both lists need updating together.
		/// </summary>
		public static bool ProductIsTranslated(BFPublicEnums.BFProductID productID)
		{
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFToolsWinFormsTest_DONOTUSE ||
				productID == BFPublicEnums.BFProductID.ClipboardFusion ||
				productID == BFPublicEnums.BFProductID.DisplayFusion ||
				productID == BFPublicEnums.BFProductID.FileSeek ||
				productID == BFPublicEnums.BFProductID.LogFusion ||
				productID == BFPublicEnums.BFProductID.TrayStatus ||
				productID == BFPublicEnums.BFProductID.VoiceBot)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Checked case-insensitively at the start of the enum name by ProductIsRetired and
		/// BuildProductNameDisplaySplit, so every RETIRED_ member counts as retired with no list to
		/// maintain.
		/// </summary>
		public const string RetiredProductPrefix = "RETIRED_";
		public const string RetiredProductSuffix = "_RETIRED";

		/// <summary>
		/// True only when the enum name begins with RETIRED_, ignoring case; NULL and DONOTUSE_
		/// names return false.
		/// </summary>
		public static bool ProductIsRetired(BFPublicEnums.BFProductID productID)
		{
			return productID.ToString().StartsWithOrdinalIgnoreCase(RetiredProductPrefix);
		}

		/// <summary>
		/// CloudShow is the one hosted ID treated specially; apart from it, the result is
		/// membership in the combined free and paid desktop groups, eight IDs in all, rebuilt
		/// through GetProducts on each call.
		/// </summary>
		public static bool ProductHasAdvancedSettings(BFPublicEnums.BFProductID productID)
		{
			if (productID == BFPublicEnums.BFProductID.CloudShow)
			{
				return true;
			}

			return GetProducts(BFPublicEnums.BFProductListModeEnum.CSharpDesktopAppsFree | BFPublicEnums.BFProductListModeEnum.CSharpDesktopAppsPaid).Contains(productID);
		}

		/// <summary>
		/// Passes true for throwing, but the StandardLicense branch below always returns before the
		/// throw is reached, so this call returns true or false and never throws.
		/// </summary>
		public static bool ProductUsesStandardLicenseTypes(BFPublicEnums.BFProductID productID)
		{
			return BFProducts.ProductHasGivenLicenseType(productID, BFPublicEnums.BFLicenseKeyTypeEnum.StandardLicense, true);
		}

		/// <summary>
		/// Hard-coded list of three IDs; any other ID, including NULL and internal ones, returns
		/// false.
		/// </summary>
		public static bool ProductUsesScripting(BFPublicEnums.BFProductID productID)
		{
			return productID == BFPublicEnums.BFProductID.ClipboardFusion ||
				   productID == BFPublicEnums.BFProductID.DisplayFusion ||
				   productID == BFPublicEnums.BFProductID.VoiceBot;
		}

		/// <summary>
		/// Answers per license type with hard-coded ID lists. Standard and Personal share the same
		/// seven IDs, including one retired ID; Site and Enterprise share six, without that retired
		/// ID; Steam allows two. The throw depends only on the license type being one of these
		/// five, never on the product: a known type with an unlisted product returns false. For an
		/// unknown type, the flag chooses between throwing and returning false.
		/// </summary>
		public static bool ProductHasGivenLicenseType(BFPublicEnums.BFProductID productID, BFPublicEnums.BFLicenseKeyTypeEnum licenseKeyType, bool throwForUnknownProductAndType)
		{
			if (licenseKeyType == BFPublicEnums.BFLicenseKeyTypeEnum.StandardLicense)
			{
				return productID == BFPublicEnums.BFProductID.ClipboardFusion ||
					   productID == BFPublicEnums.BFProductID.DisplayFusion ||
					   productID == BFPublicEnums.BFProductID.FileSeek ||
					   productID == BFPublicEnums.BFProductID.RETIRED_iTunesFusion_RETIRED ||
					   productID == BFPublicEnums.BFProductID.LogFusion ||
					   productID == BFPublicEnums.BFProductID.TrayStatus ||
					   productID == BFPublicEnums.BFProductID.VoiceBot;
			}

			if (licenseKeyType == BFPublicEnums.BFLicenseKeyTypeEnum.PersonalLicense)
			{
				return productID == BFPublicEnums.BFProductID.ClipboardFusion ||
					   productID == BFPublicEnums.BFProductID.DisplayFusion ||
					   productID == BFPublicEnums.BFProductID.FileSeek ||
					   productID == BFPublicEnums.BFProductID.RETIRED_iTunesFusion_RETIRED ||
					   productID == BFPublicEnums.BFProductID.LogFusion ||
					   productID == BFPublicEnums.BFProductID.TrayStatus ||
					   productID == BFPublicEnums.BFProductID.VoiceBot;
			}

			if (licenseKeyType == BFPublicEnums.BFLicenseKeyTypeEnum.SiteLicense)
			{
				return productID == BFPublicEnums.BFProductID.ClipboardFusion ||
					   productID == BFPublicEnums.BFProductID.DisplayFusion ||
					   productID == BFPublicEnums.BFProductID.FileSeek ||
					   productID == BFPublicEnums.BFProductID.LogFusion ||
					   productID == BFPublicEnums.BFProductID.TrayStatus ||
					   productID == BFPublicEnums.BFProductID.VoiceBot;
			}

			if (licenseKeyType == BFPublicEnums.BFLicenseKeyTypeEnum.EnterpriseLicense)
			{
				return productID == BFPublicEnums.BFProductID.ClipboardFusion ||
					   productID == BFPublicEnums.BFProductID.DisplayFusion ||
					   productID == BFPublicEnums.BFProductID.FileSeek ||
					   productID == BFPublicEnums.BFProductID.LogFusion ||
					   productID == BFPublicEnums.BFProductID.TrayStatus ||
					   productID == BFPublicEnums.BFProductID.VoiceBot;
			}

			if (licenseKeyType == BFPublicEnums.BFLicenseKeyTypeEnum.Steam)
			{
				return productID == BFPublicEnums.BFProductID.DisplayFusion ||
					   productID == BFPublicEnums.BFProductID.VoiceBot;
			}

			// Reached only when licenseKeyType matched none of the five branches above, whatever
			// productID is.
			if (throwForUnknownProductAndType)
			{
				throw new Exception("Unknown Product and LicenseKeyType: " + productID + ": " + licenseKeyType);
			}

			return false;
		}

		/// <summary>
		/// Splits a product name into two display parts and reports whether it could. Both out
		/// parameters must be assigned on every return path, which is why the false path sets them
		/// to empty strings. An ID that is neither prefixed nor listed below throws, and so does
		/// any public ID missing from the chain.
		/// </summary>
		public static bool BuildProductNameDisplaySplit(BFPublicEnums.BFProductID productID, out string productNamePart1, out string productNamePart2)
		{
			// The prefix checks run first, so internal and retired IDs return false with empty
			// parts and never reach the throw at the end; these checks compare the enum name
			// case-insensitively.
			if (productID.ToString().StartsWithOrdinalIgnoreCase("DONOTUSE_") ||
				productID.ToString().StartsWithOrdinalIgnoreCase(RetiredProductPrefix))
			{
				productNamePart1 = "";
				productNamePart2 = "";
				return false;
			}
			// NULL gets a split of its own, so it returns true and is not treated as an internal
			// ID.
			if (productID == BFPublicEnums.BFProductID.NULL)
			{
				productNamePart1 = "North";
				productNamePart2 = "Wind";
				return true;
			}
			if (productID == BFPublicEnums.BFProductID.CheckCentral)
			{
				productNamePart1 = "Check";
				productNamePart2 = "Central";
				return true;
			}
			if (productID == BFPublicEnums.BFProductID.ClipboardFusion)
			{
				productNamePart1 = "Clipboard";
				productNamePart2 = "Fusion";
				return true;
			}
			if (productID == BFPublicEnums.BFProductID.CloudShow)
			{
				productNamePart1 = "Cloud";
				productNamePart2 = "Show";
				return true;
			}
			if (productID == BFPublicEnums.BFProductID.CloudShowManager)
			{
				productNamePart1 = "CloudShow";
				productNamePart2 = "Manager";
				return true;
			}
			if (productID == BFPublicEnums.BFProductID.DisplayFusion)
			{
				productNamePart1 = "Display";
				productNamePart2 = "Fusion";
				return true;
			}
			if (productID == BFPublicEnums.BFProductID.FileSeek)
			{
				productNamePart1 = "File";
				productNamePart2 = "Seek";
				return true;
			}
			if (productID == BFPublicEnums.BFProductID.HashTools)
			{
				productNamePart1 = "Hash";
				productNamePart2 = "Tools";
				return true;
			}
			if (productID == BFPublicEnums.BFProductID.LogFusion)
			{
				productNamePart1 = "Log";
				productNamePart2 = "Fusion";
				return true;
			}
			if (productID == BFPublicEnums.BFProductID.NotepadReplacer)
			{
				productNamePart1 = "Notepad";
				productNamePart2 = "Replacer";
				return true;
			}
			if (productID == BFPublicEnums.BFProductID.ShellSend)
			{
				productNamePart1 = "Shell";
				productNamePart2 = "Send";
				return true;
			}
			if (productID == BFPublicEnums.BFProductID.TrayStatus)
			{
				productNamePart1 = "Tray";
				productNamePart2 = "Status";
				return true;
			}
			if (productID == BFPublicEnums.BFProductID.VoiceBot)
			{
				productNamePart1 = "Voice";
				productNamePart2 = "Bot";
				return true;
			}
			if (productID == BFPublicEnums.BFProductID.WallpaperFusion)
			{
				productNamePart1 = "Wallpaper";
				productNamePart2 = "Fusion";
				return true;
			}
			if (productID == BFPublicEnums.BFProductID.WindowInspector)
			{
				productNamePart1 = "Window";
				productNamePart2 = "Inspector";
				return true;
			}

			throw new Exception("Unknown Product [BuildProductNameDisplaySplit]: " + productID);
		}

		/// <summary>
		/// Process-wide override state that any code in the assembly can set. While the data or
		/// display override string is non-empty it replaces the matching name for every productID,
		/// and it stays in effect until it is reset to an empty string.
		/// </summary>
		internal static string OVERRIDEProductNameDataDONOTUSE = "";
		internal static string OVERRIDEProductNameDisplayDONOTUSE = "";
		internal static bool OVERRIDEProductHideVersion = false;

		/// <summary>
		/// Returns the readable product name: the display override if it is set, otherwise the
		/// hard-coded name for the ID. Internal, retired and NULL IDs have entries too, so this
		/// chain covers more IDs than the split or code methods; any ID it does not list throws.
		/// GetProductNameData, GetProductNameCode and GetProductTaglineText all call it, so its
		/// entries and its override reach those methods as well.
		/// </summary>
		public static string GetProductNameDisplay(BFPublicEnums.BFProductID productID)
		{
			// Checked before productID is examined, so while an override is set even an ID that
			// would otherwise throw returns the override text.
			if (BFProducts.OVERRIDEProductNameDisplayDONOTUSE.Length > 0)
			{
				return BFProducts.OVERRIDEProductNameDisplayDONOTUSE;
			}

			if (productID == BFPublicEnums.BFProductID.NULL)
			{
				return "PelroRa Software";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_LMAdmin_DONOTUSE)
			{
				return "Admin";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_LMTest_DONOTUSE)
			{
				return "Test";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_LMPelroRaUpdate_DONOTUSE)
			{
				return "PelroRaUpdate";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_LMWallpaperFusionUpdate_DONOTUSE)
			{
				return "WallpaperFusionUpdate";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_LMCheckCentralUpdate_DONOTUSE)
			{
				return "CheckCentralUpdate";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_LMCheckCentralMailServerService_DONOTUSE)
			{
				return "CheckCentralMailServerService";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_LMPushNotificationService_DONOTUSE)
			{
				return "PushNotificationService";
			}
			if (productID == BFPublicEnums.BFProductID.CheckCentral)
			{
				return "CheckCentral";
			}
			if (productID == BFPublicEnums.BFProductID.ClipboardFusion)
			{
				return "ClipboardFusion";
			}
			if (productID == BFPublicEnums.BFProductID.CloudShow)
			{
				return "CloudShow";
			}
			if (productID == BFPublicEnums.BFProductID.CloudShowManager)
			{
				return "CloudShow Manager";
			}
			if (productID == BFPublicEnums.BFProductID.DisplayFusion)
			{
				return "DisplayFusion";
			}
			if (productID == BFPublicEnums.BFProductID.FileSeek)
			{
				return "FileSeek";
			}
			if (productID == BFPublicEnums.BFProductID.HashTools)
			{
				return "HashTools";
			}
			if (productID == BFPublicEnums.BFProductID.LogFusion)
			{
				return "LogFusion";
			}
			if (productID == BFPublicEnums.BFProductID.MediaRenamer)
			{
				return "Media Renamer";
			}
			if (productID == BFPublicEnums.BFProductID.NotepadReplacer)
			{
				return "Notepad Replacer";
			}
			if (productID == BFPublicEnums.BFProductID.OnlineBase64Decoder)
			{
				return "Online Base64 Decoder";
			}
			if (productID == BFPublicEnums.BFProductID.OnlineBase64Encoder)
			{
				return "Online Base64 Encoder";
			}
			if (productID == BFPublicEnums.BFProductID.OnlineJSONFormatter)
			{
				return "Online JSON Formatter";
			}
			if (productID == BFPublicEnums.BFProductID.ShellSend)
			{
				return "ShellSend";
			}
			if (productID == BFPublicEnums.BFProductID.TrayStatus)
			{
				return "TrayStatus";
			}
			if (productID == BFPublicEnums.BFProductID.VoiceBot)
			{
				return "VoiceBot";
			}
			if (productID == BFPublicEnums.BFProductID.WallpaperFusion)
			{
				return "WallpaperFusion";
			}
			if (productID == BFPublicEnums.BFProductID.WindowInspector)
			{
				return "Window Inspector";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_ASPNETViewStateHelper_RETIRED)
			{
				return "ASP.NET ViewState Helper";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_ASPNETViewStateHelperFiddler_RETIRED)
			{
				return "ASP.NET ViewState Helper (Fiddler)";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_G15SpeedFan_RETIRED)
			{
				return "G15 SpeedFan";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_iTunesCOMFix_RETIRED)
			{
				return "iTunes COM Fix";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_iTunesFusion_RETIRED)
			{
				return "iTunesFusion";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_JigsawMania_RETIRED)
			{
				return "JigsawMania";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_LockPic_RETIRED)
			{
				return "LockPic";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_MotionMonitor_RETIRED)
			{
				return "Motion Monitor";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_ShockDraw_RETIRED)
			{
				return "ShockDraw";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_WallpaperFusionMobile_RETIRED)
			{
				return "WallpaperFusion Mobile";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_WebPerformanceMonitor_RETIRED)
			{
				return "Web Performance Monitor";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_WordPressURLRewrite_RETIRED)
			{
				return "WordPress URL Rewrite";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFCodeFix_DONOTUSE)
			{
				return "BFCodeFix";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFConfuserEx_DONOTUSE)
			{
				return "BFConfuserEx";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_ElvoRioTests_DONOTUSE)
			{
				return "ElvoRioTests";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFCustomerTest_DONOTUSE)
			{
				return "BFCustomerTest";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFGitLabAutoSearch_DONOTUSE)
			{
				return "BFGitLabAutoSearch";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFImageCropper_DONOTUSE)
			{
				return "BFImageCropper";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFResourceFinder_DONOTUSE)
			{
				return "BFResourceFinder";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFScreenZoom_DONOTUSE)
			{
				return "BFScreenZoom";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFSecure_DONOTUSE)
			{
				return "BFSecure";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFSetupInstallerEnv_DONOTUSE)
			{
				return "BFSetupInstallerEnv";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFSysInfo_DONOTUSE)
			{
				return "BFSysInfo";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFToolsTest_DONOTUSE)
			{
				return "BFToolsTest";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFToolsWinFormsTest_DONOTUSE)
			{
				return "BFToolsWinFormsTest";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFWebWrapper_DONOTUSE)
			{
				return "BFWebWrapper";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFWindowZOrder_DONOTUSE)
			{
				return "BFWindowZOrder";
			}

			throw new Exception("Unknown ProductID [GetProductNameDisplay]: " + productID);
		}

		/// <summary>
		/// Returns the data override if it is set, otherwise the display name with every colon
		/// removed. For example, a display name of "A: B" would become "A B". Because it falls
		/// through to GetProductNameDisplay, a display override also changes this result while no
		/// data override is set, and an ID unknown to GetProductNameDisplay throws from there.
		/// </summary>
		public static string GetProductNameData(BFPublicEnums.BFProductID productID)
		{
			if (BFProducts.OVERRIDEProductNameDataDONOTUSE.Length > 0)
			{
				return BFProducts.OVERRIDEProductNameDataDONOTUSE;
			}

			return GetProductNameDisplay(productID).Replace(":", "");
		}

		/// <summary>
		/// Returns a short code per ID and does not check either override itself. NULL maps to
		/// "BFS" and the admin ID to "ADM", while internal DONOTUSE_ IDs not listed here, including
		/// the BF-prefixed tool IDs, throw at the end.
		/// </summary>
		public static string GetProductNameCode(BFPublicEnums.BFProductID productID)
		{
			if (productID == BFPublicEnums.BFProductID.NULL)
			{
				return "BFS";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_LMAdmin_DONOTUSE)
			{
				return "ADM";
			}
			// These six internal IDs have no short code of their own and reuse the full display
			// name, for example "Test" for DONOTUSE_LMTest_DONOTUSE. Because that is a call to
			// GetProductNameDisplay, a display override also replaces their code.
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_LMTest_DONOTUSE ||
				productID == BFPublicEnums.BFProductID.DONOTUSE_LMPelroRaUpdate_DONOTUSE ||
				productID == BFPublicEnums.BFProductID.DONOTUSE_LMWallpaperFusionUpdate_DONOTUSE ||
				productID == BFPublicEnums.BFProductID.DONOTUSE_LMCheckCentralUpdate_DONOTUSE ||
				productID == BFPublicEnums.BFProductID.DONOTUSE_LMCheckCentralMailServerService_DONOTUSE ||
				productID == BFPublicEnums.BFProductID.DONOTUSE_LMPushNotificationService_DONOTUSE)
			{
				return GetProductNameDisplay(productID);
			}
			if (productID == BFPublicEnums.BFProductID.CheckCentral)
			{
				return "CC";
			}
			if (productID == BFPublicEnums.BFProductID.ClipboardFusion)
			{
				return "CF";
			}
			if (productID == BFPublicEnums.BFProductID.CloudShow)
			{
				return "CS";
			}
			if (productID == BFPublicEnums.BFProductID.CloudShowManager)
			{
				return "CSM";
			}
			if (productID == BFPublicEnums.BFProductID.DisplayFusion)
			{
				return "DF";
			}
			if (productID == BFPublicEnums.BFProductID.FileSeek)
			{
				return "FS";
			}
			if (productID == BFPublicEnums.BFProductID.HashTools)
			{
				return "HT";
			}
			if (productID == BFPublicEnums.BFProductID.LogFusion)
			{
				return "LF";
			}
			if (productID == BFPublicEnums.BFProductID.MediaRenamer)
			{
				return "MR";
			}
			if (productID == BFPublicEnums.BFProductID.NotepadReplacer)
			{
				return "NR";
			}
			if (productID == BFPublicEnums.BFProductID.OnlineBase64Decoder)
			{
				return "OBD";
			}
			if (productID == BFPublicEnums.BFProductID.OnlineBase64Encoder)
			{
				return "OBE";
			}
			if (productID == BFPublicEnums.BFProductID.OnlineJSONFormatter)
			{
				return "OJ";
			}
			if (productID == BFPublicEnums.BFProductID.ShellSend)
			{
				return "SS";
			}
			if (productID == BFPublicEnums.BFProductID.TrayStatus)
			{
				return "TS";
			}
			if (productID == BFPublicEnums.BFProductID.VoiceBot)
			{
				return "VB";
			}
			if (productID == BFPublicEnums.BFProductID.WallpaperFusion)
			{
				return "WPF";
			}
			if (productID == BFPublicEnums.BFProductID.WindowInspector)
			{
				return "WI";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_ASPNETViewStateHelper_RETIRED)
			{
				return "VSH";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_ASPNETViewStateHelperFiddler_RETIRED)
			{
				return "VSHF";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_G15SpeedFan_RETIRED)
			{
				return "GSF";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_iTunesCOMFix_RETIRED)
			{
				return "ICF";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_iTunesFusion_RETIRED)
			{
				return "ITF";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_JigsawMania_RETIRED)
			{
				return "JM";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_LockPic_RETIRED)
			{
				return "LP";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_MotionMonitor_RETIRED)
			{
				return "MM";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_ShockDraw_RETIRED)
			{
				return "SD";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_WallpaperFusionMobile_RETIRED)
			{
				return "WPFT";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_WebPerformanceMonitor_RETIRED)
			{
				return "WPM";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_WordPressURLRewrite_RETIRED)
			{
				return "WPUR";
			}

			throw new Exception("Unknown ProductID [GetProductNameCode]: " + productID);
		}

		/// <summary>
		/// Returns a tagline, optionally prefixed with the display name and ": ". IDs with no
		/// tagline return "" without the prefix, so callers never see a bare "Name: "; the internal
		/// WinForms test ID also returns its text without the prefix even when one is requested.
		/// </summary>
		public static string GetProductTaglineText(BFPublicEnums.BFProductID productID, bool prefixProductName)
		{
			string prefix = "";
			// The prefix is built before any ID is matched, so with prefixProductName true an ID
			// unknown to GetProductNameDisplay throws there, with that method's message, and never
			// reaches the throw at the end of this method.
			if (prefixProductName)
			{
				prefix = GetProductNameDisplay(productID) + ": ";
			}

			// NULL gets a real tagline and the prefix, the same as the public products below.
			if (productID == BFPublicEnums.BFProductID.NULL)
			{
				return prefix + "Apps to Make Life Easier";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_LMAdmin_DONOTUSE)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_LMTest_DONOTUSE)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_LMPelroRaUpdate_DONOTUSE)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_LMWallpaperFusionUpdate_DONOTUSE)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_LMCheckCentralUpdate_DONOTUSE)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_LMCheckCentralMailServerService_DONOTUSE)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_LMPushNotificationService_DONOTUSE)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.CheckCentral)
			{
				return prefix + "A Smarter Way to Monitor Your Backups & More";
			}
			if (productID == BFPublicEnums.BFProductID.ClipboardFusion)
			{
				return prefix + "Supercharge Your Clipboard";
			}
			if (productID == BFPublicEnums.BFProductID.CloudShow)
			{
				return prefix + "Digital Signage Made Easy";
			}
			if (productID == BFPublicEnums.BFProductID.CloudShowManager)
			{
				return prefix + "Digital Signage Made Easy";
			}
			if (productID == BFPublicEnums.BFProductID.DisplayFusion)
			{
				return prefix + "Multiple Monitors Made Easy";
			}
			if (productID == BFPublicEnums.BFProductID.FileSeek)
			{
				return prefix + "Lightning Fast File Search";
			}
			if (productID == BFPublicEnums.BFProductID.HashTools)
			{
				return prefix + "Compute and Check Hashes with One Click";
			}
			if (productID == BFPublicEnums.BFProductID.LogFusion)
			{
				return prefix + "Real-Time Log Monitoring Made Easy";
			}
			if (productID == BFPublicEnums.BFProductID.NotepadReplacer)
			{
				return prefix + "Replace Notepad the Easy Way";
			}
			if (productID == BFPublicEnums.BFProductID.OnlineBase64Decoder)
			{
				// The two online Base64 taglines are full sentences rather than short phrases, so
				// any length limit in the caller must allow for them.
				return prefix + "Decode a Base64 string to either a string or binary file. Quick, easy and online, no app to download";
			}
			if (productID == BFPublicEnums.BFProductID.OnlineBase64Encoder)
			{
				return prefix + "Encode text or a file to a base64 string. Quick, easy and online, no app to download";
			}
			if (productID == BFPublicEnums.BFProductID.OnlineJSONFormatter)
			{
				return prefix + "Format minified JSON into something readable";
			}
			if (productID == BFPublicEnums.BFProductID.ShellSend)
			{
				return prefix + "Email Files From the Command Line";
			}
			if (productID == BFPublicEnums.BFProductID.TrayStatus)
			{
				return prefix + "Caps Lock, Num Lock, Scroll Lock, and more in your Tray";
			}
			if (productID == BFPublicEnums.BFProductID.VoiceBot)
			{
				return prefix + "Voice Powered Game Control";
			}
			if (productID == BFPublicEnums.BFProductID.WallpaperFusion)
			{
				return prefix + "The Best Multi-Monitor and Eyefinity Wallpaper Images";
			}
			if (productID == BFPublicEnums.BFProductID.WindowInspector)
			{
				return prefix + "Inspect Your Desktop Windows";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_ASPNETViewStateHelper_RETIRED)
			{
				return prefix + "Automatically Decode Any ViewState";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_ASPNETViewStateHelperFiddler_RETIRED)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_G15SpeedFan_RETIRED)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_iTunesCOMFix_RETIRED)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_iTunesFusion_RETIRED)
			{
				return prefix + "Sync iTunes with any Device";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_JigsawMania_RETIRED)
			{
				return prefix + "Bring classic jigsaw puzzle fun to your mobile device or computer";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_LockPic_RETIRED)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_MotionMonitor_RETIRED)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_ShockDraw_RETIRED)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_WallpaperFusionMobile_RETIRED)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_WebPerformanceMonitor_RETIRED)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.RETIRED_WordPressURLRewrite_RETIRED)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFCodeFix_DONOTUSE)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFConfuserEx_DONOTUSE)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFCustomerTest_DONOTUSE)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFImageCropper_DONOTUSE)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFResourceFinder_DONOTUSE)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFScreenZoom_DONOTUSE)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFSecure_DONOTUSE)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFSysInfo_DONOTUSE)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFToolsTest_DONOTUSE)
			{
				return "";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFToolsWinFormsTest_DONOTUSE)
			{
				return "BFToolsWinFormsTest is the Best";
			}
			if (productID == BFPublicEnums.BFProductID.DONOTUSE_BFWindowZOrder_DONOTUSE)
			{
				return "";
			}

			// Reached for IDs that GetProductNameDisplay knows but this chain does not list, when
			// prefixProductName is false; with it true and no display override, the same IDs still
			// get here, because their display name lookup succeeds.
			throw new Exception("Unknown ProductID [GetProductTaglineText]: " + productID);
		}
		#endregion
	}
}
