/*
 * Collects the JSON property names used in API request and response bodies, grouped by the node
 * they belong to, and provides BuildPath for joining keys into one slash-separated path.
 * BFAPIRequestV2 writes the auth keys into the request, and BFAPIResponseV2 reads the error keys
 * from the reply. Most keys are plain lower-camel strings and are matched exactly as written, so
 * changing one changes the property the client writes or looks for.
 */
using System.Linq;

namespace ElvoRio
{
    public static class BFAPIV2Key
    {
        // ---- Paths ----
        public const string ApiNode = "api";
        public const string AppVersion = "appVersion";
        public const string AppID = "appID";
        public const string ProductID = "productID";
        public const string DateCreatedUTC = "dateCreatedUTC";
        public const string ItemTypeID = "itemTypeID";
        public const string ItemSizeMaxBytes = "itemSizeMaxBytes";
        public const string TimeDeltaTicks = "timeDeltaTicks";

        // ---- Error ----
        public const string ErrorNode = "error";
        /// <summary>
        /// Read by BFAPIResponseV2 under the error node: the id is mapped to a response status, and
        /// the message is decoded as Base64 text.
        /// </summary>
        public const string ErrorID = "id";
        public const string ErrorMessage = "message";
        public const string ErrorMessagePlainText = "messageText";

        // ---- User ----
        public const string UserID = "userID";
        // ---- UserNode ----
        public const string UserNode = "user";
        public const string Alias = "alias";
        /// <summary>
        /// Email and LoginEmail hold the same string "email", so a lookup by either key finds the
        /// same property within one node.
        /// </summary>
        public const string Email = "email";
        public const string IntID = "idInt";
        public const string GuidID = "idGuid";
        // ---- Rep ----
        public const string Rep = "rep";

        // ---- Authenticate ----
        public const string AuthenticateNode = "auth";
        // ---- TwoFactorInit ----
        public const string NeedsTwoFactor = "needsTwoFactor";
        // ---- TwoFactor ----
        public const string TwoFactorID = "twoFactorID";
        public const string TwoFactorCode = "twoFactorCode";
        public const string TwoFactorMessage = "twoFactorMessage";
        /// <summary>
        /// LoginToken sits with the two-factor keys but is also written inside the auth node by
        /// AddAuthenticationDataManuallyDONOTUSE.
        /// </summary>
        public const string LoginToken = "loginToken";
        // ---- Email/Password/Tokne ----
        public const string LoginEmail = "email";
        /// <summary>
        /// Written as a string property of the auth node, next to the email and token.
        /// </summary>
        public const string LoginPassword = "password";

        // ---- License ----
        public const string LicenseNode = "license";
        public const string LicenseKeyMD5 = "licenseKeyMD5";
        public const string LicenseKeyExpiry = "licenseKeyExpiry";
        public const string LicenseLookupServerSide = "licenseLookupServerSide";

        // ---- PushService ----
        public const string PushServiceNode = "pushService";
        public const string PushServiceDataID = "dataID";
        public const string PushServiceUniqueID = "uniqueID";

        // ---- Item ----
        public const string ItemNode = "item";
        public const string ItemsNode = "items";
        public const string ItemsNeedData = "itemsNeedData";
        public const string IsSlimItems = "isSlimItems";
        public const string ItemID = "itemID";
        public const string ItemCount = "itemCount";
        public const string IsDeleted = "isDeleted";
        public const string DateTimeUTC = "dateTimeUTC";
        public const string MachineID = "machineID";
        public const string Data = "data";
        public const string DataVersion = "dataVersion";

        // ---- Function ----
        public const string FunctionNode = "function";
        public const string FunctionsNode = "functions";
        public const string FunctionID = "functionID";

        // ---- Generic ----
        public const string Name = "name";
        public const string Description = "description";

        // ---- Log Item ----
        public const string CreditCreatedBy = "createdBy";
        public const string CreditContributors = "contributors";
        public const string DateModifiedUTC = "dateModifiedUTC";

        // ---- Log Item Data ----
        public const string Text = "text";
        public const string References = "references";

        // -----------------------
        //       PUBLIC API
        // -----------------------

        // ---- ClipboardFusion: ProductKeyPoints ----
        public const string LanguageID = "languageID";
        public const string MinimumVersion = "minimumVersion";

        // ---- ClipboardFusion: RegisteredCount ----
        public const string DownloadCount = "downloadCount";
        /// <summary>
        /// LicenseKey and LicenseType use the short names key and type, unlike most keys here,
        /// which repeat their group in the name.
        /// </summary>
        public const string LicenseKey = "key";
        public const string LicenseType = "type";
        public const string ResellerID = "resellerID";

        /// <summary>
        /// Joins keys with '/' and adds no escaping: BuildPath(ErrorNode, ErrorID) gives
        /// "error/id", a single key comes back unchanged, and no keys give an empty string.
        /// </summary>
        public static string BuildPath(params string[] keys)
        {
            return string.Join("/", keys);
        }
    }
}
