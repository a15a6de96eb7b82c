/*
 * Data store that turns each group's JSON node into CSDevice objects owned by that group's
 * organisation.
 */
using ElvoRio;
using GalriRix;
using System.Collections.Generic;

namespace CloudShowManager
{
    public class CSDataStore : GalriRixDataStoreOrg<CSDevice>
    {
        protected override List<CSDevice> LoadGroupItems(GalriRixOrg<CSDevice> parentOwner, BFJsonNode nodeGroup)
        {
            // A null group, or a group with no "devices" child, yields an empty list rather than
            // null.
            var nodeDevices = nodeGroup == null ? null : nodeGroup.GetChildNodeNullable("devices");
            var ReturnList = new List<CSDevice>();

            if (nodeDevices == null)
            {
                return ReturnList;
            }

            foreach (var itemDevice in nodeDevices.Children)
            {
                // Each child node becomes one device. The CSDevice constructor throws on an empty
                // ID, so a single bad entry makes the whole load throw.
                ReturnList.Add(new CSDevice(parentOwner.ID, itemDevice));
            }
            return ReturnList;
        }

        protected override void LoadExtraDataOnRefresh(BFJsonNode jsonData)
        {
        }
        protected override void ClearExtraData()
        {
        }

    }
}
