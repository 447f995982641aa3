using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// Wizard page for choosing the service-centre address. On Next, it sends the request through
    /// an SMTP server or the mail client, depending on MailMethod.
    /// </summary>
    internal class PanelServiceCenterMail : BasePanel
    {
        private SessionData session;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Label labelMethod;
        private Label label2;
        private ListBox listAddress;

        public PanelServiceCenterMail()
        {
            InitializeComponent();
        }

        private void listAddress_SelectedIndexChanged(object sender, EventArgs e)
        {
            var listBox = (ListBox) sender;

            // Next is enabled only while an address is selected.
            RaiseEnableEvent(listBox.SelectedItem != null);
        }

        public override string DialogHeader
        {
            get
            {
                // Overridden as a property for any language translation
                return Properties.Resources.DialogCaptionInstructMail;
            }
        }

        public override ErrorState Show(SessionData data)
        {
            Dock = DockStyle.Fill;
            BringToFront();
            Visible = true;

            session = data;

            // Any other MailMethod value leaves the label text as it was.
            switch (session.MailMethod)
            {
                case MailOption.Server:
                    labelMethod.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.Resources.LabelMailMethodSMTP, session.ServerName);
                    break;
                case MailOption.Client:
                    labelMethod.Text = Properties.Resources.LabelMailMethodClient;
                    break;
                case MailOption.Manual:
                    labelMethod.Text = Properties.Resources.LabelMailMethodManual;
                    break;
            }

            string testRegOption;
            bool showTestOption;

            testRegOption = Settings.General.TestRegistrationCenterMailAddress;
            showTestOption = !string.IsNullOrEmpty(testRegOption);
         
            // The loop does not stop at the first match. If several items contain the stored
            // address, the last one ends up selected. An empty address is skipped because every
            // string contains "".
            for (int i = 0; i < listAddress.Items.Count; i++)
            {
                string addr;

                addr = listAddress.Items[i].ToString();

                if (session.MailServiceCenter != null)
                {
                    if ((session.MailServiceCenter.Length > 0) && addr.Contains(session.MailServiceCenter))
                    {
                        listAddress.SelectedIndex = i;
                    }
                }
           
                // The test entry is added only if no item already contains its address. This also
                // stops a repeated Show from adding it twice.
                if (showTestOption && addr.Contains(testRegOption))
                {
                  showTestOption = false;
                }
            }

            if (showTestOption)
            {
                // The address must follow the last tab, because ValidateInput and UpdateSession
                // take the text after it. Example: "Test SRC:\t\tx" splits into "Test SRC:", "",
                // "x", giving "x".
                listAddress.Items.Add("Test SRC:\t\t" + testRegOption);
            }

            // With no match, Next stays disabled until the user picks an item; the
            // SelectedIndexChanged handler then enables it.
            if (listAddress.SelectedItem == null)
            {
                RaiseEnableEvent(false);
            }
            listAddress.Focus();

            return ErrorState.Success;
        }

        public override ErrorState ValidateInput()
        {
         
            ErrorState code = ErrorState.Success;

            if (listAddress.SelectedItem != null)
            {
                string[] fields;

                fields = listAddress.SelectedItem.ToString().Split('\t');
                // An item without a tab yields its whole text.
                session.MailServiceCenter = fields[fields.GetUpperBound(0)];
                Settings.User.MailServiceCenter = session.MailServiceCenter;
               
                if (code == ErrorState.Success)
                {
                    ErrorState errorCode = ErrorState.Success;

                    // The request XML is created once per session. Coming back to this page reuses
                    // it.
                    if (!session.RequestCreated)
                    {
                        errorCode = session.CreateRequestXml();
                    }

                    if (errorCode == ErrorState.Success)
                    {
                        if (session.MailMethod == MailOption.Server)
                        {
                          int result = 0;

                            try
                            {
                                Cursor = Cursors.WaitCursor;
                                result = UtilityMail.SendBySmtp(session);
                                Cursor = Cursors.Default;
                            }
                            catch (ManagerException)
                            {
                                // Only ManagerException is caught here. It is treated like a
                                // non-zero result.
                                Cursor = Cursors.Default;
                                result = -1;
                            }

                            if (result != 0)
                            {
                                UtilityMessage.Show(this, Properties.ErrorMessage.SendByServerFailed, MessageBoxIcon.Error);
                                session.SessionStatus = ErrorState.SendByServerFailed;
                            }
                            else
                            {
                               // The server name and port are stored only after a successful send.
                               Settings.General.SmtpServer = session.ServerName;
                               Settings.General.SmtpPort = session.ServerPort;
                            }
                        }
                        else if (session.MailMethod == MailOption.Client)
                        {
                           int result = 0;
 
                            try
                            {
                                Cursor = Cursors.WaitCursor;
                                result = UtilityMail.SendByClient(session);
                                Cursor = Cursors.Default;
                            }
                            catch (ManagerException)
                            {
                                Cursor = Cursors.Default;
                                result = -1;
                            }

                            if (result != 0)
                            {
                                UtilityMessage.Show(this, Properties.ErrorMessage.SendByClientFailed, MessageBoxIcon.Error);
                                session.SessionStatus = ErrorState.SendByClientFailed;
                            }

                            // Brings this page back to the front after the mail client has run.
                            BringToFront();
                        }

                        // After a failed send, the wizard sequence is rebuilt so the user returns
                        // to choosing a method. Task is kept only if it came first, and Sequence
                        // must not be empty here. Activation also revisits ActivationId and Email
                        // and resumes at Email; other tasks resume at Method.
                        if (session.SessionStatus == ErrorState.SendByServerFailed || session.SessionStatus == ErrorState.SendByClientFailed)
                        {
                            if (session.Sequence[0] == DialogId.Task)
                            {
                                session.Sequence.Clear();
                                session.Sequence.Add(DialogId.Task);
                            }
                            else
                            {
                                session.Sequence.Clear();
                            }

                            session.Sequence.Add(DialogId.Method);
                            if (session.Task == UtilityTask.Activate)
                            {
                                session.Sequence.Add(DialogId.ActivationId);
                                session.Sequence.Add(DialogId.Email);
                                session.CurrentDialogId = DialogId.Email;
                            }
                            else
                            {
                                session.CurrentDialogId = DialogId.Method;
                            }
                            session.Sequence.Add(DialogId.Server);
                            session.Sequence.Add(DialogId.Instruction);
                            session.Sequence.Add(DialogId.Finish);                            
                        }

                        // Runs whether the send succeeded or not. code stays Success, so a failed
                        // send is reported only through SessionStatus and the rebuilt sequence.
                        session.ClearSessionState();
                    }
                    else
                    {
                        UtilityMessage.Show(this, session.StatusMessage, MessageBoxIcon.Error);
                        session.ClearSessionState();
                        // Request XML creation failed: its status message is shown and Invalid is
                        // returned.
                        code = ErrorState.Invalid;
                    }
                }
                else
                {
                    UtilityMessage.Show(this, SessionData.GetErrorText(code), MessageBoxIcon.Error);
                    session.ClearSessionState();
                }
            }
            else
            {
                // No address is selected.
                code = ErrorState.InvalidInput;
            }
           
            return code;
        }

        /// <summary>
        /// Reads the address the same way as ValidateInput, but sends nothing.
        /// </summary>
        public override ErrorState UpdateSession(SessionData data)
        {
            if (listAddress.SelectedItem != null)
            {
                string[] fields;

                fields = listAddress.SelectedItem.ToString().Split('\t');
                data.MailServiceCenter = fields[fields.GetUpperBound(0)];
                Settings.User.MailServiceCenter = data.MailServiceCenter;
                return ErrorState.Success;
            }

            return ErrorState.InvalidInput;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(PanelServiceCenterMail));
            tableLayoutPanel1 = new TableLayoutPanel();
            label2 = new Label();
            labelMethod = new Label();
            listAddress = new ListBox();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            //
            // tableLayoutPanel1
            //
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(label2, 1, 2);
            tableLayoutPanel1.Controls.Add(labelMethod, 1, 1);
            tableLayoutPanel1.Controls.Add(listAddress, 1, 3);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            //
            // label2
            //
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            //
            // labelMethod
            //
            resources.ApplyResources(labelMethod, "labelMethod");
            labelMethod.Name = "labelMethod";
            //
            // listAddress
            //
            resources.ApplyResources(listAddress, "listAddress");
            listAddress.FormattingEnabled = true;
            listAddress.Items.AddRange(new object[] {
                resources.GetString("listAddress.Items"),
                resources.GetString("listAddress.Items1"),
                resources.GetString("listAddress.Items2"),
                resources.GetString("listAddress.Items3"),
                resources.GetString("listAddress.Items4"),
                resources.GetString("listAddress.Items5")});
            listAddress.Name = "listAddress";
            listAddress.SelectedIndexChanged += new EventHandler(listAddress_SelectedIndexChanged);
            //
            // PanelServiceCenterMail
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Name = "PanelServiceCenterMail";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
