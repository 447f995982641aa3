/*
 * Completes a portal request: the user chooses the portal's response file, which is checked for
 * existence and size. UpdateSession then passes the file to the licensing engine, adding each
 * status line it reports to the list as it arrives. On success those lines are appended to the
 * session's finished products. On failure a deny reason is kept in the session, and the step still
 * returns Success, so the outcome travels in ActBrickSessionStatus.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using ActBrickDotNetWrapper;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// Wizard page that completes a portal request: the user chooses the response file from the
    /// portal and Next lets the licensing engine process it, showing each step.
    /// </summary>
    internal class PanelComplete : BasePanel
    {
        private SessionData session;
        private TableLayoutPanel layoutPanel;
        private Label labelInstruction;
        private TextBox textFile;
        private Button buttonBrowse;
        private ListBox listStatus;

        /// <summary>
        /// Creates the page.
        /// </summary>
        public PanelComplete()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the header caption.
        /// </summary>
        public override string DialogHeader
        {
            get { return Properties.Resources.DialogCaptionComplete; }
        }

        /// <summary>
        /// Offers the response file in the last folder used.
        /// </summary>
        /// <param name="data">Session data</param>
        public override ErrorState Show(SessionData data)
        {
            this.session = data;
            base.Show(data);
            // The box is reset on every show to the response file name in the folder used last.
            this.textFile.Text = Path.Combine(Settings.User.ResponseXmlPath, UtilityLiterals.ResponseFile);
            this.listStatus.Items.Clear();
            this.RaiseEnableEvent(true);
            return ErrorState.Success;
        }

        /// <summary>
        /// Refuses a missing file and a file over the size limit.
        /// </summary>
        public override ErrorState ValidateInput()
        {
            // A blank or whitespace-only box is treated like a missing file.
            FileInfo file = string.IsNullOrWhiteSpace(this.textFile.Text) ? null : new FileInfo(this.textFile.Text.Trim());
            if (file == null || !file.Exists)
            {
                UtilityMessage.Show(this, Properties.ErrorMessage.PathDoesNotExist, MessageBoxIcon.Error);
                return ErrorState.Invalid;
            }
            if (file.Length > UtilityConstants.FileSizeLimit)
            {
                // The limit is shown in whole megabytes by integer division, so a limit of
                // 10485760 bytes shows as 10.
                UtilityMessage.Show(this, string.Format(CultureInfo.CurrentCulture, Properties.Resources.ResponseFileTooLarge, UtilityConstants.FileSizeLimit / (1024 * 1024)), MessageBoxIcon.Error);
                return ErrorState.Invalid;
            }
            return ErrorState.Success;
        }

        /// <summary>
        /// Processes the response file; the outcome (deny text or finished products) is kept
        /// in the session for the Finish page.
        /// </summary>
        /// <param name="data">Session data</param>
        public override ErrorState UpdateSession(SessionData data)
        {
            string fileName = this.textFile.Text.Trim();
            // The folder is remembered before processing, so it is kept even when processing
            // fails.
            Settings.User.ResponseXmlPath = Path.GetDirectoryName(fileName);
            // Cleared first, so that only a reason set during this processing counts; the fallback
            // below fills it only when none was set.
            data.LastDenyReason = string.Empty;
            this.listStatus.Items.Clear();

            BrickWrapperInterface brick = data.BrickInterface;
            data.ActBrickSessionStatus = brick.ProcessResponseFile(fileName, new ActTransactionStatusHandler(this.TransactionStatus));
            if (data.ActBrickSessionStatus == ErrorState.Success)
            {
                foreach (object item in this.listStatus.Items)
                {
                    // Appended with +=, so lines already in FinishedProducts are kept ahead of
                    // these.
                    data.FinishedProducts += item + Environment.NewLine;
                }
            }
            else if (string.IsNullOrEmpty(data.LastDenyReason))
            {
                data.LastDenyReason = brick.GetErrorText(brick.WrapperResult, true);
            }
            // Always Success: the result of processing is in ActBrickSessionStatus and
            // LastDenyReason, not in this return value.
            return ErrorState.Success;
        }

        private void TransactionStatus(EnumActionType action, int statusId, int denyReasonId, string names)
        {
            this.listStatus.Items.Add(PanelProcess.StatusText(this.session, action, statusId, denyReasonId, names));
            // Lets the list repaint while the engine works, since processing runs on the UI
            // thread.
            Application.DoEvents();
        }

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.InitialDirectory = Settings.User.ResponseXmlPath;
                dlg.FileName = UtilityLiterals.ResponseFile;
                dlg.Filter = Properties.Resources.FilterXmlFiles;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    this.textFile.Text = dlg.FileName;
                }
            }
        }

        private void InitializeComponent()
        {
            this.layoutPanel = new TableLayoutPanel();
            this.labelInstruction = new Label();
            this.textFile = new TextBox();
            this.buttonBrowse = new Button();
            this.listStatus = new ListBox();
            this.layoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelInstruction
            // 
            this.labelInstruction.AutoSize = true;
            this.labelInstruction.Margin = new Padding(3, 3, 3, 9);
            this.labelInstruction.MaximumSize = new Size(580, 0);
            this.labelInstruction.Name = "labelInstruction";
            this.labelInstruction.Text = Properties.Resources.LabelChooseResponseFile;
            // 
            // textFile
            // 
            this.textFile.Dock = DockStyle.Fill;
            this.textFile.Name = "textFile";
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new Size(88, 25);
            this.buttonBrowse.Text = Properties.Resources.ButtonBrowse;
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new EventHandler(this.ButtonBrowse_Click);
            // 
            // listStatus
            // 
            this.listStatus.Dock = DockStyle.Fill;
            this.listStatus.IntegralHeight = false;
            this.listStatus.Name = "listStatus";
            // 
            // layoutPanel
            // 
            this.layoutPanel.ColumnCount = 2;
            this.layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.layoutPanel.Controls.Add(this.labelInstruction, 0, 0);
            this.layoutPanel.SetColumnSpan(this.labelInstruction, 2);
            this.layoutPanel.Controls.Add(this.textFile, 0, 1);
            this.layoutPanel.Controls.Add(this.buttonBrowse, 1, 1);
            this.layoutPanel.Controls.Add(this.listStatus, 0, 2);
            this.layoutPanel.SetColumnSpan(this.listStatus, 2);
            this.layoutPanel.Dock = DockStyle.Fill;
            this.layoutPanel.Name = "layoutPanel";
            this.layoutPanel.Padding = new Padding(12);
            this.layoutPanel.RowCount = 3;
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            // 
            // PanelComplete
            // 
            this.Controls.Add(this.layoutPanel);
            this.Name = "PanelComplete";
            this.Size = new Size(612, 330);
            this.layoutPanel.ResumeLayout(false);
            this.layoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
