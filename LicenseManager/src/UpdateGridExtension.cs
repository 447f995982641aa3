/*
 * Sends a grid refresh to the floating or the local panel updater, depending on where the helper's
 * grid sits. ConfigurePanel loads ConfigurePanelHelperClass with a main panel's selection, session
 * and server list. GetExtension then checks whether the view is a DataGridView inside a
 * TableLayoutPanel owned by a MainPanelFloating or a MainPanelLocal. For a match it sets that
 * updater's column count and calls SetPanel and then UpdatePanel on it.
 */
namespace JaldeMex.LicenseManager.Utility
{
    public class UpdateGridExtension : IUpdateGrid
    {
        static UpdateGridExtension _instance;

        public static UpdateGridExtension Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new UpdateGridExtension();
                return _instance;
            }
        }

        private UpdateGridExtension() { }

        /// <summary>
        /// Verify in which panel the grid is to get the extension of the class depending of the panel type.
        /// </summary>
        public void GetExtension()
        {
            // Column counts passed to the updaters through the helper: 4 for floating grids and 5
            // for local ones.
            const int FLOATING_COL_COUNT = 4;
            const int LOCAL_COL_COUNT = 5;

            // Any exception from the type checks or the updates is caught and ignored, so the
            // caller gets no sign of failure.
            try
            {
                ISetPanel iSetPanelInstance;
                IUpdatePanel iUpdatePanelInstance;

                // These are exact type tests, so subclasses of these types do not match; both
                // conditions are evaluated in turn, each against the grid's current parents.
                if (ConfigurePanelHelperClass.Instance.View.Parent.GetType() == typeof(System.Windows.Forms.TableLayoutPanel) &&
                    ((System.Windows.Forms.TableLayoutPanel)ConfigurePanelHelperClass.Instance.View.Parent).Parent.GetType() == typeof(MainPanelFloating) &&
                    ConfigurePanelHelperClass.Instance.View.GetType() == typeof(System.Windows.Forms.DataGridView))
                {
                    iSetPanelInstance = UpdateFloatingPanel.Instance;
                    iUpdatePanelInstance = UpdateFloatingPanel.Instance;
                    ConfigurePanelHelperClass.Instance.ColumnCount = FLOATING_COL_COUNT;

                    iSetPanelInstance.SetPanel();
                    iUpdatePanelInstance.UpdatePanel((MainPanelFloating)((System.Windows.Forms.TableLayoutPanel)ConfigurePanelHelperClass.Instance.View.Parent).Parent);

                }

                if (ConfigurePanelHelperClass.Instance.View.Parent.GetType() == typeof(System.Windows.Forms.TableLayoutPanel) &&
                    ((System.Windows.Forms.TableLayoutPanel)ConfigurePanelHelperClass.Instance.View.Parent).Parent.GetType() == typeof(MainPanelLocal) &&
                    ConfigurePanelHelperClass.Instance.View.GetType() == typeof(System.Windows.Forms.DataGridView))
                {
                    iSetPanelInstance = UpdateLocalPanel.Instance;
                    iUpdatePanelInstance = UpdateLocalPanel.Instance;
                    ConfigurePanelHelperClass.Instance.ColumnCount = LOCAL_COL_COUNT;

                    iSetPanelInstance.SetPanel();
                    iUpdatePanelInstance.UpdatePanel((MainPanelLocal)((System.Windows.Forms.TableLayoutPanel)ConfigurePanelHelperClass.Instance.View.Parent).Parent);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// A floating panel copies its selected floating items, session and servers into the
        /// helper. A local panel copies its selected locals and session, sets the combo box to null
        /// and reinitializes the server list from null. Any other type leaves all of these as they
        /// were, while the show flags are set in every case.
        /// </summary>
        internal void ConfigurePanel(object objPanel, bool showInvalid = true, bool showTrial = true)
        {
            if (objPanel.GetType() == typeof(MainPanelFloating))
            {
                MainPanelFloating panel = objPanel as MainPanelFloating;
                if (panel != null)
                {
                    ConfigurePanelHelperClass.Instance.SelectedLicenseItems.ClearAndInitialize(panel.selectedFloatingItems);
                    ConfigurePanelHelperClass.Instance.DataSession = panel.Session;
                    ConfigurePanelHelperClass.Instance.LicenseServers.ClearAndInitialize(panel.FloatingServers);
                }
            }
            else if (objPanel.GetType() == typeof(MainPanelLocal))
            {
                MainPanelLocal panel = objPanel as MainPanelLocal;
                if (panel != null)
                {
                    ConfigurePanelHelperClass.Instance.SelectedLicenseItems.ClearAndInitialize(panel.SelectedLocals);
                    ConfigurePanelHelperClass.Instance.DataSession = panel.Session;
                    ConfigurePanelHelperClass.Instance.ComboServer = null;
                    ConfigurePanelHelperClass.Instance.LicenseServers.ClearAndInitialize(null);
                }
            }
            ConfigurePanelHelperClass.Instance.ShowInvalid = showInvalid;
            ConfigurePanelHelperClass.Instance.ShowTrial = showTrial;
        }
    }
}
