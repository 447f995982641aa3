using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// One licence as the brick, a licence server or a dongle file reports it.
    /// </summary>
    public class LicenseData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseData"/> class.
        /// </summary>
        public LicenseData()
        {
            this.FulfillmentType = FulfillmentType.Undefined;
            this.Status = LicenseState.Undefined;
            this.ExpirationType = string.Empty;
            this.StoredTask = UtilityTask.None;
            this.RequestMembers = new Collection<string>();
            this.DongleStatus = DongleState.Undefined;
            this.DongleType = LicenseType.Undefined;
            this.Method = ActivationMethod.Undefined;
        }

        /// <summary>
        /// Gets or sets the activation id
        /// </summary>
        public string ActivationId { get; set; }

        /// <summary>
        /// Gets or sets the fulfillment id from the brick
        /// </summary>
        public string FulfillmentId { get; set; }

        /// <summary>
        /// Gets or sets the fulfillment kind
        /// </summary>
        public FulfillmentType FulfillmentType { get; set; }

        /// <summary>
        /// Gets or sets the product name
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Gets or sets the product version
        /// </summary>
        public string ProductVersion { get; set; }

        /// <summary>
        /// Gets or sets the part number
        /// </summary>
        public string PartNumber { get; set; }

        /// <summary>
        /// Gets or sets the licence state
        /// </summary>
        public LicenseState Status { get; set; }

        /// <summary>
        /// Gets or sets the brick's expiry text: "permanent" or the date text
        /// </summary>
        public string ExpirationType { get; set; }

        /// <summary>
        /// Gets or sets the parsed expiry (DateTime.MaxValue for a permanent licence)
        /// </summary>
        public DateTime ExpiryDate { get; set; }

        /// <summary>
        /// Gets the expiry for display: the permanent text, or the expiry date as a short date
        /// of the current culture (readable by Convert.ToDateTime)
        /// </summary>
        public string ExpirationDate
        {
            get
            {
                if (string.IsNullOrEmpty(this.ExpirationType) || this.ExpirationType.Equals(UtilityLiterals.PermanentLicense, StringComparison.OrdinalIgnoreCase))
                {
                    return this.ExpirationType;
                }

                return this.ExpiryDate.ToString("d", CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Gets or sets the days of an offline (detached) licence
        /// </summary>
        public int Duration { get; set; }

        /// <summary>
        /// Gets or sets where the licence comes from: "host:port" of its server, or a dongle file path
        /// </summary>
        public string Origin { get; set; }

        /// <summary>
        /// Gets the licence server host, taken from Origin "host:port"
        /// </summary>
        public string ServerName
        {
            get { return (this.Origin ?? string.Empty).Split(':')[0]; }
        }

        /// <summary>
        /// Gets the licence server port, taken from Origin "host:port"
        /// </summary>
        public string ServerPort
        {
            get
            {
                string[] parts = (this.Origin ?? string.Empty).Split(':');
                return parts.Length > 1 ? parts[1] : UtilityLiterals.DefaultServerPort;
            }
        }

        /// <summary>
        /// Gets or sets the ASR file of a short-code licence
        /// </summary>
        public string AsrFile { get; set; }

        /// <summary>
        /// Gets or sets the short code created or found pending
        /// </summary>
        public string ShortCode { get; set; }

        /// <summary>
        /// Gets or sets the activation id of the update for this licence
        /// </summary>
        public string UpdateId { get; set; }

        /// <summary>
        /// Gets or sets the task of the stored request this licence belongs to
        /// </summary>
        public UtilityTask StoredTask { get; set; }

        /// <summary>
        /// Gets or sets the reference of the stored request this licence belongs to
        /// </summary>
        public string StoredReference { get; set; }

        /// <summary>
        /// Gets a value indicating whether the licence belongs to a stored request
        /// </summary>
        public bool IsMemberOfStoredRequest
        {
            get { return !string.IsNullOrEmpty(this.StoredReference); }
        }

        /// <summary>
        /// Gets the other fulfillment ids of the same stored request
        /// </summary>
        public Collection<string> RequestMembers { get; private set; }

        /// <summary>
        /// Gets or sets the copy number of a repeated product name in a server list
        /// </summary>
        public int SameproductCopyNumber { get; set; }

        /// <summary>
        /// Gets or sets the trust bits (7 = fully trusted)
        /// </summary>
        public int UntrustedReason { get; set; }

        /// <summary>
        /// Gets or sets the dongle id
        /// </summary>
        public string DongleId { get; set; }

        /// <summary>
        /// Gets or sets the dongle state
        /// </summary>
        public DongleState DongleStatus { get; set; }

        /// <summary>
        /// Gets or sets the dongle licence type
        /// </summary>
        public LicenseType DongleType { get; set; }

        /// <summary>
        /// Gets or sets the method by which the licence was last processed
        /// </summary>
        public ActivationMethod Method { get; set; }
    }
}
