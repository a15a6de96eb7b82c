/*
 * Implements the Instagram Basic Display OAuth flow and media listing: it builds the authorize
 * URL, trades an authorization code for a long-lived token, refreshes that token when it is near
 * expiry, and downloads and filters the user's media feed. BFIntegrationInstagramAccessToken
 * carries the token with its UTC expiry and round-trips through a single storage string. Callers
 * pass the token by ref into GetMediaImages, whose URL step may replace it with a refreshed one,
 * so the caller's variable can change and should be stored again with GetValueForStorage. The
 * static methods catch and log their failures and return an empty string, a null token or an empty
 * list instead of throwing; the authorize-URL builder returns the callback URL.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;

namespace ElvoRio
{
    public static class BFIntegrationInstagram
    {
        // https://developers.facebook.com/docs/instagram-basic-display-api/
        // https://graph.instagram.com/
        // https://developers.facebook.com/tools/debug/accesstoken/?access_token=AccessToken&version=v9.0
        // https://developers.facebook.com/apps/APP_ID/instagram-basic-display/basic-display/?business_id=BUSINESS_ID

        public static string BuildInstagramAuthorizeURL(string appID, string redirectURL, string callbackURL)
        {
            // The state value is the callback URL, base64-encoded from its UTF-8 bytes with '+'
            // swapped for '_', so the page to return to travels through the OAuth round trip
            // inside the query string. The '_' must be turned back into '+' before the value can
            // be base64-decoded. The same redirectURL has to be passed later to
            // GetLongLivedAccessTokenFromAuthCode, because the code exchange requires a matching
            // redirect_uri.
            try
            {
                // redirect uri is used by challenge to callback
                // callback will pass the callback url at the end

                NameValueCollection postData = new NameValueCollection
                {
                    {"response_type", "code"},                             
                    {"scope", "user_profile,user_media" },
                    {"client_id", appID},
                    {"state", BFConvert.ConvertToBase64StringUTF8(callbackURL).Replace("+", "_")},
                    {"redirect_uri", redirectURL}
                };

                return "https://api.instagram.com/oauth/authorize/" + postData.QueryStringifyUrlEncodeValues();
            }
            catch (Exception ex)
            {
                BFLog.Write("BFIntegrationInstagram", "GetLongLivedAccessTokenFromAuthCode", ex);
                // On failure the caller gets the callback URL back, so the user goes on to the
                // final page without authorization starting.
                return callbackURL;
            }
        }

        /// <summary>
        /// Runs a two-step exchange: the authorization code is traded for a short-lived token, and
        /// that token is then traded for a long-lived one. An empty response, a missing token or a
        /// non-positive expiry throws inside the try, is logged and yields null, so callers must
        /// null-check the result.
        /// </summary>
        public static BFIntegrationInstagramAccessToken GetLongLivedAccessTokenFromAuthCode(
            string appID, 
            string appSecret, 
            string code,
            string redirectURL)
        {
            string jsonTemp = "";
            try
            {
                // https://developers.facebook.com/docs/instagram-basic-display-api/guides/getting-access-tokens-and-permissions
                // https://developers.facebook.com/docs/instagram-basic-display-api/guides/long-lived-access-tokens 

                // 1 - Get short lived access token
                // 2 - Exchange short lived access for long lived acess token

                //(SHORT LIVED) ACCESS TOKEN
                // Expires in 1 hour 
                // Can be exchanged for a long lived access token
                //
                // LONG LIVED ACCESS TOKEN
                // Expires in 60 days
                // Can be refreshed as many times as desired.

                NameValueCollection postData = new NameValueCollection
                {
                    {"client_id", appID},                             
                    {"client_secret", appSecret},
                    {"grant_type", "authorization_code"},
                    {"redirect_uri", redirectURL},
                    {"code", code}
                };

                // Step one posts the app credentials, the code and the same redirect_uri used for
                // authorization as a form.
                jsonTemp = BFWeb.DownloadStringPostTHROWS(
                    "https://api.instagram.com/oauth/access_token", 
                    Encoding.UTF8, 
                    Encoding.UTF8, 
                    BFPublicEnums.BFProductID.NULL, 
                    null,
                    postData);
                if (string.IsNullOrEmpty(jsonTemp))
                {
                    throw new Exception("JSON is NULL. [1]");
                }

                string accessTokenShortLived = BFJson.ParseTHROWS(jsonTemp).ReadValueString("access_token");
                if (accessTokenShortLived.Length == 0)
                {
                    throw new Exception("AccessTokenShortLived is NULL.");
                }

                // Step two is a GET with the app secret and the short-lived token in the query
                // string; its response carries the long-lived token and its lifetime in seconds.
                jsonTemp = BFWeb.DownloadStringTHROWS(
                    "https://graph.instagram.com/access_token?grant_type=ig_exchange_token&client_secret=" +
                    appSecret + "&access_token="+ accessTokenShortLived,
                    Encoding.UTF8,
                    BFPublicEnums.BFProductID.NULL, 
                    null,
                    BFPublicEnums.BFWebClientCertificateModeEnum.Secure);
                if (string.IsNullOrEmpty(jsonTemp))
                {
                    throw new Exception("JSON is NULL. [2]");
                }
                BFJsonNode json = BFJson.ParseTHROWS(jsonTemp);

                string tempToken = json.ReadValueString("access_token");
                if (tempToken.Length == 0)
                {
                    throw new Exception("TempToken is NULL.");
                }

                // expires_in counts seconds from now. For example, 5184000 becomes an expiry 60
                // days after the current UTC time. Zero or a negative value is rejected.
                int tempExpiresIn = json.ReadValueInt("expires_in");
                if (tempExpiresIn <= 0)
                {
                    throw new Exception("TempExpiresIn is NULL.");
                }

                return new BFIntegrationInstagramAccessToken(tempToken, DateTime.UtcNow.AddSeconds(tempExpiresIn));
            }
            catch (Exception ex)
            {
                BFLog.Write("BFIntegrationInstagram", "GetLongLivedAccessTokenFromAuthCode", ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the given token unchanged while it has more than an hour left. Otherwise it asks
        /// the refresh endpoint for a new long-lived token and stamps it with a fresh expiry. Any
        /// failure, including an empty token, gives null, and GetMediaImagesGetURL then keeps using
        /// the old token.
        /// </summary>
        private static BFIntegrationInstagramAccessToken GetRefreshedLongLivedAccessToken(BFIntegrationInstagramAccessToken accessToken)
        {
            string jsonTemp = "";
            try
            {
                // tokens last 60 days, you may have to refresh it before you can use it.

                if (accessToken.HasValidToken == false)
                {
                    throw new Exception("AccessToken is not valid.");
                }

                // HasValidExpiryDate is false for an unknown expiry (DateTime.MinValue, as
                // FromStoredValue sets for a bare token), so such tokens are always sent for
                // refresh here.
                if (accessToken.HasValidExpiryDate)
                {
                    return accessToken;
                }

                jsonTemp = BFWeb.DownloadStringTHROWS(
                    "https://graph.instagram.com/refresh_access_token?grant_type=ig_refresh_token&access_token=" +
                    accessToken.AccessTokenEncoded,
                    Encoding.UTF8,
                    BFPublicEnums.BFProductID.NULL, 
                    null,
                    BFPublicEnums.BFWebClientCertificateModeEnum.Secure);
                if (string.IsNullOrEmpty(jsonTemp))
                {
                    throw new Exception("JSON is NULL.");
                }
                BFJsonNode json = BFJson.ParseTHROWS(jsonTemp);

                string tempToken = json.ReadValueString("access_token");
                if (tempToken.Length == 0)
                {
                    throw new Exception("TempToken is NULL.");
                }

                int tempExpiresIn = json.ReadValueInt("expires_in");
                if (tempExpiresIn <= 0)
                {
                    throw new Exception("TempExpiresIn is NULL.");
                }

                BFIntegrationInstagramAccessToken accessTokenNew = new BFIntegrationInstagramAccessToken(
                    tempToken,
                    DateTime.UtcNow.AddSeconds(tempExpiresIn));
                return accessTokenNew;
            }
            catch (Exception ex)
            {
                BFLog.Write("BFIntegrationInstagram", "GetRefreshedLongLivedAccessToken", ex);
                return null;
            }
        }
        /// <summary>
        /// Returns at most count image posts. The URL call first refreshes accessToken through ref,
        /// so the caller ends up holding the newest token. The download then builds its URL with
        /// that token. A failed download shows up in frameLoadErrorMessage from the collection step
        /// rather than as an exception.
        /// </summary>
        public static List<BFIntegrationInstagramMedia> GetMediaImages(
            ref BFIntegrationInstagramAccessToken accessToken, int count, out string frameLoadErrorMessage)
        {
            string jsonTemp = "";

            try
            {
                GetMediaImagesGetURL(ref accessToken, count);
                jsonTemp = GetMediaImagesJSON(ref accessToken, count);
                return GetMediaImagesCollection(jsonTemp, count, out frameLoadErrorMessage);
            }
            catch (Exception ex)
            {
                BFLog.Write("BFIntegrationInstagram", "GetMediaImages", jsonTemp, ex);
                frameLoadErrorMessage = "";
                return new List<BFIntegrationInstagramMedia>();
            }
        }
        public static string GetMediaImagesGetURL(ref BFIntegrationInstagramAccessToken accessToken, int count)
        {
            try
            {
                // The refresh returns the same object when no refresh is due and null when it
                // fails. Only a non-null result replaces the caller's token through ref.
                BFIntegrationInstagramAccessToken accessTokenTemp = GetRefreshedLongLivedAccessToken(accessToken);
                if (accessTokenTemp != null)
                {
                    accessToken = accessTokenTemp;
                }

                NameValueCollection postData = new NameValueCollection
                    {
                        {"access_token", accessToken.AccessTokenEncoded},
                        {"count", count.ToStringInvariant() },
                        // IMAGE, CAROUSEL_ALBUM, VIDEO
                        {"fields", "id,caption,media_type,media_url,permalink,thumbnail_url,timestamp,username"}
                    };

                return "https://graph.instagram.com/me/media/" + postData.QueryStringifyUrlEncodeValues();
            }
            catch (Exception ex)
            {
                BFLog.Write("BFIntegrationInstagram", "GetMediaImagesGetURL", ex);
                return "";
            }
        }
        public static string GetMediaImagesJSON(ref BFIntegrationInstagramAccessToken accessToken, int count)
        {
            try
            {
                return BFWeb.DownloadStringTHROWS(
                GetMediaImagesGetURL(ref accessToken, count),
                Encoding.UTF8,
                BFPublicEnums.BFProductID.NULL,
                null, 
                BFPublicEnums.BFWebClientCertificateModeEnum.Secure);
            }
            catch (Exception ex)
            {
                BFLog.Write("BFIntegrationInstagram", "GetMediaImagesJSON", ex);
                // Returning an empty string leads GetMediaImagesCollection to report "JSON is
                // NULL." as the frame error message.
                return "";
            }
        }
        /// <summary>
        /// Parses the media feed and keeps only items whose media_type is IMAGE, compared
        /// case-insensitively. It stops once count images are collected. Any failure is logged
        /// together with the raw JSON and returned as frameLoadErrorMessage with an empty list.
        /// </summary>
        public static List<BFIntegrationInstagramMedia> GetMediaImagesCollection(
            string json, int count, out string frameLoadErrorMessage)
        {
            try
            {
                if (json.Length == 0)
                {
                    throw new Exception("JSON is NULL.");
                }
                BFJsonNode node = BFJson.ParseTHROWS(json);

                List<BFIntegrationInstagramMedia> list = new List<BFIntegrationInstagramMedia>();
                // A response without a data node is treated as an empty feed, not an error.
                foreach (BFJsonNode child in node.GetChildNodeNullable("data")?.Children ?? new List<BFJsonNode>())
                {
                    if (child.ReadValueString("media_type").EqualsOrdinalIgnoreCase("IMAGE"))
                    {
                        list.Add(new BFIntegrationInstagramMedia(child));
                    }
                    // The cap is checked after every item, image or not. With count 2 and media
                    // types VIDEO, IMAGE, CAROUSEL_ALBUM, IMAGE, IMAGE, the loop stops after the
                    // fourth item holding two images. With count 0 or less it stops after the
                    // first item, returning that item if it was an image and an empty list
                    // otherwise.
                    if(list.Count >= count)
                    {
                        break;
                    }
                }

                frameLoadErrorMessage = "";
                return list;
            }
            catch (Exception ex)
            {
                BFLog.Write("BFIntegrationInstagram", "GetMediaImagesCollection", json, ex);
                frameLoadErrorMessage = ex.Message;
                return new List<BFIntegrationInstagramMedia>();
            }
        }
        
    }

    /// <summary>
    /// Holds a long-lived token plus its UTC expiry. Both fields are readonly, so a refresh
    /// produces a new instance rather than changing this one.
    /// </summary>
    public class BFIntegrationInstagramAccessToken
    {
        private const string StoredValueSeparator = "-::::-";

        public static BFIntegrationInstagramAccessToken FromStoredValue(string value)
        {
            // Stored values have the form token, separator, expiry ticks, as written by
            // GetValueForStorage. Exactly two parts restores both. Any other split, such as a bare
            // token with no separator, keeps the whole string as the token with an unknown expiry,
            // which forces a refresh on first use.
            string[] parts = value.SplitOrdinalIgnoreCase(StoredValueSeparator, true, false);
            if(parts.Length == 2)
            {
                return new BFIntegrationInstagramAccessToken(parts[0], parts[1].ToDateTimeFromLong());
            }
            else
            {
                // support legacy storage of access token alone.
                return new BFIntegrationInstagramAccessToken(value, DateTime.MinValue);
            }
        }

        public readonly string AccessTokenEncoded = "";
        public readonly DateTime AccessTokenExpiryUTC = DateTime.MinValue;

        public BFIntegrationInstagramAccessToken(string accessTokenEncoded, DateTime accessTokenExpiryUTC)
        {
            AccessTokenEncoded = accessTokenEncoded;
            AccessTokenExpiryUTC = accessTokenExpiryUTC;
        }
        public bool HasValidToken => AccessTokenEncoded.Length > 0;
        /// <summary>
        /// True only when the expiry is known and more than one hour away, so tokens are refreshed
        /// ahead of time. For example, a token expiring 45 minutes from now gives false, and
        /// GetRefreshedLongLivedAccessToken refreshes it.
        /// </summary>
        public bool HasValidExpiryDate
        {
            get
            {
                if (AccessTokenExpiryUTC != DateTime.MinValue)
                {
                    return AccessTokenExpiryUTC > DateTime.UtcNow.AddHours(1);
                }
                return false;
            }
        }                
        public string GetValueForStorage()
        {
            // The expiry is written as raw DateTime ticks, which FromStoredValue reads back with
            // ToDateTimeFromLong.
            return AccessTokenEncoded + StoredValueSeparator + AccessTokenExpiryUTC.Ticks.ToStringInvariant();
        }        
    }

    /// <summary>
    /// One media item copied out of a feed entry. Field names map to the API keys, for example
    /// PostURL comes from permalink.
    /// </summary>
    public class BFIntegrationInstagramMedia
    {
        public readonly string ID = "";
        public readonly string Caption = "";
        public readonly string PostURL = "";
        public readonly DateTime Timestamp = DateTime.MinValue;
        public readonly string MediaURL = "";
        public readonly string MediaType = "";
        public readonly string UserName = "";

        public BFIntegrationInstagramMedia(BFJsonNode node)
        {
            ID = node.ReadValueString("id");
            Caption = node.ReadValueString("caption");
            PostURL = node.ReadValueString("permalink");
            Timestamp = node.ReadValueString("timestamp").ToDateTime();
            MediaURL = node.ReadValueString("media_url");
            MediaType = node.ReadValueString("media_type");
            UserName = node.ReadValueString("username");
        }
    }
}
