/*
 * Reads a Uri's query in the forms other code needs: parsed into name/value pairs, with or without
 * its leading '?', or joined to the path.
 */
using System;

namespace ElvoRio
{
   public static class ExtensionUri
    {
        public static System.Collections.Specialized.NameValueCollection QueryParsed(this Uri uri)
        {
            return System.Web.HttpUtility.ParseQueryString(uri.QueryWithoutLeadingQuestionMark());

        }
        public static string GetFullRelativeUrlWithQueryString(this Uri uri)
        {
            return uri.PathAndQuery;
        }

        public static string QueryWithLeadingQuestionMark(this Uri uri)
        {
            if (uri.Query.StartsWithOrdinalIgnoreCase("?"))
            {
                return uri.Query;
            }
            // Uri.Query is empty when there is no query, so this then returns a lone "?".
            return "?" + uri.Query;
        }

        public static string QueryWithoutLeadingQuestionMark(this Uri uri)
        {
            return uri.Query.TrimStart('?');
        }
    }
}
