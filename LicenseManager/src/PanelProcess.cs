/*
 * Runs the licence request for the session's task over the web and shows its progress.
 * RunTransaction prepares the request that matches the task and sends it with TransactionStatus as
 * the per-step callback. It then writes the outcome to the result label and the session: the
 * status code, the finished products or the deny text. StartProcess wraps it for the wizard,
 * disabling Back while it runs and raising ProcessFinished unless StopProcess was called. Show
 * instead runs it directly after a browser sign-in when a free tool is selected for the web
 * method. Both paths use the session field set in Show, so Show must come first.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ActBrickDotNetWrapper;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// Web wizard page: sends the task's request to the licence service and shows each step of
    /// the transaction, and the deny text when the service refuses. A free tool first signs the
    /// user in through the browser window.
    /// </summary>
    internal class PanelProcess : BasePanel, IPanelProcess
    {
        private SessionData session;
        private bool stopped;
        private TableLayoutPanel layoutPanel;
        private Label labelInstruction;
        private ListBox listStatus;
        private Label labelResult;
        private ProgressBar progressBar;

        /// <summary>
        /// Creates the page.
        /// </summary>
        public PanelProcess()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised when the transaction has ended: Next after a success, Finish otherwise.
        /// </summary>
        public event EventHandler<PanelEventArgs> ProcessFinished;

        /// <summary>
        /// Gets whether the page's window exists.
        /// </summary>
        public bool PanelCreated
        {
            get { return this.IsHandleCreated; }
        }

        /// <summary>
        /// Gets the header caption.
        /// </summary>
        public override string DialogHeader
        {
            // Reads the session set by Show; before that call the field is null.
            get
            {
                switch (this.session.Task)
                {
                    case UtilityTask.Return:
                        return Properties.Resources.DialogCaptionProcessReturn;
                    case UtilityTask.Repair:
                        return Properties.Resources.DialogCaptionProcessRepair;
                    case UtilityTask.Update:
                        return Properties.Resources.DialogCaptionProcessUpdate;
                    default:
                        return Properties.Resources.DialogCaptionProcessActivate;
                }
            }
        }

        /// <summary>
        /// Clears the page. For a free tool it signs the user in first and, once a code came
        /// back, runs the transaction here, so the wizard can move on by itself.
        /// </summary>
        /// <param name="data">Session data</param>
        public override ErrorState Show(SessionData data)
        {
            this.session = data;
            base.Show(data);
            this.listStatus.Items.Clear();
            this.labelResult.Text = string.Empty;
            // Next and Finish are not shown until ProcessFinished reports which one ends the page.
            this.RaiseShowEvent(ButtonTag.Next, false);
            this.RaiseShowEvent(ButtonTag.Finish, false);

            if ((data.Method == ActivationMethod.ByWeb) && data.IsSelectedFreeTool)
            {
                string code = string.Empty;
                using (BrowserWindow browser = new BrowserWindow(Settings.General.IdmsUri, Settings.General.IdmsCallbackUri))
                {
                    // The lambda keeps only the last code the window reports, and the window is
                    // disposed when the using block ends.
                    browser.AuthCodeReceived += (authCode) => code = authCode;
                    browser.ShowDialog(this);
                }
                // An empty code leaves the flag false, and then no transaction runs.
                data.IsIdmsLoadedSucessfully = !string.IsNullOrEmpty(code);
                if (data.IsIdmsLoadedSucessfully)
                {
                    // Runs the transaction without StartProcess, so Back is not disabled and
                    // ProcessFinished is not raised on this path.
                    this.RunTransaction();
                }
            }
            return ErrorState.Success;
        }

        /// <summary>
        /// Runs the transaction and tells the wizard which button ends the page.
        /// </summary>
        public void StartProcess()
        {
            this.RaiseEnableEvent(ButtonTag.Back, false);
            bool success = this.RunTransaction();
            this.RaiseEnableEvent(ButtonTag.Back, true);
            // After StopProcess the result is still written to the page, but the wizard gets no
            // event.
            if (!this.stopped && (this.ProcessFinished != null))
            {
                this.ProcessFinished(this, new PanelEventArgs(success ? ButtonTag.Next : ButtonTag.Finish, true));
            }
        }

        /// <summary>
        /// Stops reporting the transaction (Cancel).
        /// </summary>
        public void StopProcess()
        {
            this.stopped = true;
        }

        /// <summary>
        /// Reports one step of a transaction: returns its text and, when the licence service
        /// refused, keeps the deny text in the session.
        /// </summary>
        internal static string StatusText(SessionData data, EnumActionType action, int statusId, int denyReasonId, string names)
        {
            string text = data.BrickInterface.GetTransactionStatusText(action, statusId, names);
            // A deny reason of 0 means the step carried none, so any earlier text stays.
            // RunTransaction clears it at the start of each run.
            if (denyReasonId != 0)
            {
                data.LastDenyReason = data.BrickInterface.GetDenyReason(denyReasonId);
            }
            return text;
        }

        /// <summary>
        /// Prepares the request of the task, sends it and shows the outcome.
        /// </summary>
        /// <returns>True when the licence service granted the request</returns>
        private bool RunTransaction()
        {
            // Reset on every run so that a Cancel from an earlier run does not silence this one,
            // and an old deny text cannot be shown for a new failure.
            this.stopped = false;
            this.session.LastDenyReason = string.Empty;
            this.progressBar.Visible = true;
            // Lets the progress bar appear before the blocking calls below.
            Application.DoEvents();

            BrickWrapperInterface brick = this.session.BrickInterface;
            ErrorState result;
            switch (this.session.Task)
            {
                case UtilityTask.Return:
                    result = brick.PrepareReturnRequest(this.session.Products);
                    break;
                case UtilityTask.Repair:
                    result = brick.PrepareRepairRequest(this.session.Products);
                    break;
                case UtilityTask.Update:
                    result = brick.PrepareUpdateRequest(this.session.Products, this.session.MailAddressUser, false);
                    break;
                default:
                    // Any task other than Return, Repair or Update, Activate included, builds an
                    // activation request.
                    result = brick.PrepareActivationRequest(this.session.Products, this.session.MailAddressUser, false, EnumActivationReasonType.UserActivation);
                    break;
            }

            if (result == ErrorState.Success)
            {
                // Sends only when preparing succeeded; otherwise the prepare error flows into the
                // result handling below.
                result = brick.SendAndProcessRequest(new ActTransactionStatusHandler(this.TransactionStatus));
            }

            this.progressBar.Visible = false;
            this.session.ActBrickSessionStatus = result;
            if (result == ErrorState.Success)
            {
                foreach (LicenseData product in this.session.Products)
                {
                    // Appends one line per product to whatever FinishedProducts already holds. An
                    // update line names both the old product and the selected update.
                    this.session.FinishedProducts += (this.session.Task == UtilityTask.Update)
                        ? string.Format(CultureInfo.InvariantCulture, Properties.Resources.FormatUpdatedProducts + Environment.NewLine,
                            product.ProductName, product.ProductVersion, this.session.SelectedUpdate.ProductName, this.session.SelectedUpdate.ProductVersion)
                        : string.Format(CultureInfo.InvariantCulture, Properties.Resources.FormatProductNameVersion + Environment.NewLine,
                            product.ProductName, product.ProductVersion);
                }
                this.labelResult.Text = Properties.Resources.LabelRequestProcessed;
            }
            else if (!string.IsNullOrEmpty(this.session.LastDenyReason))
            {
                this.labelResult.Text = Properties.Resources.LabelRequestRefused + Environment.NewLine + this.session.LastDenyReason;
            }
            else
            {
                // Without a deny text, the failure is reported as the wrapper's last result turned
                // into text.
                this.labelResult.Text = brick.GetErrorText(brick.WrapperResult, true);
            }
            return result == ErrorState.Success;
        }

        private void TransactionStatus(EnumActionType action, int statusId, int denyReasonId, string names)
        {
            this.listStatus.Items.Add(StatusText(this.session, action, statusId, denyReasonId, names));
            // Repaints the list between steps, so each status appears while the transaction is
            // still running.
            Application.DoEvents();
        }

        private void InitializeComponent()
        {
            this.layoutPanel = new TableLayoutPanel();
            this.labelInstruction = new Label();
            this.listStatus = new ListBox();
            this.labelResult = new Label();
            this.progressBar = new ProgressBar();
            this.layoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelInstruction
            // 
            this.labelInstruction.AutoSize = true;
            this.labelInstruction.Margin = new Padding(3, 3, 3, 9);
            this.labelInstruction.Name = "labelInstruction";
            this.labelInstruction.Text = Properties.Resources.LabelProcessSteps;
            // 
            // listStatus
            // 
            this.listStatus.Dock = DockStyle.Fill;
            this.listStatus.IntegralHeight = false;
            this.listStatus.Name = "listStatus";
            // 
            // progressBar
            // 
            this.progressBar.Dock = DockStyle.Fill;
            this.progressBar.Name = "progressBar";
            this.progressBar.Style = ProgressBarStyle.Marquee;
            this.progressBar.Visible = false;
            // 
            // labelResult
            // 
            this.labelResult.AutoSize = true;
            this.labelResult.Margin = new Padding(3, 9, 3, 3);
            this.labelResult.MaximumSize = new Size(580, 0);
            this.labelResult.Name = "labelResult";
            // 
            // layoutPanel
            // 
            this.layoutPanel.ColumnCount = 1;
            this.layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.layoutPanel.Controls.Add(this.labelInstruction, 0, 0);
            this.layoutPanel.Controls.Add(this.listStatus, 0, 1);
            this.layoutPanel.Controls.Add(this.progressBar, 0, 2);
            this.layoutPanel.Controls.Add(this.labelResult, 0, 3);
            this.layoutPanel.Dock = DockStyle.Fill;
            this.layoutPanel.Name = "layoutPanel";
            this.layoutPanel.Padding = new Padding(12);
            this.layoutPanel.RowCount = 4;
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            // 
            // PanelProcess
            // 
            this.Controls.Add(this.layoutPanel);
            this.Name = "PanelProcess";
            this.Size = new Size(612, 330);
            this.layoutPanel.ResumeLayout(false);
            this.layoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
