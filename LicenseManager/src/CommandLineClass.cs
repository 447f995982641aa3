/*
 * Parses command-line options into settings for a license utility run: the requested task,
 * language, email, product name and version, and the activation IDs to process. The constructor
 * does all of the work. It reads each option in turn, then runs consistency checks over the
 * collected values, and reports problems through Error and ErrorMessage rather than by throwing.
 * Because each check simply assigns Error, a later failure replaces an earlier one, so callers see
 * only the last problem found. The collection properties are created on first access and so are
 * never null.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace JaldeMex.LicenseManager.Utility
{
    public class CommandLineClass
    {
        #region Constructors
        private bool _autoRenewAlreadytakenOfflineLicenses = false;

        public CommandLineClass()
        {
        }

        /// <summary>
        /// options must not be null, because its Length is read straight away. An empty array skips
        /// parsing but still runs the checks below.
        /// </summary>
        public CommandLineClass(string[] options)
        {
            if (options.Length != 0)
            {
                foreach (string option in options)
                {
                    // Splitting on "=" and removing empty parts decides the form of the option:
                    // "EXPERT" gives one part (a flag) and "language=German" gives two (a key and
                    // a value). Options with no parts or with three or more parts, such as
                    // "a=b=c", match neither branch and are ignored without an error.
                    string[] split = option.Split(new string[] { "=", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    if (split.Length == 1)
                    {
                        // Flags are matched against the whole option, ignoring case, so any text
                        // that Split removed (such as a trailing line break) stops the flag from
                        // matching and it is reported as unknown.
                        if (option.Equals("EXPERT", StringComparison.OrdinalIgnoreCase))
                        {
                            this.ExpertMode = true;
                        }
                        else if (option.Equals("ACTIVATE", StringComparison.OrdinalIgnoreCase))
                        {
                            this.Task = UtilityTask.Activate;
                        }
                        else if (option.Equals("HideRegReminder", StringComparison.OrdinalIgnoreCase))
                        {
                            this.HideRegistrationReminder = true;
                        }
                        else if (option.Equals("AutoRenewOfflineLicenses", StringComparison.OrdinalIgnoreCase))
                        {
                            this.AutoRenewAlreadytakenOfflineLicenses = true;
                        }
                        else
                        {
                            this.Error = CommandLineError.UnknownOption;
                        }
                    }
                    else if (split.Length == 2)
                    {
                        if (split[0].Equals("language", StringComparison.OrdinalIgnoreCase))
                        {
                            // The converter is looked up from the property's current value, so it
                            // belongs to the ToolLanguage type. An unrecognised language name can
                            // throw from ConvertFromString instead of setting Error.
                            TypeConverter converter = TypeDescriptor.GetConverter(this.Language);
                            if (converter != null)
                            {
                                this.Language = (ToolLanguage)converter.ConvertFromString(split[1]);
                            }
                        }
                        if (split[0].Equals("email", StringComparison.OrdinalIgnoreCase))
                        {
                            ErrorState validResult = ErrorState.Success;
                            // The wrapper is used only for the address check and is disposed
                            // straight after it. When the check fails, Email keeps its previous
                            // value.
                            using (BrickWrapperInterface brickWrapper = new BrickWrapperInterface(ToolLanguage.English))
                            {
                                validResult = brickWrapper.IsValidEmailAddressCheck(split[1]);
                            }
                            if (validResult != ErrorState.Success)
                            {
                                this.Error = CommandLineError.InvalidEmail;
                                this.ErrorMessage = Properties.ErrorMessage.CommandInvalidEmail;
                            }

                            else
                            {
                                this.Email = split[1];
                            }
                        }
                        // The raw value is kept in ActivationId, and the value is split on '|'
                        // into ActivationIds. For example, "Id=A|B|C" adds three IDs. Products is
                        // cleared before being rebuilt from ActivationIds.
                        if (split[0].Equals("Id", StringComparison.OrdinalIgnoreCase))
                        {
                            Products.Clear();
                            ActivationId = split[1];
                            string[] ids = split[1].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string id in ids)
                            {
                                ActivationIds.Add(id);
                            }
                            // More than ten IDs records an error, but parsing continues and every
                            // ID still becomes a product.
                            if (ActivationIds.Count > 10)
                            {
                                Error = CommandLineError.TooManyLicensesToActivate;
                                ErrorMessage = Properties.ErrorMessage.CommandTooManyLicense;
                            }
                            foreach (string id in ActivationIds)
                            {
                                LicenseData data = new LicenseData() { ActivationId = id };
                                if (data != null)
                                {
                                    Products.Add(data);
                                }
                            }
                        }
                        if (split[0].Equals("product", StringComparison.OrdinalIgnoreCase))
                        {
                            this.ProductName = split[1];
                        }
                        if (split[0].Equals("version", StringComparison.OrdinalIgnoreCase))
                        {
                            this.Determinant = split[1];
                        }
                    }
                }
            }
            // When no task was given and the activation ID is not a free-tool ID, a version and a
            // product name are required. If both are missing, NameMissing is checked second and so
            // is the error that remains.
            if (this.task == UtilityTask.None)
            {
                if (!BrickUtilities.IsFreeToolId(ActivationId))
                {
                    if (string.IsNullOrEmpty(this.Determinant))
                    {
                        this.Error = CommandLineError.VersionMissing;
                        this.ErrorMessage = Properties.ErrorMessage.CommandlineMissingVersion;
                    }
                    if (string.IsNullOrEmpty(this.ProductName))
                    {
                        this.Error = CommandLineError.NameMissing;
                        this.ErrorMessage = Properties.ErrorMessage.CommandlineMissingName;
                    }
                }
            }
            // When no task was given, any product name or version is blanked after the check
            // above. As a result, for an instance built by this constructor with no task, Used
            // ends up false.
            if (this.task == UtilityTask.None)
            {
                if (!string.IsNullOrEmpty(this.Determinant) || !string.IsNullOrEmpty(this.ProductName))
                {
                    this.ProductName = "";
                    this.Determinant = "";
                }
            }

            // Check for free and commercial tools together
            bool freeToolEncountered = false;
            bool commercialToolEncountered = false;
            // Each product is classed as free or commercial by its activation ID, which feeds the
            // two combination rules below.
            foreach (LicenseData data in Products)
            {
                if (BrickUtilities.IsFreeToolId(data.ActivationId))
                {
                    freeToolEncountered = true;
                }
                else
                {
                    commercialToolEncountered = true;
                }
            }
            // Free and commercial IDs in one request cannot be activated together.
            if (commercialToolEncountered)
            {
                if (freeToolEncountered)
                {
                    Error = CommandLineError.ImpossibleActivation;
                    ErrorMessage = Properties.ErrorMessage.CommandFreeandCommercial;
                }
            }
            // Several IDs that are all free are also rejected. For example, two free IDs give
            // freeToolEncountered true, commercialToolEncountered false and a count of 2, which
            // sets ImpossibleActivation.
            if (Products.Count > 1)
            {
                if (freeToolEncountered && (!commercialToolEncountered))
                {
                    Error = CommandLineError.ImpossibleActivation;
                    ErrorMessage = Properties.ErrorMessage.CommandMultipleFreeTools;
                }
            }
        }

        public bool AutoRenewAlreadytakenOfflineLicenses
        {
            get { return _autoRenewAlreadytakenOfflineLicenses; }
            set { _autoRenewAlreadytakenOfflineLicenses = value; }
        }
        #endregion

        #region Properties

        #region Program Control Properties

        private UtilityTask task = UtilityTask.None;
        public UtilityTask Task
        {
            get { return this.task; }
            set { this.task = value; }
        }

        #endregion

        #region Core Properties

        public ToolLanguage Language
        {
            get;
            set;
        }

        public string ProductName
        {
            get;
            set;
        }

        public string Determinant
        {
            get;
            set;
        }

        public string Email
        {
            get;
            set;
        }

        public bool EmailOpt
        {
            get;
            set;
        }

        public string EmailOptString
        {
            get;
            set;
        }

        private string activationId = "";
        public string ActivationId
        {
            get { return this.activationId; }
            set { this.activationId = value; }
        }

        private Collection<string> activationIds;
        public Collection<string> ActivationIds
        {
            get
            {
                if (activationIds == null)
                {
                    activationIds = new Collection<string>();
                }
                return activationIds;
            }
        }

        #endregion

        #region Audit Properties
        /// <summary>
        /// True when a task was set, or when a product name or version is present.
        /// </summary>
        public bool Used
        {
            get { return this.Task != UtilityTask.None || !string.IsNullOrEmpty(this.ProductName) || !string.IsNullOrEmpty(this.Determinant); }
        }

        private Collection<ActivationMethod> methods;
        #endregion
        #region Activation Queue Properties

        /// <summary>
        /// Created empty on first access. The constructor never adds to it.
        /// </summary>
        public Collection<ActivationMethod> Methods
        {
            get
            {
                if (this.methods == null)
                {
                    this.methods = new Collection<ActivationMethod>();
                }
                return this.methods;
            }
        }

        private LicenseCollection products;
        /// <summary>
        /// Created empty on first access and rebuilt by the "Id" option from ActivationIds.
        /// </summary>
        public LicenseCollection Products
        {
            get
            {
                if (this.products == null)
                {
                    this.products = new LicenseCollection();
                }
                return this.products;
            }
        }

        #endregion

        #region Error Reporting Properties

        /// <summary>
        /// Holds the last error assigned while parsing. Until an assignment is made it is the
        /// default value of CommandLineError.
        /// </summary>
        private CommandLineError errorValue;
        public CommandLineError Error
        {
            get { return this.errorValue; }
            set { this.errorValue = value; }
        }

        private string errorText = "";
        public string ErrorMessage
        {
            get { return this.errorText; }
            set { this.errorText = value; }
        }

        #endregion

        public bool ExpertMode
        {
            get;
            set;
        }
        public bool HideRegistrationReminder
        {
            get;
            set;
        }

        #endregion
    }
}
