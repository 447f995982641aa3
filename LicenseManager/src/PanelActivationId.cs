/*
 * Lets the user type or paste activation ids, split on whitespace, commas, semicolons and bars.
 * ValidateInput checks each id against the licensing engine and the session's records and stops at
 * the first refused one. UpdateSession then replaces the session's products with one licence per
 * id and selects the first. It needs ValidateInput to have passed first, because that guarantees
 * at least one id.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// Wizard page where the user types the activation ids to activate, one per line. Valid ids
    /// become the session's products.
    /// </summary>
    internal class PanelActivationId : BasePanel
    {
        private SessionData session;
        private TableLayoutPanel layoutPanel;
        private Label labelInstruction;
        private TextBox textIds;

        /// <summary>
        /// Creates the page.
        /// </summary>
        public PanelActivationId()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the header caption.
        /// </summary>
        public override string DialogHeader
        {
            get { return Properties.Resources.DialogCaptionActivationId; }
        }

        /// <summary>
        /// Shows the ids of the session's products; a refused entry is kept while there are none.
        /// </summary>
        /// <param name="data">Session data</param>
        public override ErrorState Show(SessionData data)
        {
            this.session = data;
            base.Show(data);
            // Text is replaced only when the session has products, so with none the earlier entry
            // stays for the user to correct.
            if (data.Products.Count > 0)
            {
                List<string> ids = new List<string>();
                foreach (LicenseData product in data.Products)
                {
                    ids.Add(product.ActivationId);
                }
                this.textIds.Text = string.Join(Environment.NewLine, ids);
            }
            // Always raises the enable event with true; the input is checked only by
            // ValidateInput.
            this.RaiseEnableEvent(true);
            this.textIds.Select();
            return ErrorState.Success;
        }

        /// <summary>
        /// Refuses an empty or malformed id (WrongActivationId) and an id activated here before
        /// (AlreadyActivated, or IncompleteReturn when its return did not finish).
        /// </summary>
        public override ErrorState ValidateInput()
        {
            string[] ids = this.Ids();
            if (ids.Length == 0)
            {
                return ErrorState.WrongActivationId;
            }

            foreach (string id in ids)
            {
                // The cheap length check runs first, so the engine is asked only about ids long
                // enough to be valid.
                if ((id.Length < UtilityConstants.MinIdLength)
                    || (this.session.BrickInterface.IsValidActivationId(id) != ErrorState.Success))
                {
                    return ErrorState.WrongActivationId;
                }

                // An id activated before is refused. Free tool ids are never reported as an
                // incomplete return, only as already activated.
                if (this.session.IsThisLicenseActivatedBefore(id))
                {
                    if (!BrickUtilities.IsFreeToolId(id) && this.session.IsThisDisabledLicense(id))
                    {
                        return ErrorState.IncompleteReturn;
                    }
                    return ErrorState.AlreadyActivated;
                }
            }
            return ErrorState.Success;
        }

        /// <summary>
        /// Makes the ids the session's products and selects the first one.
        /// </summary>
        /// <param name="data">Session data</param>
        public override ErrorState UpdateSession(SessionData data)
        {
            data.Products.Clear();
            foreach (string id in this.Ids())
            {
                data.Products.Add(new LicenseData() { ActivationId = id });
            }
            // Products[0] exists only because ValidateInput refused an empty list; duplicate ids
            // are kept as separate products.
            data.SelectedProduct = data.Products[0];
            return ErrorState.Success;
        }

        private string[] Ids()
        {
            // Any run of separators counts as one: "A1, B2;C3\r\nD4" gives four ids.
            return this.textIds.Text.Split(new char[] { '\r', '\n', ' ', '\t', ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private void InitializeComponent()
        {
            this.layoutPanel = new TableLayoutPanel();
            this.labelInstruction = new Label();
            this.textIds = new TextBox();
            this.layoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelInstruction
            // 
            this.labelInstruction.AutoSize = true;
            this.labelInstruction.Margin = new Padding(3, 3, 3, 9);
            this.labelInstruction.Name = "labelInstruction";
            this.labelInstruction.Text = Properties.Resources.LabelEnterActivationIds;
            // 
            // textIds
            // 
            this.textIds.AcceptsReturn = true;
            this.textIds.Dock = DockStyle.Fill;
            this.textIds.Font = new Font(FontFamily.GenericMonospace, 9F);
            this.textIds.Multiline = true;
            this.textIds.Name = "textIds";
            this.textIds.ScrollBars = ScrollBars.Vertical;
            // 
            // layoutPanel
            // 
            this.layoutPanel.ColumnCount = 1;
            this.layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.layoutPanel.Controls.Add(this.labelInstruction, 0, 0);
            this.layoutPanel.Controls.Add(this.textIds, 0, 1);
            this.layoutPanel.Dock = DockStyle.Fill;
            this.layoutPanel.Name = "layoutPanel";
            this.layoutPanel.Padding = new Padding(12);
            this.layoutPanel.RowCount = 2;
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            // 
            // PanelActivationId
            // 
            this.Controls.Add(this.layoutPanel);
            this.Name = "PanelActivationId";
            this.Size = new Size(612, 330);
            this.layoutPanel.ResumeLayout(false);
            this.layoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
