/*
 * Turns stored request references of the form "Task: ids" into StoredRequest entries and links
 * them to licenses. ProcessStoreRequestResult parses one reference and appends it to the list only
 * when the task is Return or Update. MapFulfillmentIdsWithStoredRequest then copies the task, the
 * reference and, for updates, the paired update id onto a license whose fulfillment id appears in
 * a request.
 */
using System;
using System.Security;
using System.Security.Permissions;
using Microsoft.Win32;
using System.Windows.Forms;
using ActBrickDotNetWrapper;
using ActBrickDotNetWrapper.Application;
using JaldeMex.LicenseManager.Settings;
using System.ServiceModel;
using System.Collections.ObjectModel;

namespace JaldeMex.LicenseManager.Utility
{
    internal static class BrickHelper
    {
        internal static void ProcessStoreRequestResult(Collection<StoredRequest> storedList, CTStoredRequestInfo storedRequest)
        {
            var loadRequest = new StoredRequest();
            loadRequest.Task = UtilityTask.None;

            // A reference without ": " gives one part and adds nothing; parts after a second ": "
            // are ignored.
            string[] words = storedRequest.RequestReference.Split(new string[] { ": " },
                   StringSplitOptions.RemoveEmptyEntries);

            if (words.Length > 1)
            {
                // The enum's type converter maps the text before ": " to a UtilityTask name.
                var converter = System.ComponentModel.TypeDescriptor.GetConverter(loadRequest.Task);
                if (converter != null)
                {
                    //"cast" the custom action string to a concrete UtilityTask value
                    loadRequest.Task = (UtilityTask)converter.ConvertFromString(words[0]);
                }
                loadRequest.Reference = storedRequest.RequestReference;

                if (loadRequest.Task == UtilityTask.Return)
                {
                    //for return, there is a list of fullfilmentIds
                    foreach (var t in words[1].Split(new string[] { ",", ";", " " }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        loadRequest.FulfillmentIds.Add(t);
                    }

                    storedList.Add(loadRequest);
                }

                if (loadRequest.Task == UtilityTask.Update)
                {
                    //for update there is a list of tuples fulfillmentid -> updateId
                    foreach (var t in words[1].Split(new string[] { ";", " " }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string[] idParts = null;
                        idParts = t.Split(new string[] { ",", " " }, StringSplitOptions.RemoveEmptyEntries);
                        if (idParts.GetUpperBound(0) == 1)
                        {
                            loadRequest.FulfillmentIds.Add(idParts[0]);
                            loadRequest.UpdateIds.Add(idParts[1]);
                        }
                    }

                    storedList.Add(loadRequest);
                }
            }
         
        }

        internal static void MapFulfillmentIdsWithStoredRequest(LicenseData license, StoredRequest request)
        {
            int pos = 0;
            foreach (string f in request.FulfillmentIds)
            {
                    // The first ordinal match wins and the method returns after it; with no match
                    // the license is left unchanged.
                    if (f.Equals(license.FulfillmentId, System.StringComparison.Ordinal))
                    {

                        license.StoredTask = request.Task;

                        license.StoredReference = request.Reference;

                        if (request.Task == UtilityTask.Update)
                        {
                            // IndexOf gives the id's first position, which is where its update id
                            // was added in UpdateIds.
                            pos = request.FulfillmentIds.IndexOf(f);
                            license.UpdateId = request.UpdateIds[pos];
                        }
                        //save the other fulfilmentIds that correspond to the Reference
                        foreach (string m in request.FulfillmentIds)
                        {
                            // Every copy of the license's own id is left out of RequestMembers.
                            if (!m.Equals(license.FulfillmentId, System.StringComparison.Ordinal))
                            {
                                license.RequestMembers.Add(m);
                            }

                        }
                        return;
                    }
           }
      }
    }
}
