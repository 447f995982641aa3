using System.Collections.Generic;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// A composite request stored in the brick, as read from its reference string.
    /// </summary>
    internal class StoredRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StoredRequest"/> class.
        /// </summary>
        internal StoredRequest()
        {
            this.Task = UtilityTask.None;
            this.Reference = string.Empty;
            this.FulfillmentIds = new List<string>();
            this.UpdateIds = new List<string>();
        }

        /// <summary>
        /// Gets or sets the task parsed from the reference prefix
        /// </summary>
        internal UtilityTask Task { get; set; }

        /// <summary>
        /// Gets or sets the full request reference, e.g. "Return: F1, F2"
        /// </summary>
        internal string Reference { get; set; }

        /// <summary>
        /// Gets the fulfillment ids of the request
        /// </summary>
        internal List<string> FulfillmentIds { get; private set; }

        /// <summary>
        /// Gets the update ids, aligned by index with FulfillmentIds
        /// </summary>
        internal List<string> UpdateIds { get; private set; }
    }
}
