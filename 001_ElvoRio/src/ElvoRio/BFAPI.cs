using MessagePack;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ElvoRio
{
   /// <summary>
   /// Cache parameters passed to all of our API functions so they know how to cache/filter
   /// raw data, post-decryption.
   /// </summary>
   public class BFAPICacheParameters
   {
      /// <summary>
      /// The enum overload passes the enum name as the function string, so a default
      /// ClientCacheName becomes that enum name, e.g. "GetItems".
      /// </summary>
      public BFAPICacheParameters(BFPublicEnums.BFAPIFunctionEnum apiFunction, String cacheKey, String clientCacheName = "", UInt32 cacheLengthOverride = 0)
         : this(apiFunction.ToString(), cacheKey, clientCacheName, cacheLengthOverride)
      {
      }

      internal readonly String APIFunction = "";
      internal readonly String CacheKey = "";
      internal readonly String ClientCacheName = "";
      /// <summary>
      /// The default cache length is 60 * 8 = 480 minutes. It stays in force unless the constructor
      /// accepts an override.
      /// </summary>
      internal readonly UInt32 CacheLengthMinutes = (60 * 8); // 8 Hours...
      internal String CacheKeyExtra = "";

      public BFAPICacheParameters(String apiFunction, String cacheKey, String clientCacheName = "", UInt32 cacheLengthOverride = 0)
      {
         // A null argument is passed through BFConvert.ToString before Trim, so these fields do
         // not hold null here.
         this.APIFunction = BFConvert.ToString(apiFunction).Trim();
         this.CacheKey = BFConvert.ToString(cacheKey).Trim();
         this.ClientCacheName = BFConvert.ToString(clientCacheName).Trim();
         if (this.ClientCacheName.Length == 0)
         {
            // Default to the actual function...
            this.ClientCacheName = apiFunction.ToString();
         }
         // An override of 0 to 5 minutes is ignored and 480 stays. For example, 5 keeps 480
         // minutes while 6 gives 6 minutes, so a cache shorter than 6 minutes cannot be requested.
         if (cacheLengthOverride > 5)
         {
            this.CacheLengthMinutes = cacheLengthOverride;
         }
      }
   }

   /// <summary>
   /// Common shared API functions and members.
   /// </summary>
   public static class BFAPI
   {
      /// <summary>
      /// The polling interval between API calls. Note this is NOT the cache age / length.
      /// </summary>
      public static BFInterval APIPollingInterval
      {
         // This is the gap between calls, 30 minutes, and is separate from CacheLengthMinutes (480
         // by default). A cached result can therefore outlive several polls.
         get { return BFInterval.FromMinutes(30); }
      }

      /// <summary>
      /// Depending on the itemTypeID passed in, returns possibly the SERVER maximum number of items to retrieve for the 
      /// API _RTDC_ (Return To Desktop Client) functions (30-day BFProductOptions.DataSyncDays), NOT COUNTING any item flagged as deleted.
      /// </summary>
      public static Int32 APIMaxItems_NotCountingDeletedItems_ReturnToDesktopClientAPI(BFPublicEnums.BFAPIItemTypeIDEnum itemTypeID)
      {
         // NOTE: Keep these in sync with the API System!

         // Special case...
         // Only to prevent the sync 'download' (server to client) from downloading _all_ of their existing Recent/Pinned items,
         // which could mean they download up to APIMaxItems_WithDeletedItems() items every time to fill multiple pages...
         // *VERY IMPORTANT* that we still (below) download APIMaxItems_WithDeletedItems() items for the UPLOAD (client to 
         // server) sync to 'refresh' any existing recently copied/modified items (keeping their DataHash the same so we avoid
         // re-uploading them unnecessarily), to be sure we don't insert any "duplicate" items on the server.
         if (itemTypeID == BFPublicEnums.BFAPIItemTypeIDEnum.ClipboardFusion_ItemPinned ||
            itemTypeID == BFPublicEnums.BFAPIItemTypeIDEnum.ClipboardFusion_ItemRecent)
         {
            // Pinned and Recent items are capped at the shared 500 limit on the download side.
            // Every other type gets 999999, which in practice is no cap.
            return BFAPI.APIMaxItems_NotCountingDeletedItems(itemTypeID);
         }
         else
         {
            // Non-Pinned, non-Recent types are left effectively unbounded here. The server-side
            // limits in the other two methods still apply to them.
            return 999999;
         }
      }
      public static Int32 APIMaxItems_NotCountingDeletedItems(BFPublicEnums.BFAPIItemTypeIDEnum itemTypeID)
      {
         // NOTE: Keep these in sync with the API System!
         if (itemTypeID == BFPublicEnums.BFAPIItemTypeIDEnum.ClipboardFusion_ItemPinned ||
            itemTypeID == BFPublicEnums.BFAPIItemTypeIDEnum.ClipboardFusion_ItemRecent)
         {
            // Pinned and Recent items are held to 500 non-deleted items. Other types allow 750.
            return 500;
         }
         else
         {
            return 750;
         }
      }
      public static Int32 APIMaxItems_WithDeletedItems(BFPublicEnums.BFAPIItemTypeIDEnum itemTypeID)
      {
         // NOTE: Keep these in sync with the API System!
         return 1000;
      }

      /// <summary>
      /// Returns true if the response status is any error status.
      /// </summary>
      public static Boolean IsErrorStatus(BFPublicEnums.BFAPIResponseStatusEnum status)
      {
         // Any status other than OK counts as an error, including status values added to the enum
         // later.
         return (status != BFPublicEnums.BFAPIResponseStatusEnum.OK);
      }

      /// <summary>
      /// Returns the correct Windows version of our AppID enum from the given ProductID.
      /// </summary>
      public static BFPublicEnums.BFAPIAppIDEnum GetAPIAppID_Windows(BFPublicEnums.BFProductID productID)
      {
         if (productID == BFPublicEnums.BFProductID.CheckCentral)
         {
            return BFPublicEnums.BFAPIAppIDEnum.CheckCentral_Native_WindowsUWP;
         }
         else if (productID == BFPublicEnums.BFProductID.ClipboardFusion)
         {
            return BFPublicEnums.BFAPIAppIDEnum.ClipboardFusion_Native_Windows;
         }
         else if (productID == BFPublicEnums.BFProductID.DisplayFusion)
         {
            return BFPublicEnums.BFAPIAppIDEnum.DisplayFusion_Windows;
         }
         else if (productID == BFPublicEnums.BFProductID.FileSeek)
         {
            return BFPublicEnums.BFAPIAppIDEnum.FileSeek_Windows;
         }
         else if (productID == BFPublicEnums.BFProductID.HashTools)
         {
            return BFPublicEnums.BFAPIAppIDEnum.HashTools_Windows;
         }
         else if (productID == BFPublicEnums.BFProductID.LogFusion)
         {
            return BFPublicEnums.BFAPIAppIDEnum.LogFusion_Windows;
         }
         else if (productID == BFPublicEnums.BFProductID.CloudShow)
         {
            return BFPublicEnums.BFAPIAppIDEnum.CloudShow_WindowsDotNet;
         }
         else if (productID == BFPublicEnums.BFProductID.CloudShowManager)
         {
            // CloudShowManager deliberately shares the CloudShow app ID, so the server cannot tell
            // the two apart by AppID.
            return BFPublicEnums.BFAPIAppIDEnum.CloudShow_WindowsDotNet;
         }
         else if (productID == BFPublicEnums.BFProductID.TrayStatus)
         {
            return BFPublicEnums.BFAPIAppIDEnum.TrayStatus_Windows;
         }
         else if (productID == BFPublicEnums.BFProductID.VoiceBot)
         {
            return BFPublicEnums.BFAPIAppIDEnum.VoiceBot_Windows;
         }
         else if (productID == BFPublicEnums.BFProductID.WindowInspector)
         {
            return BFPublicEnums.BFAPIAppIDEnum.WindowInspector_Windows;
         }
         // Special...
         else if (productID == BFPublicEnums.BFProductID.RETIRED_ASPNETViewStateHelper_RETIRED)
         {
            return BFPublicEnums.BFAPIAppIDEnum.ASPNETViewStateHelper_Windows;
         }
         else if (productID == BFPublicEnums.BFProductID.RETIRED_iTunesFusion_RETIRED)
         {
            return BFPublicEnums.BFAPIAppIDEnum.iTunesFusion_Windows;
         }

         // Any product not listed, including Invalid, throws here instead of returning a default
         // app ID.
         throw new Exception("Unknown ProductID [GetAPIAppID_Windows]: " + productID);
      }

      /// <summary>
      /// Returns true if the given Function needs a Pro License to function, for syncing up to the client, etc.
      /// </summary>
      public static Boolean NeedsProLicense(this BFPublicEnums.BFAPIFunctionEnum function)
      {
         // Only these three item functions require Pro. Every other function returns false.
         return ((function == BFPublicEnums.BFAPIFunctionEnum.GetItems) ||
                 (function == BFPublicEnums.BFAPIFunctionEnum.SyncItems) ||
                 (function == BFPublicEnums.BFAPIFunctionEnum.DeleteAllItems));
      }

      /// <summary>
      /// See comments for overloaded method without an output parameter below.
      /// </summary>
      public static Boolean IsDateTimeValid(DateTime value)
      {
         BFPublicEnums.BFAPIResponseStatusEnum temp;
         // The status is discarded, so callers that need the reason must use the overload with the
         // out parameter.
         return BFAPI.IsDateTimeValid(value, out temp);
      }

      /// <summary>
      /// Checks for broad patterns in a given .Net DateTime that may indicate an uninitialized variable / undefined.
      /// </summary>
      public static Boolean IsDateTimeValid(DateTime value, out BFPublicEnums.BFAPIResponseStatusEnum status)
      {
         // DateTime.MinValue and MaxValue are treated as an unset value and reported as null
         // rather than as too old or in the future. The checks run in this order, so MinValue
         // reports ErrorDateTimeIsNull and never ErrorDateTimeIsTooOld.
         if (value.IsMinValue() || value.IsMaxValue())
         {
            status = BFPublicEnums.BFAPIResponseStatusEnum.ErrorDateTimeIsNull;
            return false;
         }
         else if (value.Year < 2008)
         {
            status = BFPublicEnums.BFAPIResponseStatusEnum.ErrorDateTimeIsTooOld;
            return false;
         }
         else if (value > DateTime.UtcNow.AddHours(24))
         {
            // Fail if date is greater than 24 hours in the future (to allow for leniency between time zones)...
            status = BFPublicEnums.BFAPIResponseStatusEnum.ErrorDateTimeIsInFuture;
            return false;
         }

         status = BFPublicEnums.BFAPIResponseStatusEnum.OK;
         return true;
      }

      /// <summary>
      /// Returns a human readable, apropriate error string from the given response status and message.
      /// </summary>
      public static String GetErrorStatusString(BFPublicEnums.BFAPIResponseStatusEnum responseStatus, String responseMessage)
      {
         // All four date-related statuses share one message telling the user to check their clock.
         if ((responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorClientDateTimeIsInvalid) ||
             (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorDateTimeIsInFuture) ||
             (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorDateTimeIsNull) ||
             (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorDateTimeIsTooOld))
         {
            return "Please check the date and time on your computer, it appears to be incorrect.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorDataXMLIsNull)
         {
            return "Data is incorrectly formed.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorFailedToDownloadUserCancelled)
         {
            // User cancellation and unknown failure deliberately show the same text.
            return "Failed to show the download window.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorFailedToDownloadUnknownFailure)
         {
            return "Failed to show the download window.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorFailedToCallSaveItem)
         {
            return "Failed to save the item(s) on your computer.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorFailedToDecryptData)
         {
            return "Failed to decrypt the request/response data.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorFailedToFindLocation)
         {
            return "Failed to find your location.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorFailedToLoadData)
         {
            return "Failed to load the server data.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorFailedToLoadItem)
         {
            return "Failed to load the item.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorFailedToLoadItems)
         {
            return "Failed to load the items.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorInvalidProTrialLicenseKey)
         {
            return "Your Pro Trial license key appears to be invalid.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorItemIDIsNull)
         {
            return "Item ID is NULL.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorItemSizeTooLarge)
         {
            return "One of your sync items is too large.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorLoginFailedBadCredentials)
         {
            return "Login failed, your email address or password is incorrect.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorLoginFailedServerError)
         {
            return "Login failed, there seems to be an issue talking to the server. Please try again in a couple of minutes.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorWPFCantRateOwnImages)
         {
            return "You can't rate your own images.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorMachineIDIsNull)
         {
            return "Failed to get your machine name.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorNeedProLicense)
         {
            return "Failed to sync, you need a Pro license.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorResponseIsNull)
         {
            return "Server response is NULL.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorResponseNodesIsNull)
         {
            return "No nodes in server response.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorSSLRequired)
         {
            return "SSL is required for this request.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorTrialExpired)
         {
            return "Your Pro Trial license has expired.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorUnknown)
         {
            return "An unknown error has occurred.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorUnknownAppID)
         {
            return "Failed because of an unknown App ID.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorUnknownItemTypeID)
         {
            return "Failed because of an unknown Item Type ID.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorUnknownProductID)
         {
            return "Failed because of an unknown Product ID.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorUnknownProPurchasedLicenseKey)
         {
            return "Your license key appears to be invalid.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorUnknownRequestType)
         {
            return "Failed because of an unknown Request Type.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorValuesIsEmpty)
         {
            return "The request values are empty.";
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorClientVersionTooOld)
         {
            // This reuses the shared text constant, so the wording changes in one place only.
            return BFAPI.Text_ErrorClientVersionTooOld;
         }
         else if (responseStatus == BFPublicEnums.BFAPIResponseStatusEnum.ErrorCustomMessage)
         {
            // Only this status shows the server's own message. A null responseMessage yields just
            // "Error: ".
            return "Error: " + responseMessage;
         }

         // Any status not handled above, including OK, falls through to the bare word "Error".
         return "Error";
      }

      /// <summary>
      /// Returns our API system's DataVersion for the given item type ID.
      /// </summary>
      public static Int32 GetDataVersionForCurrentItemType(BFPublicEnums.BFAPIItemTypeIDEnum itemTypeID)
      {
         // *IMPORTANT* Do NOT modify exiting keys!!
         // If you need to change an existing one, search in code and make sure we aren't
         // checking for a specific version number (no specific need, use >= or <= when dealing
         // with versions)! Then create a new spec for the new version (new key); however,
         // if you do change a key to a new version, *MINIMIZE* the changes you make to
         // the key! In other words, instead of adding/removing a bunch of unneeded keys,
         // only add/remove the keys that actually need to change! Try to ADD any new keys,
         // and then add them to the Validate functions in this app.!
         if (itemTypeID == BFPublicEnums.BFAPIItemTypeIDEnum.ClipboardFusion_ItemPinned)
         {
            return 1;
         }
         else if (itemTypeID == BFPublicEnums.BFAPIItemTypeIDEnum.ClipboardFusion_ItemRecent)
         {
            return 1;
         }
         else if (itemTypeID == BFPublicEnums.BFAPIItemTypeIDEnum.ClipboardFusion_Macro)
         {
            return 1;
         }
         else if (itemTypeID == BFPublicEnums.BFAPIItemTypeIDEnum.DisplayFusion_Function)
         {
            return 1;
         }
         else if (itemTypeID == BFPublicEnums.BFAPIItemTypeIDEnum.DisplayFusion_Trigger)
         {
            return 1;
         }
         else if (itemTypeID == BFPublicEnums.BFAPIItemTypeIDEnum.FileSeek_SearchProfile)
         {
            return 1;
         }
         else if (itemTypeID == BFPublicEnums.BFAPIItemTypeIDEnum.iTunesFusion_Device)
         {
            return 1;
         }
         else if (itemTypeID == BFPublicEnums.BFAPIItemTypeIDEnum.LogFusion_HighlightRule)
         {
            return 1;
         }
         else if (itemTypeID == BFPublicEnums.BFAPIItemTypeIDEnum.Test)
         {
            return 1;
         }
         else if (itemTypeID == BFPublicEnums.BFAPIItemTypeIDEnum.VoiceBot_MacroScript)
         {
            return 1;
         }
         else if (itemTypeID == BFPublicEnums.BFAPIItemTypeIDEnum.VoiceBot_Profile)
         {
            // VoiceBot profiles are the only type at version 2. Every other type returns 1.
            return 2;
         }

         // An unlisted type, including Invalid, throws instead of defaulting to a version.
         throw new Exception("Unknown ItemTypeID: " + itemTypeID);
      }

      /// <summary>
      /// If not LIVE, is what server all requests go to regardless of settings (useful for DEBUGing), or that
      /// are stored with a given data item, set by the client calling code.
      /// </summary>
      public static BFPublicEnums.BFAPIForceTargetServerModeEnum TargetServerMode { get; set; } = BFPublicEnums.BFAPIForceTargetServerModeEnum.LIVE;

      /// <summary>
      /// Displayed once in the application, when the user has no License Keys stored.
      /// </summary>
      internal static String Text_LoginPrompt
         = "You need to enter your PelroRa Account information first." + Environment.NewLine + "Would you like to enter your login information now?";

      /// <summary>
      /// General Syncing Text...
      /// </summary>
      internal static String Text_TitleSync
         = "Syncing with your PelroRa Account";

      /// <summary>
      /// Generic Failure...
      /// </summary>
      internal static String Text_ErrorFailPrefix
         = "Failed to connect to your PelroRa Account." + Environment.NewLine + "Please check your internet connection, and verify that this application is not being blocked by a proxy or firewall on your computer or network.";

      /// <summary>
      /// Login Failure...
      /// </summary>
      internal static String Text_ErrorLoginFailedBadCredentials
         = "Check your email address and password and try again.";

      /// <summary>
      /// When there is a general failure communiciating with the server...
      /// </summary>
      internal static String Text_ErrorLoginFailedServerError
         = "There seems to be an error talking to the server. Please try again in a couple of minutes.";

      /// <summary>
      /// When the client clock is not set correctly...
      /// </summary>
      internal static String Text_ErrorFailClientTime
         = "Your computer's clock is not set correctly. Please check your system time and try again.";

      /// <summary>
      /// Handling the License Key...
      /// </summary>
      internal static String Text_ErrorUnknownProPurchasedLicenseKey
         = "Your License Key appears to be invalid." + Environment.NewLine + "Please contact us for more information.";

      internal static String Text_ErrorInvalidProTrialLicenseKey
         = "Your Trial License Key appears to be invalid." + Environment.NewLine + "Please contact us for more information.";

      internal static String Text_ErrorItemSizeTooLarge
         = "One of your sync items is too large." + Environment.NewLine + "Please try syncing a smaller item.";

      internal static String Text_ErrorTrialExpiredPrompt
         = "Your Trial License has expired." + Environment.NewLine + "Would you like to contact us and start another trial?";

      internal static String Text_ErrorClientVersionTooOld
         = "Your client version is too old." + Environment.NewLine + "Please update the application and try again.";

      /// <summary>
      /// Two Factor Authentication...
      /// </summary>
      internal static String Text_PromptTwoFactor
         = $"Please enter the Two-Factor Code that was just sent to your device.{Environment.NewLine}If you don't receive it within a few minutes, please contact PelroRa Support.";

      internal static String Text_ErrorTwoFactorInvalid
         = $"Your Two-Factor Code is invalid or expired.{Environment.NewLine}Please try again.";
   }

   /// <summary>
   /// Internal data storage class.
   /// </summary>
   [MessagePackObject(false)]
   [Serializable()]
   public class BFAPIData
   {
      /// <summary>
      /// The data as a raw byte array. Returns an empty array if the item isn't loaded.
      /// Default is an empty array.
      /// </summary>
      [Key(0)]
      public Byte[] DataBytes { get; private set; } = new Byte[0];

      /// <summary>
      /// Returns the data as a string after casting it. Returns an empty string if the item isn't loaded.
      /// </summary>
      [IgnoreMember]
      public String DataStringCAST
      {
         // Decodes as UTF-16 (Encoding.Unicode), matching the string constructor, then trims.
         // Bytes written with another encoding will not decode correctly.
         get { return BFConvert.ToStringTrim(Encoding.Unicode.GetString(this.DataBytes)); }
      }

      /// <summary>
      /// The version of the specified data.
      /// </summary>
      [Key(1)]
      public Int32 DataVersion { get; private set; }

      [IgnoreMember]
      public Boolean HasData
      {
         // HasData only counts bytes. Data made of whitespace reports true even though
         // DataStringCAST is empty.
         get { return (DataBytes.Length > 0); }
      }

      /// <summary>
      /// Ctor for deserialization.
      /// </summary>
      [SerializationConstructor]
      public BFAPIData()
      {
      }

      /// <summary>
      /// Main Ctor.
      /// </summary>
      public BFAPIData(Byte[] dataBytes, Int32 dataVersion)
      {
         // A null array is stored as an empty one, so DataBytes is never null through this
         // constructor.
         if (dataBytes == null)
         {
            dataBytes = new Byte[0];
         }

         this.DataBytes = dataBytes;
         this.DataVersion = dataVersion;
      }

      /// <summary>
      /// Convenience Ctor.
      /// </summary>
      public BFAPIData(String data, Int32 dataVersion)
      {
         if (data == null)
         {
            // A null string becomes an empty array, giving HasData false.
            data = "";
         }

         // Two bytes per UTF-16 code unit, so "ab" is stored as 4 bytes.
         this.DataBytes = Encoding.Unicode.GetBytes(data);
         this.DataVersion = dataVersion;
      }
   }

   /// <summary>
   /// Client Exception.
   /// </summary>
   public class BFAPIException : Exception
   {
      /// <summary>
      /// This flag is only set by the three-argument constructor and is otherwise false.
      /// </summary>
      public Boolean WriteToLogFileOnlyNoErrorSaving;

      /// <summary>
      /// The single-argument constructor leaves ResponseMessage empty, and ResponseStatus defaults
      /// to ErrorUnknown until a constructor sets it.
      /// </summary>
      public readonly BFPublicEnums.BFAPIResponseStatusEnum ResponseStatus = BFPublicEnums.BFAPIResponseStatusEnum.ErrorUnknown;
      public readonly String ResponseMessage = "";

      public BFAPIException(BFPublicEnums.BFAPIResponseStatusEnum status)
      {
         this.ResponseStatus = status;
      }
      public BFAPIException(BFPublicEnums.BFAPIResponseStatusEnum status, String message, Boolean writeToLogFileOnlyNoErrorSaving = false)
      {
         this.ResponseStatus = status;
         this.ResponseMessage = message;
         this.WriteToLogFileOnlyNoErrorSaving = writeToLogFileOnlyNoErrorSaving;
      }
   }

   /// <summary>
   /// Client Exception.
   /// </summary>
   public class BFAPIUserException : BFAPIException
   {
      /// <summary>
      /// Always uses ErrorCustomMessage, so GetErrorStatusString shows the text as "Error: "
      /// followed by the message.
      /// </summary>
      public BFAPIUserException(String message) : base(BFPublicEnums.BFAPIResponseStatusEnum.ErrorCustomMessage, message, false) { }
   }

   public class BFAPIFunction : IComparable<BFAPIFunction>
   {
      public readonly Guid ID = Guid.Empty;
      public readonly String Name = "";
      public readonly String Description = "";

      public readonly BFPublicEnums.BFProductID ProductID = BFPublicEnums.BFProductID.Invalid;

      /// <summary>
      /// *IMPORTANT* There is code, both above and below this class, that depends on numbers/value ONLY for ItemTypeID. *DO NOT* ever change the
      /// actual number assigned for any item, or things can stop working! If an ItemType is obsolete, use a placeholder and mark as OBSOLETE! Or 
      /// code will start breaking like crazy you won't be able to fix or track down anything! You've been warned!
      /// </summary>
      public readonly BFPublicEnums.BFAPIItemTypeIDEnum ItemTypeID = BFPublicEnums.BFAPIItemTypeIDEnum.Invalid;

      public readonly String CreditCreatedBy = "";
      public readonly String CreditContributors = "";
      public readonly DateTime DateCreatedUTC = DateTime.MinValue;
      public readonly DateTime DateLastModifiedUTC = DateTime.MinValue;
      public readonly String Code = "";
      public readonly String[] ReferencesArray;
      public readonly BFPublicEnums.BFCodeLanguageEnum Language;
      public readonly String MinimumVersion = "";
      public readonly Int32 DownloadCount;

      public BFAPIFunction(Guid id, String name, String description, BFPublicEnums.BFProductID productID, BFPublicEnums.BFAPIItemTypeIDEnum itemTypeID,
         String creditCreatedBy, String creditContributors, DateTime dateCreatedUTC, DateTime dateLastModifiedUTC,
         String code, String[] referencesArray, BFPublicEnums.BFCodeLanguageEnum language, String minimumVersion, Int32 downloadCount)
      {
         this.ID = id;
         // An empty ID, Invalid product or Invalid item type throws before the remaining fields
         // are set. Name, description and code must be non-null because they are trimmed without a
         // null check.
         if (this.ID == Guid.Empty)
         {
            throw new Exception("ID is NULL.");
         }
         this.Name = name.Trim();
         this.Description = description.Trim();
         this.ProductID = productID;
         if (this.ProductID == BFPublicEnums.BFProductID.Invalid)
         {
            throw new Exception("ProductID is NULL.");
         }
         this.ItemTypeID = itemTypeID;
         if (this.ItemTypeID == BFPublicEnums.BFAPIItemTypeIDEnum.Invalid)
         {
            throw new Exception("ItemTypeID is NULL.");
         }
         // The credit, date and version values are stored as given, with no trimming or
         // validation.
         this.CreditCreatedBy = creditCreatedBy;
         this.CreditContributors = creditContributors;
         this.DateCreatedUTC = dateCreatedUTC;
         this.DateLastModifiedUTC = dateLastModifiedUTC;
         this.Code = code.Trim();
         this.ReferencesArray = referencesArray;
         // A null or empty references array is replaced with BFScriptCode.DefaultReferences, so
         // ReferencesArray is never empty after construction.
         if ((this.ReferencesArray == null) || (this.ReferencesArray.Length == 0))
         {
            this.ReferencesArray = BFScriptCode.DefaultReferences;
         }
         this.Language = language;
         this.MinimumVersion = minimumVersion;
         this.DownloadCount = downloadCount;
      }

      public override String ToString()
      {
         // This goes through LanguageName, so ToString throws for any language other than C# or
         // VB.
         return this.Name + " [" + this.LanguageName + "]";
      }

      public String LanguageName
      {
         get
         {
            if (this.Language == BFPublicEnums.BFCodeLanguageEnum.CSharp)
            {
               return "C# (.Net)";
            }
            else if (this.Language == BFPublicEnums.BFCodeLanguageEnum.VBNet)
            {
               return "VB (.Net)";
            }

            // Only CSharp and VBNet are recognised. Any other value throws.
            throw new Exception("Unknown Language: " + this.Language);
         }
      }

      /// <summary>
      /// IComparable<BFAPIFunction> implementation. Allows for consistent sorting 
      /// (and caching based on the resulting order of those items when the API returns).
      /// </summary>
      public int CompareTo(BFAPIFunction other)
      {
         // Sorts by name, ordinal and ignoring case. A null other compares as an empty name.
         return (this.Name).CompareToOrdinalIgnoreCase(other?.Name ?? "");
      }
   }

   internal class BFAPILicense
   {
      internal readonly BFPublicEnums.BFLicenseKeyTypeEnum LicenseKeyType;
      internal readonly String LicenseKeyRAW = "";
      internal readonly DateTime LicenseDateCreatedUTC = DateTime.MinValue;

      internal BFAPILicense(String licenseKeyRAW, DateTime licenseDateCreatedUTC, BFPublicEnums.BFLicenseKeyTypeEnum licenseKeyType)
      {
         // Null becomes an empty string and surrounding whitespace is removed, so LicenseKeyRAW is
         // never null.
         this.LicenseKeyRAW = BFConvert.ToString(licenseKeyRAW).Trim();
         this.LicenseDateCreatedUTC = licenseDateCreatedUTC;
         this.LicenseKeyType = licenseKeyType;
      }

      public override String ToString()
      {
         return (this.LicenseKeyType.ToString() + ": " + this.LicenseKeyRAW);
      }
   }

   public class BFAPISync
   {
      public BFAPISync()
      {
      }
   }

   /// <summary>
   /// The User class returned from the API.
   /// </summary>
   [MessagePackObject(false)]
   [Serializable()]
   public class BFAPIUser : IEquatable<BFAPIUser>, IComparable<BFAPIUser>
   {
      /// <summary>
      /// Key indices 0 to 2 are the serialized layout of a user and must not be renumbered.
      /// </summary>
      [Key(0)]
      public readonly String Alias = "";

      [Key(1)]
      public readonly Int32 IDInt = 0;

      [Key(2)]
      public readonly Guid IDGuid = Guid.Empty;

      [IgnoreMember]
      public Boolean IsUserLoaded
      {
         // A user counts as loaded only with a non-empty alias and a non-empty GUID. IDInt plays
         // no part in this.
         get { return (this.Alias.Length > 0 && this.IDGuid != Guid.Empty); }
      }

      /// <summary>
      /// This private constructor is the one MessagePack uses. Field values then come from the
      /// keyed members rather than from the public constructor's checks.
      /// </summary>
      [SerializationConstructor]
      private BFAPIUser()
      {
      }

      public BFAPIUser(String alias, Int32 idInt, Guid idGuid)
      {
         this.Alias = alias;
         if (this.Alias == null)
         {
            this.Alias = "";
         }
         // An alias of "-" is treated the same as no alias.
         if (this.Alias.EqualsOrdinalIgnoreCase("-"))
         {
            this.Alias = "";
         }

         this.IDInt = idInt;
         this.IDGuid = idGuid;

         // Unset any part that isn't valid...
         if (!this.IsUserLoaded)
         {
            this.Alias = "";
            this.IDInt = 0;
            this.IDGuid = Guid.Empty;
         }
      }

      /// <summary>
      /// IEquatable<BFAPIUser> implementation.
      /// </summary>
      public bool Equals(BFAPIUser other)
      {
         if (other == null)
         {
            return false;
         }

         // Equality uses only the GUID. Two unloaded users therefore compare equal, and users with
         // the same GUID but different aliases are equal too.
         return (this.IDGuid.Equals(other.IDGuid));
      }

      /// <summary>
      /// IComparable<BFAPIUser> implementation. Allows for consistent sorting 
      /// (and caching based on the resulting order of those items when the API returns).
      /// </summary>
      public int CompareTo(BFAPIUser other)
      {
         // Ordering uses the alias, not the GUID, so two equal users can still sort apart and two
         // different users can sort as tied.
         return (this.Alias).CompareToOrdinalIgnoreCase(other?.Alias ?? "");
      }

      public override String ToString()
      {
         // The GUID and the integer ID are formatted invariantly, so the text does not depend on
         // the culture.
         return this.Alias + " [" + this.IDGuid.ToStringLowerInvariant() + ", " + this.IDInt.ToStringInvariant() + "]";
      }
   }
}
