/*
 * Builds and parses Shell navigation routes that carry an owner ID and an optional group ID as key
 * and ID pieces joined by underscores. Routes come from the Org and Group factories and are
 * followed with GoToAsync; LoadCurrentRoute parses Shell's current location back into IDs and
 * falls back to the last owner ID saved in settings.
 */
using ElvoRio;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalriRix
{
    public class GalriRixRoute
    {
        private const string OwnerIDKey = "owner";
        private const string GroupIDKey = "group";

        public readonly Guid OwnerID;
        public readonly Guid GroupID;
        private Dictionary<string, Guid> RouteIDs;

        public static GalriRixRoute Org(Guid ownerID)
        {
            return new GalriRixRoute(ownerID, Guid.Empty, null);
        }
        public static GalriRixRoute Group(Guid ownerID, Guid groupID)
        {
            return new GalriRixRoute(ownerID, groupID, null);
        }

        private GalriRixRoute(Guid ownerID, Guid groupID, Dictionary<string, Guid> routeIDs)
        {
            OwnerID = ownerID;
            GroupID = groupID;
            RouteIDs = routeIDs ?? new Dictionary<string, Guid>();
        }

        public const string BaseRoute = "//root";
        private const string RouteIDSeparator = "_";

        public string Route
        {
            get
            {
                // For owner a and group b this gives "owner_a_group_b"; with an empty owner ID and
                // no group it is just "owner".
                var sb = BuildRouteID(OwnerIDKey, OwnerID);

                if (GroupID != Guid.Empty)
                {
                    sb += RouteIDSeparator + BuildRouteID(GroupIDKey, GroupID);
                }
                return sb;
            }
        }
        public Task GoToAsync()
        {
            // The "///" prefix makes Shell treat the route as absolute.
            return Shell.Current.GoToAsync("///" + Route);
        }

        public bool TryGetID(string key, out Guid id)
        {
            // Only routes from LoadCurrentRoute hold parsed IDs; those from Org or Group always
            // return false.
            return RouteIDs.TryGetValue(key, out id);
        }

        public override string ToString()
        {
            return Route;
        }

        private static string BuildRouteID(string key, Guid id)
        {
            if (string.IsNullOrEmpty(key))
            {
                return "";
            }

            var route = key;
            if (id != Guid.Empty)
            {
                BFStrings.AppendWithSeparator(ref route, RouteIDSeparator, id.ToStringLowerInvariant());
            }

            return route;
        }

        public static GalriRixRoute LoadCurrentRoute()
        {
            var routeIDs = ParseID(Shell.Current.CurrentState.Location.ToString());

            var ownerID = routeIDs.GetValueForKeySAFE(OwnerIDKey, Guid.Empty);
            var groupID = routeIDs.GetValueForKeySAFE(GroupIDKey, Guid.Empty);

			//
			// If no owner, try to pull it out of cache - this way we load the last logged in org
			//
			if (ownerID == Guid.Empty)
            {
                ownerID = GalriRixSettings.ReadCacheValue(GalriRixSettings.CacheKey_LastOwnerID, "").ToGuid();
			}

            return new GalriRixRoute(ownerID, groupID, routeIDs);
        }

        public static Dictionary<string, Guid> ParseID(string navState)
        {
            var routeIDs = new Dictionary<string, Guid>();

            string route = "";
            if (!string.IsNullOrEmpty(navState))
            {
                // Strips "//root" and surrounding slashes, then pairs the pieces:
                // "owner_x_group_y" gives owner to x and group to y, while an odd count such as
                // "owner" alone gives an empty dictionary.
                route = navState.Replace(BaseRoute, "").Trim(new char[] { '/' });
            }

            var pieces = route.SplitOrdinalIgnoreCase(RouteIDSeparator, true);
            if (pieces != null && pieces.Length % 2 == 0)
            {
                for (int i = 0; i < pieces.Length; i += 2)
                {
                    // A repeated key keeps its last ID.
                    routeIDs[pieces[i]] = pieces[i + 1].ToGuid();
                }
            }

            return routeIDs;
        }
    }
}
