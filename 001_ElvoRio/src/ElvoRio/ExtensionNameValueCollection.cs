using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Web;

namespace ElvoRio
{
    /// <summary>
    /// Query strings are built in key order, and null keys are skipped in both builders.
    /// </summary>
    public static class ExtensionNameValueCollection
    {

        /// <summary>
        /// returns a query string portion of a URL based on the values in the collection
        /// values should already be urlencoded and this function will NOT urlencode for you.
        /// returns the query string with a leading question mark if any collection values exist
        /// returns an empty string if no values exist in the collection.
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static string QueryStringifyValuesShouldBeUrlEncoded(this NameValueCollection collection)
        {
            if (collection.Count == 0)
            {
                return "";
            }
            else
            {
                StringBuilder ret = new StringBuilder();

                // The first pair gets "?" and each later pair "&": ?a=1&b=2.
                string questionMarkOrAndPersand = "?";

                // With several values under one key, the indexer returns them joined by commas.
                foreach (string key in collection.Keys)
                {
                    if (key != null)
                    {
                        ret.Append(questionMarkOrAndPersand);
                        ret.Append(key);
                        ret.Append("=");
                        ret.Append(collection[key]);

                        questionMarkOrAndPersand = "&";
                    }
                }

                return ret.ToString();
            }
        }




        /// <summary>
        /// returns a query string portion of a URL based on the values in the collection
        /// values should NOT already be urlencoded and this function will urlencode for you.
        /// returns the query string with a leading question mark if any collection values exist.
        /// returns an empty string if no values exist in the collection.
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static string QueryStringifyUrlEncodeValues(this NameValueCollection collection)
        {
            if (collection.Count == 0)
            {
                return "";
            }
            else
            {
                StringBuilder ret = new StringBuilder();

                string questionMarkOrAndPersand = "?";

                foreach (string key in collection.Keys)
                {
                    if (key != null)
                    {
                        ret.Append(questionMarkOrAndPersand);
                        ret.Append(key);
                        ret.Append("=");
                        // UrlEncode turns spaces into "+".
                        ret.Append(HttpUtility.UrlEncode(collection[key]));

                        questionMarkOrAndPersand = "&";
                    }
                }

                return ret.ToString();
            }
        }






        /// <summary>
        /// Adds a name-value pair to the collection if the given name
        /// is not already present. If the name is already present, 
        /// then it updates the value of the existing pair instead.
        /// </summary>
        public static void AddOrUpdate(this NameValueCollection collection, string key, string value)
        {
            // The key is matched ignoring case, and setting the indexer replaces every value
            // stored under that key.
            if (collection.HasKey(key))
            {
                collection[key] = value;
            }
            else
            {
                collection.Add(key, value);
            }
        }

        /// <summary>
        /// An existing key gets valueForUpdate and a new key gets valueForAdd.
        /// </summary>
        public static void AddOrUpdate(this NameValueCollection collection, string key, string valueForAdd, string valueForUpdate)
        {
            if (collection.HasKey(key))
            {
                collection[key] = valueForUpdate;
            }
            else
            {
                collection.Add(key, valueForAdd);
            }
        }

        /// <summary>
        /// Determines whether or not we have the given key, using a 
        /// case insensitive comparison.
        /// </summary>
        public static bool HasKey(this NameValueCollection collection, string key)
        {
            foreach (string keyIn in collection.AllKeys)
            {
                if (keyIn != null && keyIn.EqualsOrdinalIgnoreCase(key))
                {
                    //  Match
                    return true;
                }
            }

            //  No match
            return false;
        }

        /// <summary>
        /// Returns a List of all keys in this collection - does not include any null entries.
        /// </summary>
        public static ICollection<string> AllKeysNoNulls(this NameValueCollection collection)
        {
            var cookieNames = new List<string>();

            foreach (string cookieName in collection.AllKeys)
            {
                if (cookieName != null)
                {
                    cookieNames.Add(cookieName);
                }
            }

            return cookieNames;
        }

    }
}
