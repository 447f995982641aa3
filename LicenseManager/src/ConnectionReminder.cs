namespace JaldeMex.LicenseManager.Utility
{
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// Tells the user there is no connection for the task: Retry, Ignore (work offline) or Cancel.
    /// </summary>
    internal class ConnectionReminder : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionReminder" /> class.
        /// </summary>
        /// <param name="task">The task that needs the connection.</param>
        public ConnectionReminder(UtilityTask task)
        {
            this.InitializeComponent(task);
        }

        /// <summary>
        /// Lays the dialog out: the text and the three buttons.
        /// </summary>
        /// <param name="task">The task named in the text.</param>
        private void InitializeComponent(UtilityTask task)
        {
            Label labelText = new Label();
            Button buttonRetry = new Button();
            Button buttonIgnore = new Button();
            Button buttonCancel = new Button();
            this.SuspendLayout();
            labelText.Location = new Point(12, 12);
            labelText.Size = new Size(376, 60);
            labelText.Text = UtilityLiterals.Plaintext(string.Format(
                CultureInfo.CurrentCulture,
                Properties.Resources.NoConnection,
                task));
            buttonRetry.Text = Properties.Resources.ButtonRetry;
            buttonRetry.DialogResult = DialogResult.Retry;
            buttonRetry.Location = new Point(151, 80);
            buttonIgnore.Text = Properties.Resources.ButtonIgnore;
            buttonIgnore.DialogResult = DialogResult.Ignore;
            buttonIgnore.Location = new Point(232, 80);
            buttonCancel.Text = Properties.Resources.ButtonCancel;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(313, 80);
            this.ClientSize = new Size(400, 115);
            this.Controls.AddRange(new Control[] { labelText, buttonRetry, buttonIgnore, buttonCancel });
            this.AcceptButton = buttonRetry;
            this.CancelButton = buttonCancel;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Icon = Properties.Resources.LicenseManagerIcon;
            this.Text = Properties.Resources.ToolName;
            this.ResumeLayout(false);
        }
    }
}
