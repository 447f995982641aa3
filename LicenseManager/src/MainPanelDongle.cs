using System;
using System.Windows.Forms;
using JaldeMex.LicenseManager.Utility.Properties;

namespace JaldeMex.LicenseManager.Utility
{
    public partial class MainPanelDongle : UserControl
    {
        /// <summary>
        /// Holds the list from the last read of GridLicenses.
        /// </summary>
        LicenseCollection gridLicenses;
        /// <summary>
        /// Row index of the button cell currently drawn as pressed, or -1 when none. Mouse-up and
        /// leave use it to release the right cell even after the pointer has moved elsewhere.
        /// </summary>
        int buttonPressed = -1;

        /// <summary>
        /// Must match the position of the button column added in UpdateGrid, which is the fourth of
        /// four columns.
        /// </summary>
        const int ButtonCellIndex = 3;

        public MainPanelDongle()
        {
            InitializeComponent();

            // The designer puts the Apply and Discard buttons in row 2. Moving them to row 5 and
            // giving the grid a span of 2 lets the grid fill rows 1 and 2. Both buttons are
            // hidden.
            layoutDongle.SetRow(buttonApply, 5);
            layoutDongle.SetRow(buttonDiscard, 5);
            layoutDongle.SetRowSpan(GridDongels, 2);
            buttonApply.Visible = false;
            buttonDiscard.Visible = false;
        }

        public LicenseCollection GridLicenses
        {
            get
            {
                // Every read reloads the list from the settings and rescans for dongle files, so
                // each access returns a fresh collection.
                gridLicenses = Settings.General.GetLicenseDongles();
                BrickUtilities.FindDongleFiles(gridLicenses, true);
                return gridLicenses;
            }
        }

