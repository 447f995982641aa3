/*
 * Wizard page that asks for the user's mail address. Show fills the box from the session or, when
 * the session has none, from the user settings. ValidateInput has the session's brick interface
 * check the typed text. UpdateSession writes the trimmed address back to both places. Show must
 * run before ValidateInput, because it sets the session field that the check uses.
 */
using System.Drawing;
using System.Windows.Forms;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// Wizard page asking the user's mail address, kept in the user settings and the session.
    /// </summary>
    internal class PanelMailAddress : BasePanel
    {
        private SessionData session;
        private TableLayoutPanel layoutPanel;
        private Label labelAskMail;
        private TextBox textMail;
        private Label labelHint;

        /// <summary>
        /// Creates the page.
        /// </summary>
        public PanelMailAddress()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the header caption.
        /// </summary>
        public override string DialogHeader
        {
            get { return Properties.Resources.DialogCaptionMail; }
        }

        /// <summary>
        /// Shows the session's address, or the one kept in the settings.
        /// </summary>
        /// <param name="data">Session data</param>
        public override ErrorState Show(SessionData data)
        {
            this.session = data;
            base.Show(data);
            // An empty or null session address falls back to the saved one, so a value kept from
            // an earlier run reappears.
            this.textMail.Text = string.IsNullOrEmpty(data.MailAddressUser) ? Settings.User.MailAddress : data.MailAddressUser;
            this.RaiseEnableEvent(true);
            return ErrorState.Success;
        }

        /// <summary>
        /// Refuses a missing or malformed address with a message.
        /// </summary>
        public override ErrorState ValidateInput()
        {
            // Returns the checker's own error state, and the message is shown only when that state
            // is not Success.
            ErrorState result = this.session.BrickInterface.IsValidEmailAddressCheck(this.textMail.Text);
            if (result != ErrorState.Success)
            {
                UtilityMessage.Show(this, Properties.Resources.WrongMailAddress, MessageBoxIcon.Error);
            }
            return result;
        }

        /// <summary>
        /// Keeps the address in the user settings and the session.
        /// </summary>
        /// <param name="data">Session data</param>
        public override ErrorState UpdateSession(SessionData data)
        {
            // Surrounding spaces are trimmed before storing, so the settings and the session hold
            // the same text.
            Settings.User.MailAddress = this.textMail.Text.Trim();
            data.MailAddressUser = this.textMail.Text.Trim();
            return ErrorState.Success;
        }

        private void InitializeComponent()
        {
            this.layoutPanel = new TableLayoutPanel();
            this.labelAskMail = new Label();
            this.textMail = new TextBox();
            this.labelHint = new Label();
            this.layoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelAskMail
            // 
            this.labelAskMail.AutoSize = true;
            this.labelAskMail.Name = "labelAskMail";
            this.labelAskMail.Text = Properties.Resources.LabelAskMail;
            // 
            // textMail
            // 
            this.textMail.Margin = new Padding(3, 6, 3, 6);
            this.textMail.Name = "textMail";
            this.textMail.Width = 360;
            // 
            // labelHint
            // 
            this.labelHint.AutoSize = true;
            this.labelHint.MaximumSize = new Size(560, 0);
            this.labelHint.Name = "labelHint";
            this.labelHint.Text = Properties.Resources.MailAddressHint;
            // 
            // layoutPanel
            // 
            this.layoutPanel.AutoSize = true;
            this.layoutPanel.ColumnCount = 1;
            this.layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.layoutPanel.Controls.Add(this.labelAskMail, 0, 0);
            this.layoutPanel.Controls.Add(this.textMail, 0, 1);
            this.layoutPanel.Controls.Add(this.labelHint, 0, 2);
            this.layoutPanel.Dock = DockStyle.Fill;
            this.layoutPanel.Name = "layoutPanel";
            this.layoutPanel.Padding = new Padding(12);
            this.layoutPanel.RowCount = 3;
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            // 
            // PanelMailAddress
            // 
            this.Controls.Add(this.layoutPanel);
            this.Name = "PanelMailAddress";
            this.Size = new Size(612, 330);
            this.layoutPanel.ResumeLayout(false);
            this.layoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
