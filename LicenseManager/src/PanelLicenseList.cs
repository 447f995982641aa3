/*
 * Lists the licences the task acts on and writes the user's choice back to the session. Show uses
 * the session's products, all ticked, when none is empty of FulfillmentId and the page is not
 * IdPhone. Otherwise it uses the local licences, unticked. Row i of the grid always matches
 * licenses[i], and Ticked maps ticked rows back through that index. Ticks are committed at once,
 * so CellValueChanged can enforce a single tick on the phone page and call UpdateTargets.
 * UpdateTargets rebuilds the update-target combo and enables Next only when the choice is
 * complete. UpdateSession then copies the ticked licences into the session.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// Wizard page listing the licences the task acts on: the ticked ones the main window passed
    /// in the session's products, otherwise the local licences to tick. On the phone page
    /// (IdPhone) one licence is chosen at a time. Update also picks the update target.
    /// </summary>
    internal class PanelLicenseList : BasePanel
    {
        private SessionData session;
        /// <summary>
        /// This is kept parallel to the grid rows: Show clears and refills both together, so Ticked
        /// can index it by row.
        /// </summary>
        private List<LicenseData> licenses = new List<LicenseData>();
        private bool singleChoice;
        private TableLayoutPanel layoutPanel;
        private Label labelInstruction;
        private DataGridView gridLicenses;
        private Label labelUpdate;
        private ComboBox comboUpdate;

        /// <summary>
        /// Creates the page.
        /// </summary>
        public PanelLicenseList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the header caption.
        /// </summary>
        public override string DialogHeader
        {
            get { return Properties.Resources.DialogCaptionLicenseList; }
        }

        /// <summary>
        /// Lists the licences and ticks the ones passed in the session.
        /// </summary>
        /// <param name="data">Session data</param>
        public override ErrorState Show(SessionData data)
        {
            this.session = data;
            base.Show(data);
            this.singleChoice = data.CurrentDialogId == DialogId.IdPhone;

            // Example: with two products where one has an empty FulfillmentId, passed becomes
            // false and the local licences are listed unticked. With no products, or on the phone
            // page, it is false from the start.
            bool passed = !this.singleChoice && (data.Products.Count > 0);
            foreach (LicenseData product in data.Products)
            {
                passed = passed && !string.IsNullOrEmpty(product.FulfillmentId);
            }
            // A copy is taken because UpdateSession clears data.Products, and a shared list would
            // leave Ticked indexing an emptied list.
            this.licenses = new List<LicenseData>(passed ? data.Products : data.LocalLicenses);

            this.gridLicenses.Rows.Clear();
            foreach (LicenseData license in this.licenses)
            {
                // The first value fills the tick column, so passed products appear already ticked.
                this.gridLicenses.Rows.Add(passed, license.ProductName, license.ProductVersion, license.ActivationId, license.ExpirationDate);
            }

            this.labelInstruction.Text = this.singleChoice
                ? Properties.Resources.LabelSelectLicensePhone
                : Properties.Resources.LabelTickLicenses;
            this.labelUpdate.Visible = data.Task == UtilityTask.Update;
            this.comboUpdate.Visible = data.Task == UtilityTask.Update;
            // This runs after the grid is filled, so Next and the combo reflect the initial ticks.
            this.UpdateTargets();
            return ErrorState.Success;
        }

        /// <summary>
        /// Makes the ticked licences the session's products; for Update it also stores the
        /// update target and gives each product the target's activation id to update to.
        /// </summary>
        /// <param name="data">Session data</param>
        public override ErrorState UpdateSession(SessionData data)
        {
            List<LicenseData> ticked = this.Ticked();
            data.Products.Clear();
            data.Products.AddRange(ticked);
            // This expects at least one tick. Next is enabled only then, by UpdateTargets and by
            // the combo handler.
            data.SelectedProduct = ticked[0];
            if (data.Task == UtilityTask.Update)
            {
                // The combo holds KeyValuePair items whose Key is the display text, so Value is
                // the target licence.
                data.SelectedUpdate = ((KeyValuePair<string, LicenseData>)this.comboUpdate.SelectedItem).Value;
                foreach (LicenseData product in data.Products)
                {
                    product.UpdateId = data.SelectedUpdate.ActivationId;
                }
            }
            return ErrorState.Success;
        }

        private List<LicenseData> Ticked()
        {
            List<LicenseData> ticked = new List<LicenseData>();
            for (int i = 0; i < this.gridLicenses.Rows.Count; i++)
            {
                // A null cell value converts to false, so an untouched row counts as unticked.
                if (Convert.ToBoolean(this.gridLicenses.Rows[i].Cells[0].Value))
                {
                    ticked.Add(this.licenses[i]);
                }
            }
            return ticked;
        }

        /// <summary>
        /// Lists the other versions of the first ticked product as update targets and enables
        /// Next once the choice is complete.
        /// </summary>
        private void UpdateTargets()
        {
            List<LicenseData> ticked = this.Ticked();
            // Example: on the phone page two ticks give false and one tick gives true. Elsewhere
            // any tick count above zero gives true.
            bool complete = (ticked.Count > 0) && (!this.singleChoice || (ticked.Count == 1));
            if (this.session.Task == UtilityTask.Update)
            {
                // The list is rebuilt on every change, because the first ticked product decides
                // which targets are offered.
                this.comboUpdate.Items.Clear();
                if (ticked.Count > 0)
                {
                    foreach (LicenseData license in this.session.LocalLicenses)
                    {
                        // Only other versions of the same product name are offered.
                        if ((license.ProductName == ticked[0].ProductName) && (license.ProductVersion != ticked[0].ProductVersion))
                        {
                            int index = this.comboUpdate.Items.Add(new KeyValuePair<string, LicenseData>(license.ProductName + " " + license.ProductVersion, license));
                            // The first match is selected, but a match equal to the stored
                            // SelectedUpdate overrides it. Example: if the matches are 2.0 and 3.0
                            // and SelectedUpdate is 3.0, then 3.0 ends up selected.
                            if (license == this.session.SelectedUpdate || this.comboUpdate.SelectedIndex < 0)
                            {
                                this.comboUpdate.SelectedIndex = index;
                            }
                        }
                    }
                }
                // For Update with no other local version the combo stays empty, so Next stays
                // disabled.
                complete = complete && (this.comboUpdate.SelectedIndex >= 0);
            }
            this.RaiseEnableEvent(complete);
        }

        private void GridLicenses_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A tick changes the cell value only when it is committed; committing here makes
            // CellValueChanged fire as soon as the box is clicked.
            if (this.gridLicenses.IsCurrentCellDirty)
            {
                this.gridLicenses.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void GridLicenses_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // The checks ignore other columns, the header row (index -1), and changes made before
            // Show has stored the session.
            if ((e.ColumnIndex != 0) || (e.RowIndex < 0) || (this.session == null))
            {
                return;
            }

            if (this.singleChoice && Convert.ToBoolean(this.gridLicenses.Rows[e.RowIndex].Cells[0].Value))
            {
                foreach (DataGridViewRow row in this.gridLicenses.Rows)
                {
                    if (row.Index != e.RowIndex)
                    {
                        // Each untick raises CellValueChanged again with false, which skips this
                        // block and only recomputes the targets.
                        row.Cells[0].Value = false;
                    }
                }
            }
            this.UpdateTargets();
        }

        /// <summary>
        /// Only the tick column is editable, since columns 1 onward are set read-only. The column
        /// order must match the values Show adds for each row.
        /// </summary>
        private void InitializeComponent()
        {
            this.layoutPanel = new TableLayoutPanel();
            this.labelInstruction = new Label();
            this.gridLicenses = new DataGridView();
            this.labelUpdate = new Label();
            this.comboUpdate = new ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.gridLicenses)).BeginInit();
            this.layoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelInstruction
            // 
            this.labelInstruction.AutoSize = true;
            this.labelInstruction.Margin = new Padding(3, 3, 3, 9);
            this.labelInstruction.Name = "labelInstruction";
            // 
            // gridLicenses
            // 
            this.gridLicenses.AllowUserToAddRows = false;
            this.gridLicenses.AllowUserToDeleteRows = false;
            this.gridLicenses.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.gridLicenses.BackgroundColor = SystemColors.Window;
            this.gridLicenses.Columns.Add(new DataGridViewCheckBoxColumn() { Name = "Select", HeaderText = "", FillWeight = 12 });
            this.gridLicenses.Columns.Add("ProductName", Properties.Resources.ColumnHeaderProduct);
            this.gridLicenses.Columns.Add("ProductVersion", Properties.Resources.ColumnHeaderVersion);
            this.gridLicenses.Columns.Add("ActivationId", Properties.Resources.ActivationId);
            this.gridLicenses.Columns.Add("ExpirationDate", Properties.Resources.ColumnHeaderExpiration);
            for (int i = 1; i < this.gridLicenses.Columns.Count; i++)
            {
                this.gridLicenses.Columns[i].ReadOnly = true;
            }
            this.gridLicenses.Dock = DockStyle.Fill;
            this.gridLicenses.Name = "gridLicenses";
            this.gridLicenses.RowHeadersVisible = false;
            this.gridLicenses.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridLicenses.CurrentCellDirtyStateChanged += new EventHandler(this.GridLicenses_CurrentCellDirtyStateChanged);
            // Mono raises no dirty-state change for a tick, so a content click commits it too.
            this.gridLicenses.CellContentClick += (sender, e) => this.gridLicenses.CommitEdit(DataGridViewDataErrorContexts.Commit);
            this.gridLicenses.CellValueChanged += new DataGridViewCellEventHandler(this.GridLicenses_CellValueChanged);
            // 
            // labelUpdate
            // 
            this.labelUpdate.AutoSize = true;
            this.labelUpdate.Margin = new Padding(3, 12, 3, 3);
            this.labelUpdate.Name = "labelUpdate";
            this.labelUpdate.Text = Properties.Resources.LabelUpdateTo;
            // 
            // comboUpdate
            // 
            this.comboUpdate.DisplayMember = "Key";
            this.comboUpdate.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboUpdate.Name = "comboUpdate";
            this.comboUpdate.Width = 300;
            this.comboUpdate.SelectedIndexChanged += new EventHandler((sender, e) => this.RaiseEnableEvent((this.comboUpdate.SelectedIndex >= 0) && (this.Ticked().Count > 0)));
            // 
            // layoutPanel
            // 
            this.layoutPanel.ColumnCount = 1;
            this.layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.layoutPanel.Controls.Add(this.labelInstruction, 0, 0);
            this.layoutPanel.Controls.Add(this.gridLicenses, 0, 1);
            this.layoutPanel.Controls.Add(this.labelUpdate, 0, 2);
            this.layoutPanel.Controls.Add(this.comboUpdate, 0, 3);
            this.layoutPanel.Dock = DockStyle.Fill;
            this.layoutPanel.Name = "layoutPanel";
            this.layoutPanel.Padding = new Padding(12);
            this.layoutPanel.RowCount = 4;
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            // 
            // PanelLicenseList
            // 
            this.Controls.Add(this.layoutPanel);
            this.Name = "PanelLicenseList";
            this.Size = new Size(612, 330);
            ((System.ComponentModel.ISupportInitialize)(this.gridLicenses)).EndInit();
            this.layoutPanel.ResumeLayout(false);
            this.layoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