        /// <summary>
        /// Update data content from new license list.
        /// </summary>
        public void UpdateGrid()
        {
            // Columns, widths and the cell template are created only on the first call. Header
            // texts below are reapplied on every call.
            if (GridDongels.Columns.Count == 0)
            {
                GridDongels.Columns.Add(new DataGridViewImageColumn());
                GridDongels.Columns.Add(new DataGridViewTextBoxColumn());
                GridDongels.Columns.Add(new DataGridViewTextBoxColumn());
                GridDongels.Columns.Add(new DataGridViewButtonColumn());
                // Every cell in this column must be a GridButton, because the casts in UpdateGrid,
                // the click handler and SetGridButtonState depend on it.
                GridDongels.Columns[ButtonCellIndex].CellTemplate = new GridButton();
                GridDongels.Columns[ButtonCellIndex].Name = "ButtonCell";
                GridDongels.Columns[0].Width = 30;
                GridDongels.Columns[1].Width = 200;
                GridDongels.Columns[2].Width = 80;
                GridDongels.Columns[ButtonCellIndex].Width = 60;
            }
            GridDongels.Columns[0].HeaderText = "";
            GridDongels.Columns[1].HeaderText = Properties.Resources.ColumnHeaderFile;
            GridDongels.Columns[2].HeaderText = Properties.Resources.ColumnHeaderDongleId;
            GridDongels.Columns[ButtonCellIndex].HeaderText = "";

            foreach (DataGridViewColumn col in GridDongels.Columns)
            {
                // Programmatic mode stops header clicks from sorting, and nothing here issues a
                // sort. The rows therefore stay in the order of the license list.
                col.SortMode = DataGridViewColumnSortMode.Programmatic; // disable sort mode
            }

            GridDongels.Rows.Clear();

            foreach (LicenseData license in GridLicenses)
            {
                // A removed entry is still listed while its file exists on disk. It is skipped
                // only once the file is gone.
                if (license.DongleStatus == DongleState.Removed && !System.IO.File.Exists(license.Origin))
                    continue;

                GridDongels.Rows.Add();
                DataGridViewRow row = GridDongels.Rows[GridDongels.Rows.Count - 1];

                // configure cells for standard style (may be overridden below if dongle is invalid)
                DataGridViewImageCell stateCell = (DataGridViewImageCell)row.Cells[0];
                stateCell.ValueIsIcon = true;
                GridButton button = (GridButton)row.Cells[ButtonCellIndex];

                // normal state
                if (license.Status == LicenseState.Enabled)
                {
                    if (license.DongleType == LicenseType.NodeLocked)
                    {
                        stateCell.Value = Resources.NodelockedValid;
                        stateCell.ToolTipText = Resources.TooltipNodelockedValid;
                    }
                    else
                    {
                        stateCell.Value = Resources.ServerInvalid;
                        stateCell.ToolTipText = Resources.TooltipServerInvalid;
                    }
                    button.Enabled = true;
                    button.ButtonType = ImageButtonType.Remove;
                    button.ToolTipText = Resources.TooltipRemoveDongleFile;
                }

                // The status checks are separate ifs on one value, so at most one branch applies.
                // A status not handled here leaves the state cell empty and the button untouched
                // by this method.
                if (license.Status == LicenseState.Disabled)
                {
                    if (license.DongleType == LicenseType.NodeLocked)
                    {
                        stateCell.Value = Resources.StateIconDisabled;
                        stateCell.ToolTipText = Resources.TooltipFoundNodeLocked;
                        button.ToolTipText = Resources.TooltipAddDongleFile;
                        button.Enabled = true;
                    }
                    else
                    {
                        // A server license in this state gets an Add button that is shown but
                        // disabled.
                        stateCell.Value = Resources.ServerInvalid;
                        stateCell.ToolTipText = Resources.TooltipServerInvalid;
                        button.ToolTipText = Resources.TooltipAddServerForbidden;
                        button.Enabled = false;
                    }
                    button.ButtonType = ImageButtonType.Add;
                }

                // configured, not found
                if (license.Status == LicenseState.Undefined)
                {
                    stateCell.Value = Resources.StateIconDisabled;
                    stateCell.ToolTipText = Resources.TooltipConfiguredNotFound;
                    button.Enabled = true;
                    button.ButtonType = ImageButtonType.Remove;
                    button.ToolTipText = Resources.TooltipRemoveDongleFile;
                }

                // invalid signature (could be either dongle or server licnese)
                if (license.Status == LicenseState.Untrusted)
                {
                    stateCell.Value = Resources.Foreign;
                    stateCell.ToolTipText = Resources.TooltipInvalidDongle;
                    button.Enabled = false;
                    button.ButtonType = ImageButtonType.Add;
                    button.ToolTipText = Resources.TooltipAddFileForbidden;
                }

                // license file
                row.Cells[1].Value = license.Origin;
                // dongle ID
                row.Cells[2].Value = license.DongleId;
            } // foreach(...) license in GridLicenses

            // After the rebuild, the first row is selected when nothing else is, so the content
            // box shows a file whenever the grid has rows.
            if (GridDongels.SelectedRows.Count == 0 && GridDongels.Rows.Count > 0)
            {
                GridDongels.Rows[0].Selected = true;
            }

            // Refreshes the text box for the current selection, including the case of no
            // selection.
            UpdateContent();
        }

        /// <summary>
        /// Update content after single item selected.
        /// </summary>
        void GridDongels_SelectionChanged(object sender, EventArgs e)
        {
            UpdateContent();
        }

        /// <summary>
        /// Shows the text of the selected row's file. The box is cleared when no row is selected
        /// and shows NoDongleFile when the path does not exist. A null path cell leaves the
        /// previous text.
        /// </summary>
        public void UpdateContent()
        {
            if (GridDongels.SelectedRows.Count == 0)
            {
                textDongleFile.Text = "";
                return;
            }

            // currently only one item may be selected
            DataGridViewCell cell = GridDongels.SelectedRows[0].Cells[1];
            if (cell.Value != null)
            {
                string filename = cell.Value.ToString();
                if (System.IO.File.Exists(filename))
                {
                    string content;
                    using (System.IO.StreamReader file = System.IO.File.OpenText(filename))
                    {
                        content = file.ReadToEnd();
                    }
                    textDongleFile.Text = content;
                }
                else
                {
                    textDongleFile.Text = Resources.NoDongleFile;
                }
            }
        }

