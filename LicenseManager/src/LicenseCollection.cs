using System;
using System.Collections.Generic;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// A list of licences.
    /// </summary>
    public class LicenseCollection : List<LicenseData>
    {
        /// <summary>
        /// Sorts the licences in place by activation id
        /// </summary>
        public void SortByActivationId()
        {
            this.Sort((x, y) => string.CompareOrdinal(x.ActivationId, y.ActivationId));
        }

        /// <summary>
        /// Sorts the licences in place by fulfillment id
        /// </summary>
        public void SortByFulfillmentId()
        {
            this.Sort((x, y) => string.CompareOrdinal(x.FulfillmentId, y.FulfillmentId));
        }

        /// <summary>
        /// Finds the element that stands for the same licence as the given one: the same
        /// fulfillment id, or without fulfillment ids the same activation id and origin.
        /// </summary>
        /// <param name="license">Licence to look for, e.g. a freshly reloaded object</param>
        /// <returns>The matching element, or null</returns>
        public LicenseData Find(LicenseData license)
        {
            return this.Find(item => string.IsNullOrEmpty(item.FulfillmentId) || string.IsNullOrEmpty(license.FulfillmentId)
                ? string.Equals(item.ActivationId, license.ActivationId, StringComparison.Ordinal) && string.Equals(item.Origin, license.Origin, StringComparison.Ordinal)
                : string.Equals(item.FulfillmentId, license.FulfillmentId, StringComparison.Ordinal));
        }
    }
}
