/*
 * Specializes the data store for organisations as owners: one cache key, one GetOrgs API call that
 * asks for groups and data, and parsing of the returned orgs into Owners, Groups and Items.
 * Subclasses supply how items are read from a group node and any extra data carried in the same
 * response.
 */
using ElvoRio;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using static ElvoRio.BFPublicEnums;

namespace GalriRix
{
	public abstract class GalriRixDataStoreOrg<T> : GalriRixDataStoreBase<GalriRixOrg<T>, T> where T : GalriRixModelBase
	{
		/// <summary>
		/// A new list is built on each read, holding the single key under which the org JSON is
		/// cached.
		/// </summary>
		public override List<GalriRixCacheKey> APIDataCacheKeys => new List<GalriRixCacheKey>() { new GalriRixCacheKey("OrgData") };

		public override WelsaRoDateTimeFormat CurrentDateTimeFormat => _currentOwner?.DateTimeFormat ?? WelsaRoDateTimeFormat.Default;

		protected abstract List<T> LoadGroupItems(GalriRixOrg<T> parentOwner, BFJsonNode nodeGroup);
        protected abstract void LoadExtraDataOnRefresh(BFJsonNode jsonData);
        protected abstract void ClearExtraData();

        protected override async Task<BFAPIResponseV2> LoadAPIResponse(GalriRixCacheKey key)
        {
            // Sent with no org ID; a null request, meaning no saved login, yields null, which
            // LoadData treats as a failed load.
            var request = await GalriRixAPI.BuildApiRequestWithSavedUserAuthAsyncTHROWS(BFProductID.CloudShow, Guid.Empty);
            if (request == null)
            {
                return null;
            }

            request.JSONWriter.AddPropertyBool("includeGroupsAndData", true);
            return await request.SendRequestNoWindowASYNC(BFAPIFunctionEnum.GetOrgs, null, VersionTracking.CurrentVersion);
        }

        protected override void LoadDataWorker(GalriRixCacheKey key, BFJsonNode apiRootNode, Guid currentOwnerID)
        {
            var nodeOrgs = apiRootNode.GetChildNodeNullable("orgs");
            if (nodeOrgs == null)
            {
                return;
            }

            // Null children are skipped; an org without a groups node gets no Groups entry, so
            // GetGroupsAsync returns an empty list for it.
            foreach (var jsonOwner in nodeOrgs.Children)
            {
                if (jsonOwner == null)
                {
                    continue;
                }

                var owner = new GalriRixOrg<T>(jsonOwner.ReadValueGuid("id"), jsonOwner.ReadValueString("name"), jsonOwner.ReadValueString("url"), jsonOwner.ReadValueInt("timezoneOffsetMins"), jsonOwner.ReadValueString("dateFormat"), jsonOwner.ReadValueString("timeFormat"));

                var jsonGroups = jsonOwner.GetChildNodeNullable("groups");
                if (jsonGroups != null)
                {
                    var mygroups = new BFDictionaryOrdered<Guid, GalriRixGroup<T>>();
                    foreach (var jsonGroup in jsonGroups.Children)
                    {
                        if (jsonGroup == null)
                        {
                            continue;
                        }

                        List<T> items = LoadGroupItems(owner, jsonGroup);
                        foreach (var item in items)
                        {
                            // Written by ID, so an item repeated later in the response replaces
                            // the earlier one; a repeated group ID likewise keeps the last group.
                            Items[item.ID] = item;
                        }
                        var mygroup = new GalriRixGroup<T>(owner.ID, jsonGroup.ReadValueGuid("id"), jsonGroup.ReadValueString("name"), jsonGroup.ReadValueBool("collapsed"), items);
                        mygroups[mygroup.ID] = mygroup;
                    }
                    Groups[owner.ID] = mygroups;
                }

                Owners.Add(owner);

                // Restores the current org when it appears in the new data, raising
                // PropertyChanged only if it differs.
                if (owner.ID == currentOwnerID)
                {
                    CurrentOwner = owner;
                }
            }

            // Called once per response, after all orgs are added.
            LoadExtraDataOnRefresh(apiRootNode);
        }

    }
}
