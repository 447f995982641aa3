using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ActBrickDotNetWrapper;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// The state of one run: command line, licences, wizard pages and the brick wrapper it owns.
    /// </summary>
    public class SessionData : IDisposable
    {
        /// <summary>
        /// The brick wrapper owned by the session
        /// </summary>
        private readonly BrickWrapperInterface brickInterface;

        /// <summary>
        /// Whether the brick loaded the licences when the session started
        /// </summary>
        private readonly bool brickLoaded;

        /// <summary>
        /// Local licences found when the session started
        /// </summary>
        private readonly LicenseCollection initialLicenses = new LicenseCollection();

        /// <summary>
        /// Current task
        /// </summary>
        private UtilityTask task = UtilityTask.None;

        /// <summary>
        /// Current activation method
        /// </summary>
        private ActivationMethod method = ActivationMethod.Undefined;

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionData"/> class and loads the licences.
        /// </summary>
        /// <param name="cmd">The parsed command line</param>
        public SessionData(CommandLineClass cmd)
        {
            this.CommandLine = cmd;
            this.SessionStatus = ErrorState.None;
            this.ActBrickSessionStatus = ErrorState.None;
            this.StatusMessage = string.Empty;
            this.LastDenyReason = string.Empty;
            this.RequestFile = string.Empty;
            this.RequestTempFile = string.Empty;
            this.FinishedProducts = string.Empty;
            this.Products = cmd.Products;
            this.MailAddressUser = string.IsNullOrEmpty(cmd.Email) ? Settings.User.MailAddress : cmd.Email;
            this.Language = cmd.Language == ToolLanguage.Undefined ? Settings.User.Language : cmd.Language;
            this.MailServiceCenter = Settings.User.MailServiceCenter;
            this.MailMethod = MailOption.Server;
            this.ServerName = Settings.General.SmtpServer;
            this.ServerPort = Convert.ToInt32(Settings.General.SmtpPort, CultureInfo.InvariantCulture);
            if (this.Products.Count > 0)
            {
                this.SelectedProduct = this.Products[0];
            }

            this.Task = cmd.Task;

            this.brickInterface = new BrickWrapperInterface(this.Language);
            if (!this.brickInterface.LibraryLoaded)
            {
                this.SetFailure(ErrorState.BrickFailed);
            }
            else if (this.brickInterface.LoadLicenses() != ErrorState.Success)
            {
                this.SetFailure(ErrorState.BrickFailed);
            }
            else
            {
                this.brickLoaded = true;
                this.initialLicenses.AddRange(this.brickInterface.LocalLicenses);
            }

            if (cmd.Error != CommandLineError.None && this.SessionStatus == ErrorState.None)
            {
                this.SessionStatus = ErrorState.InvalidCommandLine;
                this.StatusMessage = cmd.ErrorMessage;
            }
        }

        #region Status

        /// <summary>
        /// Gets or sets the overall error state of the session (None when nothing is pending)
        /// </summary>
        public ErrorState SessionStatus { get; set; }

        /// <summary>
        /// Gets the text of the last failure
        /// </summary>
        public string StatusMessage { get; internal set; }

        /// <summary>
        /// Gets or sets the state of the brick transactions run during the session
        /// </summary>
        public ErrorState ActBrickSessionStatus { get; set; }

        /// <summary>
        /// Gets or sets the deny reason of the last server transaction
        /// </summary>
        public string LastDenyReason { get; set; }

        /// <summary>
        /// Gets the brick wrapper the session owns, for a new operation. The wrapper runs an
        /// operation only while the result of the last one is Success, so that result is cleared
        /// first (it was reported).
        /// </summary>
        internal BrickWrapperInterface BrickInterface
        {
            get
            {
                if (this.brickLoaded)
                {
                    this.brickInterface.WrapperResult = (int)ErrorState.Success;
                }

                return this.brickInterface;
            }
        }

        #endregion

        #region Command line, environment, connection

        /// <summary>
        /// Gets the parsed command line
        /// </summary>
        public CommandLineClass CommandLine { get; private set; }

        /// <summary>
        /// Gets the effective language of the tool and the brick
        /// </summary>
        public ToolLanguage Language { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the licensing back office is reachable
        /// </summary>
        public bool IsConnected { get; set; }

        /// <summary>
        /// Gets a value indicating whether the back office is reached over a secure connection
        /// </summary>
        public bool IsSecureConnection { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether the connection state has been read
        /// </summary>
        public bool AlreadyRead { get; set; }

        #endregion

        #region Licence lists and queries

        /// <summary>
        /// Gets the local licences
        /// </summary>
        public LicenseCollection LocalLicenses
        {
            get { return this.brickInterface.LocalLicenses; }
        }

        /// <summary>
        /// Gets the floating (detached) licences
        /// </summary>
        public LicenseCollection FloatingLicenses
        {
            get { return this.brickInterface.FloatingLicenses; }
        }

        /// <summary>
        /// Gets the local licences freshly reloaded from the brick
        /// </summary>
        public LicenseCollection LicensesAtExit
        {
            get
            {
                this.BrickInterface.LoadLicenses();
                return this.brickInterface.LocalLicenses;
            }
        }

        /// <summary>
        /// Gets the local licences added during this session (not yet registered to a user account)
        /// </summary>
        public LicenseCollection UnregisteredLicenses
        {
            get
            {
                var licenses = new LicenseCollection();
                licenses.AddRange(this.LocalLicenses.FindAll(license => this.initialLicenses.Find(license) == null));
                return licenses;
            }
        }

        /// <summary>
        /// Gets or sets the number of local licences before the wizard or main screen opened
        /// </summary>
        public int InitialLicenseCount { get; set; }

        /// <summary>
        /// Gets a value indicating whether disabled and expired floating licences may be deleted
        /// </summary>
        public bool CanDeleteFulfillment
        {
            get { return true; }
        }

        /// <summary>
        /// Checks whether a local licence with that activation id exists and selects it
        /// </summary>
        /// <param name="activationId">Activation id</param>
        /// <returns>True when the licence is already on this computer</returns>
        public bool IsThisLicenseActivatedBefore(string activationId)
        {
            LicenseData license = this.LocalLicenses.Find(item => string.Equals(item.ActivationId, activationId, StringComparison.Ordinal));
            if (license != null)
            {
                this.SelectedProduct = license;
            }

            return license != null;
        }

        /// <summary>
        /// Checks whether the local licence with that activation id is disabled (a return that did not finish)
        /// </summary>
        /// <param name="activationId">Activation id</param>
        /// <returns>True when the licence is disabled</returns>
        public bool IsThisDisabledLicense(string activationId)
        {
            return this.LocalLicenses.Exists(item => string.Equals(item.ActivationId, activationId, StringComparison.Ordinal) && item.Status == LicenseState.Disabled);
        }

        /// <summary>
        /// Asks a floating licence server for its licences, to see whether it answers
        /// </summary>
        /// <param name="ip">Server address</param>
        /// <param name="port">Server port</param>
        /// <returns>True when the server answered</returns>
        public bool FetchLicensesFromServer(string ip, int port)
        {
            return this.BrickInterface.FetchHybridLicensesFromServer(ip, port.ToString(CultureInfo.InvariantCulture));
        }

        #endregion

        #region Wizard state

        /// <summary>
        /// Gets or sets the current task; setting it rebuilds the page sequence
        /// </summary>
        public UtilityTask Task
        {
            get
            {
                return this.task;
            }

            set
            {
                this.task = value;
                if (value == UtilityTask.Complete)
                {
                    this.method = ActivationMethod.ByPortal;
                }

                this.BuildSequence();
            }
        }

        /// <summary>
        /// Gets or sets the current method; setting it rebuilds the page sequence
        /// </summary>
        public ActivationMethod Method
        {
            get
            {
                return this.method;
            }

            set
            {
                this.method = value;
                this.BuildSequence();
            }
        }

        /// <summary>
        /// Gets the ordered wizard pages for the current task and method
        /// </summary>
        public List<DialogId> Sequence { get; private set; }

        /// <summary>
        /// Gets or sets the page currently shown
        /// </summary>
        public DialogId CurrentDialogId { get; set; }

        /// <summary>
        /// Gets a value indicating whether the selected product is a free tool
        /// </summary>
        public bool IsSelectedFreeTool
        {
            get
            {
                LicenseData product = this.SelectedProduct ?? (this.Products.Count > 0 ? this.Products[0] : null);
                return product != null && product.FulfillmentType != FulfillmentType.Trial && product.FulfillmentType != FulfillmentType.CorporateTrial && BrickUtilities.IsFreeToolId(product.ActivationId);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the sign-in for a free tool succeeded
        /// </summary>
        public bool IsIdmsLoadedSucessfully { get; set; }

        /// <summary>
        /// Gets the licences selected for the current task
        /// </summary>
        public LicenseCollection Products { get; private set; }

        /// <summary>
        /// Gets or sets the licence being processed
        /// </summary>
        public LicenseData SelectedProduct { get; set; }

        /// <summary>
        /// Gets or sets the update target of an update task
        /// </summary>
        public LicenseData SelectedUpdate { get; set; }

        /// <summary>
        /// Gets or sets the summary lines of the finished products
        /// </summary>
        public string FinishedProducts { get; set; }

        /// <summary>
        /// Resets the request and result state of a previous wizard run
        /// </summary>
        public void ClearReloadState()
        {
            this.RequestCreated = false;
            this.RequestFile = string.Empty;
            this.RequestTempFile = string.Empty;
            this.FinishedProducts = string.Empty;
            this.IsIdmsLoadedSucessfully = false;
        }

        /// <summary>
        /// Resets the session state after an error was shown
        /// </summary>
        public void ClearSessionState()
        {
            this.SessionStatus = ErrorState.None;
            this.StatusMessage = string.Empty;
        }

        #endregion

        #region Request file, mail, short code

        /// <summary>
        /// Gets a value indicating whether the request file was created
        /// </summary>
        public bool RequestCreated { get; private set; }

        /// <summary>
        /// Gets or sets where the user saved the request ("" until saved)
        /// </summary>
        public string RequestFile { get; set; }

        /// <summary>
        /// Gets or sets the request file as created
        /// </summary>
        public string RequestTempFile { get; set; }

        /// <summary>
        /// Gets the user's e-mail address
        /// </summary>
        public string MailAddressUser { get; internal set; }

        /// <summary>
        /// Gets or sets how the request is mailed
        /// </summary>
        public MailOption MailMethod { get; set; }

        /// <summary>
        /// Gets or sets the service centre address
        /// </summary>
        public string MailServiceCenter { get; set; }

        /// <summary>
        /// Gets or sets the SMTP server name
        /// </summary>
        public string ServerName { get; set; }

        /// <summary>
        /// Gets or sets the SMTP server port
        /// </summary>
        public int ServerPort { get; set; }

        /// <summary>
        /// Writes the request file of the current task into a new temporary folder
        /// </summary>
        /// <returns>Error state</returns>
        public ErrorState CreateRequestXml()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".tmp");
            Directory.CreateDirectory(folder);
            string fileName;
            switch (this.Task)
            {
                case UtilityTask.Activate:
                    fileName = UtilityLiterals.ActivationRequestFile;
                    break;
                case UtilityTask.Return:
                    fileName = UtilityLiterals.ReturnRequestFile;
                    break;
                case UtilityTask.Repair:
                    fileName = UtilityLiterals.RepairRequestFile;
                    break;
                case UtilityTask.Update:
                    fileName = UtilityLiterals.UpdateRequestFile;
                    break;
                default:
                    fileName = UtilityLiterals.AnyRequestFile;
                    break;
            }

            return this.CreateRequestXml(Path.Combine(folder, fileName), true);
        }

        /// <summary>
        /// Writes the request file of the current task for the selected products
        /// </summary>
        /// <param name="path">Request file</param>
        /// <param name="temporary">True when the file is a temporary copy not yet saved by the user</param>
        /// <returns>Error state</returns>
        public ErrorState CreateRequestXml(string path, bool temporary)
        {
            ErrorState result;
            switch (this.Task)
            {
                case UtilityTask.Activate:
                    result = this.BrickInterface.CreateActivationRequestFile(this.Products, this.MailAddressUser, false, default(EnumActivationReasonType), path);
                    break;
                case UtilityTask.Return:
                    result = this.BrickInterface.CreateReturnRequestFile(this.Products, path);
                    break;
                case UtilityTask.Update:
                    result = this.BrickInterface.CreateUpdateRequestFile(this.Products, this.MailAddressUser, false, path);
                    break;
                case UtilityTask.Repair:
                    result = this.BrickInterface.CreateRepairRequestFile(this.Products, path);
                    break;
                default:
                    this.SessionStatus = ErrorState.Invalid;
                    this.StatusMessage = GetErrorText(ErrorState.Invalid);
                    return ErrorState.Invalid;
            }

            if (result != ErrorState.Success)
            {
                this.SetFailure(result);
                return result;
            }

            this.RequestCreated = true;
            this.RequestTempFile = path;
            if (!temporary)
            {
                this.RequestFile = path;
            }

            return result;
        }

        /// <summary>
        /// Creates a short code request for the licence (fills its ShortCode)
        /// </summary>
        /// <param name="item">Licence</param>
        /// <param name="type">Short code action</param>
        /// <returns>Error state</returns>
        public ErrorState CreateShortCodeRequest(LicenseData item, EnumShortCodeActionType type)
        {
            return this.CheckResult(this.BrickInterface.CreateShortCodeRequest(item, type));
        }

        /// <summary>
        /// Finds the pending short code request of the licence
        /// </summary>
        /// <param name="item">Licence</param>
        /// <param name="code">Pending short code</param>
        /// <returns>Short code action of the pending request</returns>
        public EnumShortCodeActionType GetPendingRequest(LicenseData item, ref string code)
        {
            return this.BrickInterface.GetPendingRequest(item.AsrFile, ref code);
        }

        /// <summary>
        /// Processes the response short code
        /// </summary>
        /// <param name="responseCode">Response short code</param>
        /// <returns>Error state</returns>
        public ErrorState CompleteShortCodeTransaction(string responseCode)
        {
            return this.CheckResult(this.BrickInterface.CompleteShortCode(responseCode));
        }

        /// <summary>
        /// Detaches the selected floating licences until the date, or returns them when the date is empty
        /// </summary>
        /// <param name="expirationDate">Expiry as "dd-MMM-yyyy", or "" to return</param>
        /// <returns>Error state</returns>
        public ErrorState DetachLicense(string expirationDate)
        {
            return this.CheckResult(this.BrickInterface.DetachLicenses(this.Products, expirationDate));
        }

        /// <summary>
        /// Gets a licence portal address
        /// </summary>
        /// <param name="type">Portal page</param>
        /// <returns>Address</returns>
        public string GetWebPortalWithEnumeration(EnumSwLicUriType type)
        {
            return this.brickInterface.GetWebPortalWithEnumeration(type);
        }

        /// <summary>
        /// Gets a text of the brick's string table
        /// </summary>
        /// <param name="id">Resource id</param>
        /// <returns>Text</returns>
        public string GetBrickResource(uint id)
        {
            return this.brickInterface.GetResourceText((int)id);
        }

        #endregion

        /// <summary>
        /// Gets the message of an error state
        /// </summary>
        /// <param name="code">Error state</param>
        /// <returns>Message text</returns>
        public static string GetErrorText(ErrorState code)
        {
            switch (code)
            {
                case ErrorState.SendByServerFailed:
                    return Properties.ErrorMessage.SendByServerFailed;
                case ErrorState.SendByClientFailed:
                    return Properties.ErrorMessage.SendByClientFailed;
                case ErrorState.InvalidCommandLine:
                    return Properties.ErrorMessage.InvalidCommandLine;
                case ErrorState.InvalidRequestFilePath:
                    return Properties.ErrorMessage.InvalidCharactersInFilePath;
                case ErrorState.AlreadyActivated:
                    return Properties.Resources.AlreadyActivated;
                case ErrorState.IncompleteReturn:
                    return Properties.Resources.InCompleteReturn;
                case ErrorState.WrongActivationId:
                    return Properties.Resources.WrongActivationId;
                default:
                    return Properties.Resources.UnknownBrickError;
            }
        }

        /// <summary>
        /// Disposes the brick wrapper
        /// </summary>
        public void Dispose()
        {
            this.brickInterface.Dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Records a failed brick operation
        /// </summary>
        /// <param name="result">Result of the brick operation</param>
        /// <returns>The result</returns>
        private ErrorState CheckResult(ErrorState result)
        {
            if (result != ErrorState.Success)
            {
                this.SetFailure(result);
            }

            return result;
        }

        /// <summary>
        /// Sets the session and brick status and the brick's message of a failure
        /// </summary>
        /// <param name="result">Result of the brick operation</param>
        private void SetFailure(ErrorState result)
        {
            this.SessionStatus = result;
            this.ActBrickSessionStatus = ErrorState.BrickFailed;
            this.StatusMessage = this.brickInterface != null && this.brickInterface.LibraryLoaded
                ? this.brickInterface.GetErrorText(this.brickInterface.WrapperResult, true)
                : GetErrorText(result);
        }

        /// <summary>
        /// Rebuilds the page sequence from the task and method
        /// </summary>
        private void BuildSequence()
        {
            var pages = new List<DialogId>();
            if (this.task == UtilityTask.Complete)
            {
                pages.AddRange(new[] { DialogId.Task, DialogId.Complete, DialogId.Finish });
            }
            else
            {
                pages.Add(DialogId.Task);
                pages.Add(DialogId.Method);
                if (this.task != UtilityTask.None)
                {
                    pages.AddRange(MethodPages(this.task, this.method));
                }
            }

            if (this.CommandLine.Used)
            {
                pages.Remove(DialogId.Task);
                pages.Remove(DialogId.Method);
            }

            this.Sequence = pages;
        }

        /// <summary>
        /// Gets the pages that follow the method page
        /// </summary>
        /// <param name="task">Task</param>
        /// <param name="method">Method</param>
        /// <returns>Pages</returns>
        private static DialogId[] MethodPages(UtilityTask task, ActivationMethod method)
        {
            bool activate = task == UtilityTask.Activate;
            switch (method)
            {
                case ActivationMethod.ByWeb:
                    return activate
                        ? new[] { DialogId.ActivationId, DialogId.Email, DialogId.Process, DialogId.Finish }
                        : new[] { DialogId.ProductList, DialogId.Process, DialogId.Finish };
                case ActivationMethod.ByPortal:
                    return activate
                        ? new[] { DialogId.ActivationId, DialogId.Email, DialogId.XmlLocation, DialogId.Instruction, DialogId.Finish }
                        : new[] { DialogId.ProductList, DialogId.XmlLocation, DialogId.Instruction, DialogId.Email, DialogId.Finish };
                case ActivationMethod.ByPhone:
                case ActivationMethod.ByMobile:
                    if (activate)
                    {
                        return new[] { DialogId.IdPhone, DialogId.Instruction, DialogId.Complete };
                    }

                    return task == UtilityTask.Update
                        ? new[] { DialogId.IdPhone, DialogId.Instruction, DialogId.Complete, DialogId.CompleteUpdate }
                        : new[] { DialogId.ProductList, DialogId.Instruction, DialogId.Complete };
                case ActivationMethod.ByMail:
                    return activate
                        ? new[] { DialogId.ActivationId, DialogId.Email, DialogId.Server, DialogId.Instruction, DialogId.Finish }
                        : new[] { DialogId.ProductList, DialogId.Server, DialogId.Instruction, DialogId.Finish };
                default:
                    return new DialogId[0];
            }
        }
    }
}
