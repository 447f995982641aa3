namespace JaldeMex.LicenseManager.Utility
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Shows the details of an unhandled exception, read-only, with OK.
    /// </summary>
    internal class GlobalExceptionDialog : Form
    {
        /// <summary>
        /// The read-only box with the details.
        /// </summary>
        private TextBox textDetails;

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalExceptionDialog" /> class.
        /// </summary>
        public GlobalExceptionDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the exception text shown.
        /// </summary>
        public string ExceptionDetails
        {
            get { return this.textDetails.Text; }
            set { this.textDetails.Text = value; }
        }

        /// <summary>
        /// Lays the dialog out: a text, the details and OK.
        /// </summary>
        private void InitializeComponent()
        {
            Label labelText = new Label();
            Button buttonOk = new Button();
            this.textDetails = new TextBox();
            this.SuspendLayout();
            labelText.Location = new Point(12, 12);
            labelText.Size = new Size(476, 20);
            labelText.Text = Properties.Resources.UnexpectedError;
            this.textDetails.Location = new Point(12, 36);
            this.textDetails.Size = new Size(476, 200);
            this.textDetails.Multiline = true;
            this.textDetails.ReadOnly = true;
            this.textDetails.ScrollBars = ScrollBars.Both;
            this.textDetails.WordWrap = false;
            this.textDetails.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            buttonOk.Text = Properties.Resources.ButtonOk;
            buttonOk.DialogResult = DialogResult.OK;
            buttonOk.Location = new Point(413, 244);
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.ClientSize = new Size(500, 279);
            this.Controls.AddRange(new Control[] { labelText, this.textDetails, buttonOk });
            this.AcceptButton = buttonOk;
            this.CancelButton = buttonOk;
            this.MinimizeBox = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
