namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Local tab of the main window: the grid of the licences on this computer.
    /// </summary>
    internal class MainPanelLocal : UserControl
    {
        /// <summary>
        /// The layout that holds the grid; a direct child of this panel.
        /// </summary>
        private TableLayoutPanel layoutLocal;

        /// <summary>
        /// The licence grid.
        /// </summary>
        private DataGridView gridLocal;

        /// <summary>
        /// Context menu of the rows that may be deleted.
        /// </summary>
        private ContextMenuStrip gridMenu;

        /// <summary>
        /// The Delete item of that menu.
        /// </summary>
        private ToolStripMenuItem gridMenuDelete;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainPanelLocal" /> class.
        /// </summary>
        /// <param name="session">The session.</param>
        public MainPanelLocal(SessionData session)
        {
            this.Session = session;
            this.SelectedLocals = new LicenseCollection();
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the session.
        /// </summary>
        internal SessionData Session { get; private set; }

        /// <summary>
        /// Gets the ticked licences.
        /// </summary>
        internal LicenseCollection SelectedLocals { get; private set; }

        /// <summary>
        /// Rebuilds the grid from the session's local licences.
        /// </summary>
        internal void RefreshGrid()
        {
            ConfigurePanelHelperClass.Instance.View = this.gridLocal;
            ConfigurePanelHelperClass.Instance.GridMenu = this.gridMenu;
            ConfigurePanelHelperClass.Instance.GridMenuDelete = this.gridMenuDelete;
            UpdateGridExtension.Instance.ConfigurePanel(this);
            UpdateGridExtension.Instance.GetExtension();
            this.gridLocal.Columns[6].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        }

        /// <summary>
        /// Takes the ticked rows as the selection.
        /// </summary>
        internal void UpdateSelection()
        {
            this.SelectedLocals.Clear();
            foreach (DataGridViewRow row in this.gridLocal.Rows)
            {
                if (row.Cells[0].Value is bool ticked && ticked)
                {
                    this.SelectedLocals.Add((LicenseData)row.Tag);
                }
            }
        }

        /// <summary>
        /// Commits a tick at once.
        /// </summary>
        private void GridLocal_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (this.gridLocal.IsCurrentCellDirty)
            {
                this.gridLocal.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Updates the selection after a tick.
        /// </summary>
        private void GridLocal_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0 && e.RowIndex >= 0)
            {
                this.UpdateSelection();
            }
        }

        /// <summary>
        /// Makes the row a right click opens the context menu on the current one.
        /// </summary>
        private void GridLocal_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                this.gridLocal.CurrentCell = this.gridLocal.Rows[e.RowIndex].Cells[e.ColumnIndex];
            }
        }

        /// <summary>
        /// Deletes the fulfillment of the row, then reloads the licences and the grid.
        /// </summary>
        private void GridMenuDelete_Click(object sender, EventArgs e)
        {
            if (this.gridLocal.CurrentRow == null)
            {
                return;
            }

            BrickWrapperInterface brick = this.Session.BrickInterface;
            LicenseCollection licenses = new LicenseCollection();
            licenses.Add((LicenseData)this.gridLocal.CurrentRow.Tag);
            if (brick.DeleteFulfillments(licenses) != ErrorState.Success)
            {
                UtilityMessage.Show(this, brick.GetErrorText(brick.WrapperResult, true), MessageBoxIcon.Error);
            }

            brick.LoadLicenses();
            this.RefreshGrid();
        }

        /// <summary>
        /// Lays the panel out: the grid fills a table layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.layoutLocal = new TableLayoutPanel();
            this.gridLocal = new DataGridView();
            this.gridMenu = new ContextMenuStrip();
            this.gridMenuDelete = new ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)this.gridLocal).BeginInit();
            this.layoutLocal.SuspendLayout();
            this.SuspendLayout();
            this.gridMenuDelete.Text = Properties.Resources.MenuDeleteText;
            this.gridMenuDelete.Click += new EventHandler(this.GridMenuDelete_Click);
            this.gridMenu.Items.Add(this.gridMenuDelete);
            this.gridLocal.AllowUserToAddRows = false;
            this.gridLocal.AllowUserToDeleteRows = false;
            this.gridLocal.AllowUserToResizeRows = false;
            this.gridLocal.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridLocal.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridLocal.Dock = DockStyle.Fill;
            this.gridLocal.RowHeadersVisible = false;
            this.gridLocal.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridLocal.CurrentCellDirtyStateChanged += new EventHandler(this.GridLocal_CurrentCellDirtyStateChanged);
            // Mono raises no dirty-state change for a tick, so a content click commits it too.
            this.gridLocal.CellContentClick += (sender, e) => this.gridLocal.CommitEdit(DataGridViewDataErrorContexts.Commit);
            this.gridLocal.CellValueChanged += new DataGridViewCellEventHandler(this.GridLocal_CellValueChanged);
            this.gridLocal.CellMouseDown += new DataGridViewCellMouseEventHandler(this.GridLocal_CellMouseDown);
            this.gridLocal.CellFormatting += new DataGridViewCellFormattingEventHandler(UpdatePanel.FormatIconCell);
            this.layoutLocal.ColumnCount = 1;
            this.layoutLocal.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.layoutLocal.RowCount = 1;
            this.layoutLocal.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.layoutLocal.Controls.Add(this.gridLocal, 0, 0);
            this.layoutLocal.Dock = DockStyle.Fill;
            this.Controls.Add(this.layoutLocal);
            this.Dock = DockStyle.Fill;
            ((System.ComponentModel.ISupportInitialize)this.gridLocal).EndInit();
            this.layoutLocal.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
