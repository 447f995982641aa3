/*
 * Fills the floating-license grid from the state held in ConfigurePanelHelperClass.Instance.
 * UpdatePanel rebuilds the grid with one row per session floating license, showing a status icon,
 * name, version, server address and expiration. It then refills the server combo box and tells the
 * owning MainPanelFloating to refresh its server and button. SetPanel copies the same helper state
 * into the panel's own properties. The helper has to be loaded, for example by
 * UpdateGridExtension.ConfigurePanel, before either method runs.
 */
using JaldeMex.LicenseManager.Utility.Properties;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace JaldeMex.LicenseManager.Utility
{
    class UpdateFloatingPanel : UpdateFloating, IUpdatePanel, ISetPanel
    {
        private static UpdateFloatingPanel _instance;

        public static UpdateFloatingPanel Instance
        {
            get
            {
                // Created on first access and reused afterwards; the private constructor stops
                // other code from creating more.
                if (_instance == null)
                    _instance = new UpdateFloatingPanel();
                return _instance;
            }
        }
        private UpdateFloatingPanel() { }

        public void UpdatePanel(object mainFloatingPanel)
        {
            // The grid is rebuilt before the main panel is asked to update its server and button.
            UpdateGridFloating();
            ((MainPanelFloating)mainFloatingPanel).UpdateFloatingServerAndButton();
        }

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
            // Both flags are fixed to true here instead of being copied from the helper.
            ShowInvalid = true;
            ShowTrial = true;
        }

        /// <summary>
        /// Update floating grid.
        /// </summary>
        private static void UpdateGridFloating()
        {
            DataGridView gridView = ConfigurePanelHelperClass.Instance.View;
            ToolStripMenuItem gridMenuDeleteRes = ConfigurePanelHelperClass.Instance.GridMenuDelete;
            LicenseCollection selectedItems = ConfigurePanelHelperClass.Instance.SelectedLicenseItems;
            SessionData session = ConfigurePanelHelperClass.Instance.DataSession;
            ContextMenuStrip gridMenu = ConfigurePanelHelperClass.Instance.GridMenu;
            ComboBox comboServer = ConfigurePanelHelperClass.Instance.ComboServer;
            LicenseServerCollection floatingServers = ConfigurePanelHelperClass.Instance.LicenseServers;
            int columnCount = ConfigurePanelHelperClass.Instance.ColumnCount;
            bool showInvalid = ConfigurePanelHelperClass.Instance.ShowInvalid;
            bool showTrial = ConfigurePanelHelperClass.Instance.ShowTrial;

            // Order matters: UpdateGridCountFloating clears the rows and, on first use, creates
            // the columns, so it must run before headers are set, sorting is applied and rows are
            // filled.
            GridMenuDeleteResource(gridMenuDeleteRes);
            gridView = UpdateGridCountFloating(gridView, selectedItems, session, columnCount);
            UpdateHeaderTextFloating(gridView, session.CommandLine.ExpertMode);
            SortColumn(gridView);

            // Each row comes from UpdateGridStyle with the license's index i.
            for (int i = 0; i < session.FloatingLicenses.Count; i++)
            {
                LicenseData item = session.FloatingLicenses[i];
                DataGridViewRow row = UpdateGridStyle(gridView, item, i);

                // An enabled license shows the not-expired icon, which ValidateLicenseExpireState
                // handles instead when fewer than 4 whole days remain. For example, an expiry 2
                // days after today gives Days 2, and an expiry already past gives a negative
                // value; both are below 4.
                if (row.Cells[1] is DataGridViewImageCell state)
                {
                    state.ImageLayout = DataGridViewImageCellLayout.Normal;
                    state.ValueIsIcon = true;
                    if (item.Status == LicenseState.Enabled)
                    {
                        state.Value = Resources.StateIconNotExpired;
                        state.ToolTipText = Resources.TooltipLimited;

                        TimeSpan remainTime = item.ExpiryDate - DateTime.Today;
                        if (remainTime.Days < 4)
                        {
                            ValidateLicenseExpireState(state, remainTime);
                        }
                    }
                    else if (item.Status == LicenseState.Disabled)
                    {
                        UpdateValueDisabledLicenseFloating(session.CanDeleteFulfillment, gridMenu, row, state);
                    }
                    else if (item.Status == LicenseState.Expired)
                    {
                        ValidateExpiredLicence(session.CanDeleteFulfillment, gridMenu, item, row, state);
                    }
                    else if (item.Status == LicenseState.Untrusted)
                    {
                        UpdateValueUntrustedLicenseFloating(item, state);
                    }
                    else
                    {
                        state.Value = Resources.BlankIcon;
                    }
                }
                row.Cells[2].Value = item.ProductName;
                row.Cells[3].Value = item.ProductVersion;

                // Only the part of Origin before the first ':' is used as the host, so
                // "srv01:27000" gives "srv01".
                string source = item.Origin.Split(':').FirstOrDefault();
                string ip = string.Empty;

                try
                {
                    // Shows the first IPv4 address of the host; a failed lookup, or no IPv4 result
                    // (First throws), leaves the address empty.
                    ip = Dns.GetHostAddresses(source).Where(o => o.AddressFamily == AddressFamily.InterNetwork).First().ToString();
                }
                catch (Exception)
                {
                    ip = "";
                }

                // A host equal to this machine's name (case-sensitive) shows the loopback address
                // whatever the lookup returned.
                if (Environment.MachineName.Equals(source, StringComparison.InvariantCulture))
                {
                    ip = "127.0.0.1";
                }
                // retrieves the original name from the license server list
                string friendlyName = source;
                foreach (LicenseServer server in floatingServers)
                {
                    // A server matched by AddressName supplies the displayed name, and item.Origin
                    // takes its configured "host:port". If several servers match, the last one wins.
                    if (server.AddressName == friendlyName)
                    {
                        friendlyName = server.DisplayName.Split(':').FirstOrDefault();
                        item.Origin = server.DisplayName;
                    }
                }
                // The cell reads "address (name)", or " (name)" when no address was found.
                row.Cells[4].Value = ip + " (" + friendlyName + ")";
                row.Cells[5].Value = item.ExpirationDate;
                if (session.CommandLine.ExpertMode)
                {
                    // Column 6 exists only in expert mode, which matches the header set by
                    // UpdateHeaderTextFloating.
                    row.Cells[6].Value = item.FulfillmentId;
                }

                // Rows whose license is still found in selectedItems get their checkbox ticked.
                if (selectedItems.Find(item) != null)
                {
                    row.Cells[0].Value = true;
                }
            }
            // Refilled with each server's AddressName after the rows are built; this needs
            // ComboServer to be set in the helper.
            comboServer.Items.Clear();
            foreach (LicenseServer item in floatingServers)
            {
                comboServer.Items.Add(item.AddressName);
            }
        }
    }
}
