/*
 * Refreshes the grid of local licences from state held by ConfigurePanelHelperClass. One instance
 * is shared through Instance. SetPanel copies the helper's grid, menus, session, server lists and
 * flags into the inherited members. UpdatePanel rebuilds the rows from the session's local
 * licences, then asks the given MainPanelLocal to refresh its selection. UpdateGridLocal reads the
 * helper directly instead of the copied members, so it works whether or not SetPanel has run.
 */
using JaldeMex.LicenseManager.Utility.Properties;
using System.Windows.Forms;

namespace JaldeMex.LicenseManager.Utility
{
    class UpdateLocalPanel : UpdateLocal, IUpdatePanel, ISetPanel
    {
        /// <summary>
        /// Created on first access; every caller shares this one instance.
        /// </summary>
        private static UpdateLocalPanel _instance;

        public static UpdateLocalPanel Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new UpdateLocalPanel();
                return _instance;
            }
        }
        /// <summary>
        /// The constructor is private, so Instance is the only way to get an object.
        /// </summary>
        private UpdateLocalPanel() { }

        /// <summary>
        /// Expects a MainPanelLocal; any other type throws InvalidCastException.
        /// </summary>
        public void UpdatePanel(object mainLocalPanel)
        {
            UpdateGridLocal();
            ((MainPanelLocal)mainLocalPanel).UpdateSelection();
        }

        /// <summary>
        /// Copies the shared helper state into this instance, ShowInvalid and ShowTrial included.
        /// </summary>
        public void SetPanel()
        {
            View = ConfigurePanelHelperClass.Instance.View;
            GridMenuDelete = ConfigurePanelHelperClass.Instance.GridMenuDelete;
            SelectedItemsLicenseCollection = ConfigurePanelHelperClass.Instance.SelectedLicenseItems;
            Session = ConfigurePanelHelperClass.Instance.DataSession;
            GridMenu = ConfigurePanelHelperClass.Instance.GridMenu;
            ComboServers = ConfigurePanelHelperClass.Instance.ComboServer;
            LicenseServers = ConfigurePanelHelperClass.Instance.LicenseServers;
            ColumnCount = ConfigurePanelHelperClass.Instance.ColumnCount;
            ShowInvalid = ConfigurePanelHelperClass.Instance.ShowInvalid;
            ShowTrial = ConfigurePanelHelperClass.Instance.ShowTrial;
        }

        /// <summary>
        /// Update local grid.
        /// </summary>
        private static void UpdateGridLocal()
        {
            DataGridView gridView = ConfigurePanelHelperClass.Instance.View;
            LicenseCollection selectedItems = ConfigurePanelHelperClass.Instance.SelectedLicenseItems;
            SessionData session = ConfigurePanelHelperClass.Instance.DataSession;
            ContextMenuStrip gridMenu = ConfigurePanelHelperClass.Instance.GridMenu;

            GridMenuDeleteResource(ConfigurePanelHelperClass.Instance.GridMenuDelete);
            // The returned grid replaces the local reference, and every later step works on that
            // grid.
            gridView = UpdateGridCountLocal(gridView, selectedItems, session, ConfigurePanelHelperClass.Instance.ColumnCount);
            // Header text depends on expert mode, matching column 8, which is filled below only in
            // that mode.
            UpdateHeaderTextLocal(gridView, session.CommandLine.ExpertMode);
            SortColumn(gridView);

            // Row i is built from LocalLicenses[i].
            for (int i = 0; i < session.LocalLicenses.Count; i++)
            {
                LicenseData item = session.LocalLicenses[i];
                DataGridViewRow row = UpdateGridStyle(gridView, item, i);

                // Cells that are not image cells are skipped, leaving that column untouched.
                if (row.Cells[1] is DataGridViewImageCell state)
                {
                    state.ImageLayout = DataGridViewImageCellLayout.Normal;
                    state.ValueIsIcon = true;
                    // The icon starts blank, so a status other than the four below keeps the blank
                    // icon.
                    state.Value = Resources.BlankIcon;
                    if (item.Status == LicenseState.Enabled)
                    {
                        UpdateEnabledLicenseLocal(item, state);
                    }
                    else if (item.Status == LicenseState.Disabled)
                    {
                        // The disabled, expired and untrusted cases also get the row, the grid
                        // menu and the session's delete permission; the enabled case gets only the
                        // licence and the cell.
                        UpdateDisabledLicenseLocal(item, session.CanDeleteFulfillment, gridMenu, row, state);
                    }
                    else if (item.Status == LicenseState.Expired)
                    {
                        ValidateExpiredLicence(session.CanDeleteFulfillment, gridMenu, item, row, state);
                    }
                    else if (item.Status == LicenseState.Untrusted)
                    {
                        UpdateValueUntrustedLicenseLocal(item, session.CanDeleteFulfillment, gridMenu, row, state);
                    }
                }

                if (row.Cells[2] is DataGridViewImageCell kind)
                {
                    kind.ValueIsIcon = true;
                    // Column 2 is always set to the blank icon here.
                    kind.Value = Resources.BlankIcon;
                }

                row.Cells[3].Value = item.ProductName;
                row.Cells[4].Value = item.ProductVersion;
                row.Cells[5].Value = item.PartNumber;
                row.Cells[6].Value = item.ActivationId;
                row.Cells[7].Value = item.ExpirationDate;
                if (session.CommandLine.ExpertMode)
                {
                    // Outside expert mode, column 8 is left as it is.
                    row.Cells[8].Value = item.FulfillmentId;
                }

                // Rows for licences still in the selection are re-checked after the rebuild.
                if (selectedItems.Find(item) != null)
                {
                    // Rows whose licence is not found in the selection are not set to false here.
                    row.Cells[0].Value = true;
                }
            }
        }
    }
}
