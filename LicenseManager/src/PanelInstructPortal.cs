/*
 * Tells the user how to finish a portal transaction: it loads the RTF instructions, shows the path
 * of the saved request file, and shows the portal address as a clickable link. The address comes
 * from the web-portal URI of the product page, or from JonasServices when that URI is empty. Next
 * is enabled at once. Clicking the link opens the address, and any failure is reported from the
 * session's status message.
 */
using System.Drawing;
using System.Windows.Forms;
using ActBrickDotNetWrapper;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// Wizard page telling the user to upload the request file written before on the licence
    /// portal and to bring its response back with the Complete task.
    /// </summary>
    internal class PanelInstructPortal : BasePanel
    {
        private SessionData session;
        private TableLayoutPanel layoutPanel;
        private RichTextBox richTextInstruction;
        private Label labelRequest;
        private TextBox textRequestFile;
        private Label labelPortal;
        private LinkLabel linkPortal;

        /// <summary>
        /// Creates the page.
        /// </summary>
        public PanelInstructPortal()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the header caption.
        /// </summary>
        public override string DialogHeader
        {
            get { return Properties.Resources.DialogCaptionInstructPortal; }
        }

        /// <summary>
        /// Shows the instructions, the request file written and the portal address.
        /// </summary>
        /// <param name="data">Session data</param>
        public override ErrorState Show(SessionData data)
        {
            // The session is kept for LinkPortal_LinkClicked, which writes its status and may
            // clear it.
            this.session = data;
            base.Show(data);
            this.richTextInstruction.Rtf = Settings.Tool.GetRTFFile(RtfFiles.InstructionWebToPC);
            this.textRequestFile.Text = data.RequestFile;
            string portal = data.BrickInterface.GetWebPortalWithEnumeration(EnumSwLicUriType.UriTypeMyProductPage);
            // A null or empty product-page URI falls back to JonasServices.
            this.linkPortal.Text = string.IsNullOrEmpty(portal) ? data.BrickInterface.JonasServices : portal;
            this.RaiseEnableEvent(true);
            return ErrorState.Success;
        }

        private void LinkPortal_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link's own text is opened, so the address shown is always the one used.
            this.session.SessionStatus = UtilityMail.ShowWebsite(this.linkPortal.Text);
            if (this.session.SessionStatus != ErrorState.Success)
            {
                UtilityMessage.Show(this, this.session.StatusMessage, MessageBoxIcon.Error);
                // The session state is cleared only after the message has been shown, because the
                // message is read from StatusMessage.
                this.session.ClearSessionState();
            }
        }

        private void InitializeComponent()
        {
            this.layoutPanel = new TableLayoutPanel();
            this.richTextInstruction = new RichTextBox();
            this.labelRequest = new Label();
            this.textRequestFile = new TextBox();
            this.labelPortal = new Label();
            this.linkPortal = new LinkLabel();
            this.layoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // richTextInstruction
            // 
            this.richTextInstruction.BackColor = SystemColors.Control;
            this.richTextInstruction.BorderStyle = BorderStyle.None;
            this.richTextInstruction.Dock = DockStyle.Fill;
            this.richTextInstruction.Name = "richTextInstruction";
            this.richTextInstruction.ReadOnly = true;
            this.richTextInstruction.TabStop = false;
            // 
            // labelRequest
            // 
            this.labelRequest.Anchor = AnchorStyles.Left;
            this.labelRequest.AutoSize = true;
            this.labelRequest.Name = "labelRequest";
            this.labelRequest.Text = Properties.Resources.LabelRequestFile;
            // 
            // textRequestFile
            // 
            this.textRequestFile.Dock = DockStyle.Fill;
            this.textRequestFile.Name = "textRequestFile";
            this.textRequestFile.ReadOnly = true;
            // 
            // labelPortal
            // 
            this.labelPortal.Anchor = AnchorStyles.Left;
            this.labelPortal.AutoSize = true;
            this.labelPortal.Name = "labelPortal";
            this.labelPortal.Text = Properties.Resources.LabelPortal;
            // 
            // linkPortal
            // 
            this.linkPortal.Anchor = AnchorStyles.Left;
            this.linkPortal.AutoSize = true;
            this.linkPortal.Name = "linkPortal";
            this.linkPortal.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkPortal_LinkClicked);
            // 
            // layoutPanel
            // 
            this.layoutPanel.ColumnCount = 2;
            this.layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.layoutPanel.Controls.Add(this.richTextInstruction, 0, 0);
            this.layoutPanel.SetColumnSpan(this.richTextInstruction, 2);
            this.layoutPanel.Controls.Add(this.labelRequest, 0, 1);
            this.layoutPanel.Controls.Add(this.textRequestFile, 1, 1);
            this.layoutPanel.Controls.Add(this.labelPortal, 0, 2);
            this.layoutPanel.Controls.Add(this.linkPortal, 1, 2);
            this.layoutPanel.Dock = DockStyle.Fill;
            this.layoutPanel.Name = "layoutPanel";
            this.layoutPanel.Padding = new Padding(12);
            this.layoutPanel.RowCount = 3;
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            // 
            // PanelInstructPortal
            // 
            this.Controls.Add(this.layoutPanel);
            this.Name = "PanelInstructPortal";
            this.Size = new Size(612, 330);
            this.layoutPanel.ResumeLayout(false);
            this.layoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
