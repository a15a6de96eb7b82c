namespace ElvoRio
{
    public static class BFAPIV2
    {
        /// <summary>
        /// The numeric values listed below are sent as invariant integers, as written by
        /// WriteHeadersDONOTUSE.
        /// </summary>
        internal const string PrefixReg = "BFAPI";
        
        /// <summary>
        /// The compression mode for the current request or response (prev named "UploadCompress" and "DownloadCompress")
        /// Values:
        ///   0: None
        ///   1: GZIP
        ///   2: ZIP
        /// </summary>
        public const string BFAPIHeader_CompressionMode = "BFAPI-CompressionMode";

        /// <summary>
        /// The accepted compression modes (prev named "UploadCompress" and "DownloadCompress")
        /// Values:
        ///   0: None
        ///   1: GZIP
        ///   2: ZIP
        ///   3: GZIP+ZIP
        /// </summary>
        public const string BFAPIHeader_CompressionAccepts = "BFAPI-CompressionAccepts";
        /// <summary>
        /// The target product ID
        /// Values:
        ///   See BFProductID
        /// </summary>
        public const string BFAPIHeader_TargetProductID = "BFAPI-TargetProductID"; // (prev. client:productID)
        /// <summary>
        /// The client app ID
        /// Values:
        ///   See BFAPIAppIDEnum
        /// </summary>
        public const string BFAPIHeader_ClientAppID = "BFAPI-ClientAppID"; // (prev. client:appID)
        /// <summary>
        /// The version of the client, in raw form, May include a suffix.
        /// </summary>
        public const string BFAPIHeader_ClientAppVersion = "BFAPI-ClientAppVersion"; // (prev. client:appVersion)
        /// <summary>
        /// The timestamp of the request being made from the client. This is UTC.
        /// </summary>
        public const string BFAPIHeader_ClientTimeTicks = "BFAPI-ClientTimeTicks"; // (prev. client:timestampTicks)
        /// <summary>
        /// The device language
        /// </summary>
        public const string BFAPIHeader_ClientLanguageID = "BFAPI-ClientLanguageID"; // (prev. client:languageID)

        /// <summary>
        /// Set to true to have errors returned in plain text.
        /// (default: GZIP+ZIP errors)
        /// </summary>
        public const string BFAPIHeader_PlainTextErrors = "BFAPI-PlainTextErrors";

        /// <summary>
        /// Is this an embedded request from a real client (HELPFUL FOR DEBUGGING)
        /// </summary>
        public const string BFAPIHeader_IsEmbeddedRequestFromRealClient = "BFAPI-IsEmbeddedRequestFromRealClient";



        /// <summary>
        /// Chooses the host from the global target mode; any mode other than LOCAL or DEV resolves
        /// to production. CloudShow and CloudShowManager share one host, and products not listed
        /// fall back to the generic host.
        /// </summary>
        public static string GetAPIHost(BFPublicEnums.BFProductID apiProductID)
        {
            // The LOCAL branch also enables self-signed certificates, as a side effect of building
            // a URL, through a call whose name limits it to the UI thread.
            if (BFAPI.TargetServerMode == BFPublicEnums.BFAPIForceTargetServerModeEnum.LOCAL)
            {
                // This generates false-positive errors, so we can't audit on RELEASE. But this is required for TESTING.
                BFWeb.AllowSelfSignedSSLCertificatesUITHREADONLY();
                if (apiProductID == BFPublicEnums.BFProductID.CheckCentral)
                {
                    return "https://api.local.statusboard.example";
                }

                if (apiProductID == BFPublicEnums.BFProductID.ClipboardFusion)
                {
                    return "https://api.local.clipsync.example";
                }

                if (apiProductID == BFPublicEnums.BFProductID.CloudShow)
                {
                    return "https://api.local.slidecast.example";
                }

                if (apiProductID == BFPublicEnums.BFProductID.CloudShowManager)
                {
                    return "https://api.local.slidecast.example";
                }

                if (apiProductID == BFPublicEnums.BFProductID.WallpaperFusion)
                {
                    return "https://api.local.backdrops.example";
                }

                return "https://api.local.toolvendor.example";
            }
            else if (BFAPI.TargetServerMode == BFPublicEnums.BFAPIForceTargetServerModeEnum.DEV)
            {
                if (apiProductID == BFPublicEnums.BFProductID.CheckCentral)
                {
                    return "https://api.dev.statusboard.example";
                }

                if (apiProductID == BFPublicEnums.BFProductID.ClipboardFusion)
                {
                    return "https://api.dev.clipsync.example";
                }

                if (apiProductID == BFPublicEnums.BFProductID.CloudShow)
                {
                    return "https://api.dev.slidecast.example";
                }

                if (apiProductID == BFPublicEnums.BFProductID.CloudShowManager)
                {
                    return "https://api.dev.slidecast.example";
                }

                if (apiProductID == BFPublicEnums.BFProductID.WallpaperFusion)
                {
                    return "https://api.dev.backdrops.example";
                }

                return "https://api.dev.toolvendor.example";
            }
            else // PRODUCTION
            {
                if (apiProductID == BFPublicEnums.BFProductID.CheckCentral)
                {
                    return "https://api.statusboard.example";
                }

                if (apiProductID == BFPublicEnums.BFProductID.ClipboardFusion)
                {
                    return "https://api.clipsync.example";
                }

                if (apiProductID == BFPublicEnums.BFProductID.CloudShow)
                {
                    return "https://api.slidecast.example";
                }

                if (apiProductID == BFPublicEnums.BFProductID.CloudShowManager)
                {
                    return "https://api.slidecast.example";
                }

                if (apiProductID == BFPublicEnums.BFProductID.WallpaperFusion)
                {
                    return "https://api.backdrops.example";
                }

                return "https://api.toolvendor.example";
            }
        }
        
        /// <summary>
        /// Caching is used only when cache parameters are given and the function is one of the
        /// three listed.
        /// </summary>
        public static bool UseAPICaching(BFPublicEnums.BFAPIFunctionEnum function, BFAPICacheParameters cacheParameters)
        {
            if (cacheParameters == null)
            {
                return false;
            }

            return
                function == BFPublicEnums.BFAPIFunctionEnum.GetSearchResults ||
                function == BFPublicEnums.BFAPIFunctionEnum.GetTags ||
                function == BFPublicEnums.BFAPIFunctionEnum.GeoLookup;
        }


        public static readonly string TextDefault_PromptTwoFactorImportOldCredentials =
            "This application now supports two-factor authentication, and you currently have it enabled on your account." + System.Environment.NewLine +
                System.Environment.NewLine +
                "Please enter the Two-Factor Code that was just sent to your device." + System.Environment.NewLine +
                "If you don't receive it within a few minutes, please contact PelroRa Support.";
    }
}