        private void GridDongels_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // GridButton.Enabled is only a flag on the cell. The grid still raises clicks, so
            // disabled buttons are filtered out here.
            if (e.ColumnIndex == ButtonCellIndex)
            {
                GridButton button = (GridButton)GridDongels.Rows[e.RowIndex].Cells[ButtonCellIndex];
                if (button.Enabled)
                {
                    DataGridViewTextBoxCell textBoxCell = (DataGridViewTextBoxCell)GridDongels.Rows[e.RowIndex].Cells[1];
                    DataGridViewRow row = GridDongels.Rows[e.RowIndex];
                    // The path in column 1 is the key that the settings use to add or remove the
                    // license.
                    string origin = textBoxCell.Value.ToString();

                    if (button.ButtonType == ImageButtonType.Add)
                    {
                        Settings.General.AddDongleLicense(origin);
                    }
                    else
                    {
                        Settings.General.RemoveDongleLicense(origin);
                    }

                    // no matter what changed --> refresh content
                    row.Selected = true;
                    // Add or remove changes the row's status and button. UpdateGrid rereads the
                    // settings through GridLicenses and rebuilds every row.
                    UpdateGrid();
                }
            }
        }

        private void GridDongles_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // This passes the clicked column as is. SetGridButtonState ignores other columns,
            // header rows and disabled buttons.
            SetGridButtonState(GridDongels, e.RowIndex, e.ColumnIndex, System.Windows.Forms.VisualStyles.PushButtonState.Pressed);
        }

        private void GridDongles_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            // This releases the stored row rather than e.RowIndex, so letting go over another cell
            // still restores the pressed button. With -1 stored, nothing changes.
            SetGridButtonState(GridDongels, buttonPressed, ButtonCellIndex, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
        }

        private void GridDongels_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            // Leaving a cell while a button is pressed resets it, so it is not left drawn as
            // pressed.
            if (buttonPressed > -1)
            {
                SetGridButtonState(GridDongels, buttonPressed, ButtonCellIndex, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
            }
        }

        private void GridDongels_MouseLeave(object sender, EventArgs e)
        {
            if (buttonPressed > -1)
            {
                SetGridButtonState(GridDongels, buttonPressed, ButtonCellIndex, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
            }
        }

        /// <summary>
        /// Set the state of a gridview button
        /// </summary>
        /// <param name="dgv">(this) DataGridview containing the button</param>
        /// <param name="rowIndex">index of the row containing the button</param>
        /// <param name="columnIndex">index of the column containing the button</param>
        /// <param name="pushButtonState">new State</param>
        private void SetGridButtonState(DataGridView dgv, int rowIndex, int columnIndex, System.Windows.Forms.VisualStyles.PushButtonState pushButtonState)
        {
            // Header cells report a row index of -1, and an index past the last row is rejected,
            // so neither reaches the cast below.
            if (columnIndex == ButtonCellIndex &&
                  rowIndex > -1 && rowIndex < dgv.Rows.Count)
            {
                GridButton cell;
                if (columnIndex < dgv.Columns.Count)
                {
                    cell = (GridButton)dgv.Rows[rowIndex].Cells[columnIndex];
                    // A disabled button never changes its look and never sets buttonPressed.
                    if (cell.Enabled)
                    {
                        cell.ButtonState = pushButtonState;
                        if (pushButtonState == System.Windows.Forms.VisualStyles.PushButtonState.Pressed)
                        {
                            buttonPressed = rowIndex;
                        }
                        else
                        {
                            buttonPressed = -1;
                        }
                        // Repaints the grid at once so the new button state shows before the mouse
                        // event ends.
                        dgv.Refresh();
                    }
                }
            }
        }
    }
}
