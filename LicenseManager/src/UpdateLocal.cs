/*
 * Static helpers for the local-license grid: they build the columns once and set status icons,
 * tooltips and headers for single rows. Column 0 holds the checkbox and columns 1 and 2 have blank
 * headers. Columns 3 to 7 hold name, version, part, activation id and expiration, and column 8
 * holds the fulfillment id in expert mode. The other helpers address cells by these fixed indices,
 * so UpdateGridCountLocal has to have built the columns before they run.
 */
using JaldeMex.LicenseManager.Utility.Properties;
using System.Windows.Forms;

namespace JaldeMex.LicenseManager.Utility
{
    class UpdateLocal : UpdatePanel
    {
        /// <summary>
        /// Remove local items matching current selection from local licenses and add remaining local
        /// licenses to current grid. Current selection with new grid.
        /// </summary>
        internal static DataGridView UpdateGridCountLocal(DataGridView gridView, LicenseCollection selectedItems, SessionData session, int columnCount)
        {
            // The selection is reconciled with the local licenses before the rows are cleared; the
            // columns are created only while the grid has none, so later calls just clear the
            // rows.
            RemoveSelectedItems(selectedItems, session.LocalLicenses);

            gridView.Rows.Clear();
            if (gridView.Columns.Count == 0)
            {
                gridView.Columns.Add(new DataGridViewCheckBoxColumn());
                gridView.Columns[0].CellTemplate = new GridCheckBox();
                AddImageColumn(gridView, 2);

                gridView = SetModeAddTextColumn(gridView, session, columnCount);

                gridView.Columns[0].MinimumWidth = 30;
                gridView.Columns[1].MinimumWidth = 30;
                gridView.Columns[2].MinimumWidth = 30;

                gridView.Columns[0].Width = 30;
                gridView.Columns[1].Width = 30;
                gridView.Columns[2].Width = 30;
                gridView.Columns[3].Width = 180;
                gridView.Columns[4].Width = 50;
                gridView.Columns[7].Width = 80;

                gridView.Columns[3].Name = "ProductName";
                // The name column wraps and fills the remaining width, and rows size to their
                // displayed cells so that wrapped names show in full.
                gridView.Columns[3].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                gridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCellsExceptHeaders;
                gridView.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                gridView.Columns[4].Name = "ProductVersion";
                gridView.Columns[7].Name = "ExpirationDate";
                if(session.CommandLine.ExpertMode)
                {
                    // In expert mode the fulfillment id column is sized to fit its header.
                    gridView.Columns[8].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
                }
            }

            return gridView;
        }

        /// <summary>
        /// Update local untrusted image column with tooltip.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="canDelete"></param>
        /// <param name="gridMenu"></param>
        /// <param name="row"></param>
        /// <param name="state"></param>
        internal static void UpdateValueUntrustedLicenseLocal(LicenseData item, bool canDelete, ContextMenuStrip gridMenu, DataGridViewRow row, DataGridViewImageCell state)
        {
            // The untrusted reason passed to the tooltip helper chosen below comes from the item
            // itself.
            state.Value = Resources.StateIconUntrusted;
            // Free-tool licences get the free-licence text and Trial licences the trial text; every
            // other type gets the general untrusted text.
            state.ToolTipText = item.FulfillmentType == FulfillmentType.FreeTool ? UtilityMessage.UntrustedFreeTooltip(item.UntrustedReason) :
                                                                                 item.FulfillmentType == FulfillmentType.Trial ? UtilityMessage.UntrustedTrialTooltip(item.UntrustedReason) :
                                                                                 UtilityMessage.UntrustedTooltip(item.UntrustedReason);

            // The row's context menu is set up according to whether deletion is allowed.
            row = UpdateContextMenuStrip(canDelete, gridMenu, row);
        }

        /// <summary>
        /// Update local disabled image column with tooltip.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="state"></param>
        internal static void UpdateDisabledLicenseLocal(LicenseData item, bool canDelete, ContextMenuStrip gridMenu, DataGridViewRow row, DataGridViewImageCell state)
        {
            state.Value = Resources.StateIconDisabled;
            // When UntrustedReason equals FullyTrustedBits only the disabled text shows; otherwise
            // the untrusted-reason text is added on a new line.
            state.ToolTipText = item.UntrustedReason == UtilityConstants.FullyTrustedBits ? Resources.TooltipDisabled :
            Resources.TooltipDisabled + System.Environment.NewLine + UtilityMessage.UntrustedTooltip(item.UntrustedReason);
            row = UpdateContextMenuStrip(canDelete, gridMenu, row);
        }

        /// <summary>
        /// The Update Header Text
        /// </summary>
        /// <param name="gridView"></param>
        /// <param name="isExpertMode"></param>
        internal static void UpdateHeaderTextLocal(DataGridView gridView, bool isExpertMode)
        {
            // Columns 1 and 2 get empty headers; the text headers line up with columns 3 to 7, and
            // with column 8 only in expert mode.
            gridView.Columns[1].HeaderText = "";
            gridView.Columns[2].HeaderText = "";
            gridView.Columns[3].HeaderText = Resources.ColumnHeaderName;
            gridView.Columns[4].HeaderText = Resources.ColumnHeaderVersion;
            gridView.Columns[5].HeaderText = Resources.ColumnHeaderPart;
            gridView.Columns[6].HeaderText = Resources.ActivationId;
            gridView.Columns[7].HeaderText = Resources.ColumnHeaderExpiration;
            if (isExpertMode)
            {
                gridView.Columns[8].HeaderText = Resources.ColumnHeaderFulFillmentId;
            }
        }

        /// <summary>
        /// Update local enabled image column.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="state"></param>
        internal static void UpdateEnabledLicenseLocal(LicenseData item, DataGridViewImageCell state)
        {
            // A "permanent" license (case-insensitive) leaves the cell untouched. Others get the
            // not-expired icon and limited tooltip unless fewer than 4 whole days remain; for
            // example, an expiry 3 days ahead gives Days 3, and ValidateLicenseExpireState sets
            // the cell instead.
            if (!item.ExpirationType.Equals("permanent", System.StringComparison.OrdinalIgnoreCase))
            {
                System.TimeSpan remainTime = item.ExpiryDate - System.DateTime.Today;
                if (remainTime.Days < 4)
                {
                    ValidateLicenseExpireState(state, remainTime);
                }
                else
                {
                    state.Value = Resources.StateIconNotExpired;
                    state.ToolTipText = Resources.TooltipLimited;
                }
            }
        }
    }
}
