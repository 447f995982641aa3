/*
 * Shows the outcome kept in the session: the deny reason, the finished products, the saved request
 * file, or a plain prompt to press Finish, tested in that order. The result box is hidden when it
 * has nothing to show, and Finish is always enabled.
 */
using System.Drawing;
using System.Windows.Forms;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// Last wizard page: lists the finished products, or shows the deny text when the licence
    /// service refused the transaction.
    /// </summary>
    internal class PanelFinish : BasePanel
    {
        private TableLayoutPanel layoutPanel;
        private Label labelInstruction;
        private TextBox textResult;

        /// <summary>
        /// Creates the page.
        /// </summary>
        public PanelFinish()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the header caption.
        /// </summary>
        public override string DialogHeader
        {
            get { return Properties.Resources.DialogCaptionFinish; }
        }

        /// <summary>
        /// Shows the outcome kept in the session.
        /// </summary>
        /// <param name="data">Session data</param>
        public override ErrorState Show(SessionData data)
        {
            base.Show(data);
            // A deny reason takes priority, so it is shown even if finished products or a request
            // file were also recorded.
            if (!string.IsNullOrEmpty(data.LastDenyReason))
            {
                this.labelInstruction.Text = Properties.Resources.LabelRequestRefused;
                this.textResult.Text = data.LastDenyReason;
            }
            else if (data.FinishedProducts.Length > 0)
            {
                this.labelInstruction.Text = Properties.Resources.LabelLicensesProcessed;
                this.textResult.Text = data.FinishedProducts;
            }
            else if (data.RequestFile.Length > 0)
            {
                this.labelInstruction.Text = Properties.Resources.LabelRequestFileSaved;
                this.textResult.Text = data.RequestFile;
            }
            else
            {
                this.labelInstruction.Text = Properties.Resources.LabelPressFinish;
                this.textResult.Text = string.Empty;
            }
            // Only the fallback branch leaves the text empty, so only then is the box hidden.
            this.textResult.Visible = this.textResult.Text.Length > 0;
            // Finish is enabled for every outcome, including a refusal.
            this.RaiseEnableEvent(ButtonTag.Finish, true);
            return ErrorState.Success;
        }

        private void InitializeComponent()
        {
            this.layoutPanel = new TableLayoutPanel();
            this.labelInstruction = new Label();
            this.textResult = new TextBox();
            this.layoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelInstruction
            // 
            this.labelInstruction.AutoSize = true;
            this.labelInstruction.Margin = new Padding(3, 3, 3, 9);
            this.labelInstruction.Name = "labelInstruction";
            // 
            // textResult
            // 
            this.textResult.BackColor = SystemColors.Control;
            this.textResult.Dock = DockStyle.Fill;
            this.textResult.Multiline = true;
            this.textResult.Name = "textResult";
            this.textResult.ReadOnly = true;
            this.textResult.ScrollBars = ScrollBars.Vertical;
            // 
            // layoutPanel
            // 
            this.layoutPanel.ColumnCount = 1;
            this.layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.layoutPanel.Controls.Add(this.labelInstruction, 0, 0);
            this.layoutPanel.Controls.Add(this.textResult, 0, 1);
            this.layoutPanel.Dock = DockStyle.Fill;
            this.layoutPanel.Name = "layoutPanel";
            this.layoutPanel.Padding = new Padding(12);
            this.layoutPanel.RowCount = 2;
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            // 
            // PanelFinish
            // 
            this.Controls.Add(this.layoutPanel);
            this.Name = "PanelFinish";
            this.Size = new Size(612, 330);
            this.layoutPanel.ResumeLayout(false);
            this.layoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
