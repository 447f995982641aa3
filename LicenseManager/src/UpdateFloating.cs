using JaldeMex.LicenseManager.Utility.Properties;
using System.Windows.Forms;

namespace JaldeMex.LicenseManager.Utility
{
    class UpdateFloating : UpdatePanel
    {
        /// <summary>
        /// Remove floating items matching current selection from floating licenses and add remaining floating
        /// licenses to current grid. Current selection with new grid.
        /// </summary>
        internal static DataGridView UpdateGridCountFloating(DataGridView gridView, LicenseCollection selectedItems, SessionData session, int columnCount)
        {
            RemoveSelectedItems(selectedItems, session.FloatingLicenses);

            gridView.Rows.Clear();
            if (gridView.Columns.Count == 0)
            {
                gridView.Columns.Add(new DataGridViewCheckBoxColumn());
                gridView.Columns[0].CellTemplate = new GridCheckBox();
                AddImageColumn(gridView, 1);

                gridView = SetModeAddTextColumn(gridView, session, columnCount);

                gridView.Columns[0].MinimumWidth = 30;
                gridView.Columns[1].MinimumWidth = 30;

                gridView.Columns[0].Width = 40;
                gridView.Columns[1].Width = 40;
                gridView.Columns[2].Width = 200;
                gridView.Columns[3].Width = 60;
                gridView.Columns[4].Width = 220;

                gridView.Columns[2].Name = "ProductName";
                gridView.Columns[3].Name = "ProductVersion";
                gridView.Columns[5].Name = "ExpirationDate";
            }

            return gridView;
        }

        /// <summary>
        /// Update image column with metadata from item and enables tooltip.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="state"></param>
        internal static void UpdateValueUntrustedLicenseFloating(LicenseData item, DataGridViewImageCell state)
        {
            // The floating tooltip ignores FulfillmentType; the local grid picks a text per type.
            state.Value = Resources.StateIconUntrusted;
            state.ToolTipText = UtilityMessage.UntrustedTooltip(item.UntrustedReason);
        }

        /// <summary>
        /// Updates floating disabled licenses with current value.
        /// </summary>
        /// <param name="canDelete"></param>
        /// <param name="gridMenu"></param>
        /// <param name="row"></param>
        /// <param name="state"></param>
        internal static void UpdateValueDisabledLicenseFloating(bool canDelete, ContextMenuStrip gridMenu, DataGridViewRow row, DataGridViewImageCell state)
        {
            state.Value = Resources.StateIconDisabled;
            state.ToolTipText = Resources.TooltipDisabled;
            row = UpdateContextMenuStrip(canDelete, gridMenu, row);
        }

        /// <summary>
        /// The Update Header Text
        /// </summary>
        /// <param name="gridView"></param>
        /// <param name="isExpertMode"></param>
        internal static void UpdateHeaderTextFloating(DataGridView gridView, bool isExpertMode)
        {
            // Indices must match the layout from UpdateGridCountFloating. Column 6 exists only in
            // expert mode.
            gridView.Columns[1].HeaderText = "";
            gridView.Columns[2].HeaderText = Resources.ColumnHeaderName;
            gridView.Columns[3].HeaderText = Resources.ColumnHeaderVersion;
            gridView.Columns[4].HeaderText = Resources.ColumnHeaderLicenseServer;
            gridView.Columns[5].HeaderText = Resources.ColumnHeaderExpiration;
            if (isExpertMode)
            {
                gridView.Columns[6].HeaderText = Resources.ColumnHeaderFulFillmentId;
            }
        }
    }
}
