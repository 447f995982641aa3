/*
 * Shows the licences detached from licence servers and lets the user add servers, detach a hybrid
 * licence until a date, and return or repair ticked licences. RefreshGrid rereads the configured
 * servers and hands the grid, its menu and the server combo to the helper singletons that build
 * the view. Ticking a row commits the edit at once, which raises CellValueChanged and then
 * UpdateFloatingServerAndButton; that method rebuilds selectedFloatingItems and sets which buttons
 * are enabled. Every action that changes licences ends in Reload, which loads the licences again
 * before rebuilding the grid, and the chosen server is kept in currentServer so it survives that
 * rebuild.
 */
namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// Floating tab of the main window: the licences detached from licence servers, the
    /// configured servers, and detaching, returning and repairing.
    /// </summary>
    internal class MainPanelFloating : UserControl
    {
        /// <summary>
        /// The ticked floating licences.
        /// </summary>
        internal LicenseCollection selectedFloatingItems = new LicenseCollection();

        private TableLayoutPanel layoutFloating;
        private DataGridView gridFloating;
        private ContextMenuStrip gridMenu;
        private ToolStripMenuItem gridMenuDelete;
        private ComboBox comboServer;
        private TextBox textAddress;
        private TextBox textPort;
        private Button buttonAddServer;
        private ComboBox comboHybrid;
        private DateTimePicker dateDetach;
        private Button buttonDetach;
        private Button buttonReturn;
        private Button buttonRepair;

        /// <summary>
        /// Address of the server chosen in the combo, kept over grid rebuilds.
        /// </summary>
        private string currentServer = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainPanelFloating" /> class.
        /// </summary>
        /// <param name="session">The session.</param>
        public MainPanelFloating(SessionData session)
        {
            // Session and FloatingServers are set before InitializeComponent, so both exist before
            // any handler wired there can run.
            this.Session = session;
            this.FloatingServers = new LicenseServerCollection();
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the session.
        /// </summary>
        internal SessionData Session { get; private set; }

        /// <summary>
        /// Gets the configured licence servers.
        /// </summary>
        internal LicenseServerCollection FloatingServers { get; private set; }

        /// <summary>
        /// Rereads the configured servers and rebuilds the grid from the session's floating licences.
        /// </summary>
        internal void RefreshGrid()
        {
            // Cleared first so that servers removed from the settings drop out, rather than piling
            // up on each refresh.
            this.FloatingServers.Clear();
            foreach (LicenseServer server in Settings.General.GetServerSettings())
            {
                this.FloatingServers.Add(server);
            }

            // The grid, menu and combo are handed to the shared helper before the extension is
            // configured and run, so those calls work on this panel's controls.
            ConfigurePanelHelperClass.Instance.View = this.gridFloating;
            ConfigurePanelHelperClass.Instance.GridMenu = this.gridMenu;
            ConfigurePanelHelperClass.Instance.GridMenuDelete = this.gridMenuDelete;
            ConfigurePanelHelperClass.Instance.ComboServer = this.comboServer;
            UpdateGridExtension.Instance.ConfigurePanel(this);
            UpdateGridExtension.Instance.GetExtension();
        }

        /// <summary>
        /// Re-selects the current server and enables the buttons from the selection.
        /// </summary>
        internal void UpdateFloatingServerAndButton()
        {
            // Finds the remembered server by its text; when it is gone (for example, currentServer
            // is still empty), the first entry is chosen, or none when the combo is empty.
            int index = this.comboServer.Items.IndexOf(this.currentServer);
            this.comboServer.SelectedIndex = index >= 0 ? index : (this.comboServer.Items.Count > 0 ? 0 : -1);
            this.selectedFloatingItems.Clear();
            foreach (DataGridViewRow row in this.gridFloating.Rows)
            {
                // Only a cell holding a true bool counts as ticked; a null or non-bool value is
                // skipped. Each row's Tag must hold a LicenseData for the cast below.
                if (row.Cells[0].Value is bool ticked && ticked)
                {
                    this.selectedFloatingItems.Add((LicenseData)row.Tag);
                }
            }

            // Detach needs only a chosen server, while Return and Repair act on ticked rows, so
            // they need at least one.
            this.buttonDetach.Enabled = this.comboServer.SelectedIndex >= 0;
            this.buttonReturn.Enabled = this.selectedFloatingItems.Count > 0;
            this.buttonRepair.Enabled = this.selectedFloatingItems.Count > 0;
        }

        /// <summary>
        /// Gets the server chosen in the combo, or null.
        /// </summary>
        private LicenseServer SelectedServer
        {
            // Relies on the combo listing servers in the same order as FloatingServers; an index
            // outside that list gives null instead of throwing.
            get { return this.comboServer.SelectedIndex >= 0 && this.comboServer.SelectedIndex < this.FloatingServers.Count ? this.FloatingServers[this.comboServer.SelectedIndex] : null; }
        }

        /// <summary>
        /// Shows the session's message of a failure and clears it.
        /// </summary>
        private void ShowSessionError()
        {
            // The message is read before ClearSessionState, because clearing first would lose it.
            UtilityMessage.Show(this, this.Session.StatusMessage, MessageBoxIcon.Error);
            this.Session.ClearSessionState();
        }

        /// <summary>
        /// Reloads the licences and rebuilds the grid.
        /// </summary>
        private void Reload()
        {
            // Licences are loaded before the grid is rebuilt, so the grid shows the state after
            // the action.
            this.Session.BrickInterface.LoadLicenses();
            this.RefreshGrid();
        }

        /// <summary>
        /// Lists the hybrid licences of the chosen server, when it answers.
        /// </summary>
        private void ListHybridLicenses()
        {
            LicenseServer server = this.SelectedServer;
            // Cleared even when no server is chosen, so no hybrid licence of an earlier server
            // stays selectable.
            this.comboHybrid.Items.Clear();
            if (server == null)
            {
                return;
            }

            BrickWrapperInterface brick = this.Session.BrickInterface;
            // Hybrid licences are requested only when the connection check passes. Either failure
            // shows the same not-available message and leaves the combo empty.
            if (!new TcpClientWrapper().CheckServerConnection(server.AddressName, server.Port, this.Session) ||
                brick.GetHybridLicensesFromServer(server.AddressName, server.Port) != ErrorState.Success)
            {
                UtilityMessage.Show(this, string.Format(CultureInfo.CurrentCulture, Properties.Resources.ServerNotAvailable, server.DisplayName), MessageBoxIcon.Error);
                return;
            }

            // Items are added in the order of ServerHybridLicenses, so a combo index is also an
            // index into that list, as the detach handler expects.
            foreach (LicenseData license in brick.ServerHybridLicenses)
            {
                this.comboHybrid.Items.Add(license.ProductName + " " + license.ProductVersion);
            }

            this.comboHybrid.SelectedIndex = this.comboHybrid.Items.Count > 0 ? 0 : -1;
        }

        private void ComboServer_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Convert.ToString turns a null item into an empty string, which matches no item on
            // the next reselect.
            this.currentServer = Convert.ToString(this.comboServer.SelectedItem, CultureInfo.InvariantCulture);
            this.ListHybridLicenses();
            this.UpdateFloatingServerAndButton();
        }

        private void TextPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            KeyPressHelperClass.ActionKeyPress(e);
        }

        /// <summary>
        /// Adds the server with its port; an unreachable one only when the user confirms.
        /// </summary>
        private void ButtonAddServer_Click(object sender, EventArgs e)
        {
            string address = this.textAddress.Text.Trim();
            int port;
            // NumberStyles.None accepts digits only: "8080" passes, while " 80", "+80" and "-1"
            // fail. The port must then lie from 1 to MaxPortAllowed.
            if (address.Length == 0 || !int.TryParse(this.textPort.Text, NumberStyles.None, CultureInfo.InvariantCulture, out port) || port < 1 || port > UtilityConstants.MaxPortAllowed)
            {
                UtilityMessage.Show(this, Properties.Resources.WrongServerAddress, MessageBoxIcon.Error);
                return;
            }

            string portText = port.ToString(CultureInfo.InvariantCulture);
            // The prompt appears only when the server does not answer, and No is the default
            // button, so pressing Enter does not add an unreachable server.
            if (!new TcpClientWrapper().CheckServerConnection(address, portText, this.Session) &&
                UtilityMessage.Show(this, string.Format(CultureInfo.CurrentCulture, Properties.Resources.ServerNotAvailableAddAnyway, address, portText), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }

            // Stored as "address:port"; RefreshGrid below rereads the settings, so the new server
            // shows at once.
            Settings.General.AddServer(address + ":" + portText);
            this.currentServer = address;
            this.textAddress.Clear();
            this.RefreshGrid();
        }

        /// <summary>
        /// Detaches the chosen hybrid licence of the server until the chosen date.
        /// </summary>
        private void ButtonDetach_Click(object sender, EventArgs e)
        {
            LicenseServer server = this.SelectedServer;
            // With no hybrid licence chosen, the list is fetched again and the handler stops, so
            // the user picks a licence and clicks again.
            if (this.comboHybrid.SelectedIndex < 0)
            {
                this.ListHybridLicenses();
                return;
            }

            LicenseData hybrid = this.Session.BrickInterface.ServerHybridLicenses[this.comboHybrid.SelectedIndex];
            // The invariant culture fixes the month abbreviation of "dd-MMM-yyyy", whatever the
            // user's locale.
            string until = string.Format(CultureInfo.InvariantCulture, "{0:dd-MMM-yyyy}", this.dateDetach.Value.Date);
            this.Session.Products.Clear();
            // Only this one licence becomes the session's product, tagged with the server it comes
            // from.
            this.Session.Products.Add(new LicenseData { ProductName = hybrid.ProductName, ProductVersion = hybrid.ProductVersion, ActivationId = hybrid.ActivationId, Origin = server.DisplayName });
            if (this.Session.DetachLicense(until) != ErrorState.Success)
            {
                this.ShowSessionError();
                return;
            }

            // Counts both ends inclusively: a date of today gives 1 day, and the default of today
            // plus 7 gives 8.
            int days = (this.dateDetach.Value.Date - DateTime.Today).Days + 1;
            // Appends one line of the form "activationId days until" to the client option file,
            // only after the detach succeeded.
            AutoRenewOfflineLicense.AppendEntryToClientOptionFile(hybrid.ActivationId + " " + days.ToString(CultureInfo.InvariantCulture) + " " + until + "\n");
            this.Reload();
        }

        /// <summary>
        /// Returns the ticked licences to their servers.
        /// </summary>
        private void ButtonReturn_Click(object sender, EventArgs e)
        {
            this.Session.Products.Clear();
            foreach (LicenseData license in this.selectedFloatingItems)
            {
                this.Session.Products.Add(license);
            }

            // An empty date asks DetachLicense for a return of the listed products, while a date,
            // as in the detach handler, asks for a detach.
            if (this.Session.DetachLicense(string.Empty) != ErrorState.Success)
            {
                this.ShowSessionError();
                return;
            }

            // Option file entries are removed only after the return succeeded, so a failed return
            // keeps them.
            foreach (LicenseData license in this.selectedFloatingItems)
            {
                AutoRenewOfflineLicense.RemoveReturnedLicenseFromOptionFile(license);
            }

            this.Reload();
        }

        /// <summary>
        /// Repairs the ticked licences.
        /// </summary>
        private void ButtonRepair_Click(object sender, EventArgs e)
        {
            BrickWrapperInterface brick = this.Session.BrickInterface;
            if (brick.RepairDetachedLicenses(this.selectedFloatingItems) != ErrorState.Success)
            {
                // The error text comes from the wrapper's last result, not from the session.
                UtilityMessage.Show(this, brick.GetErrorText(brick.WrapperResult, true), MessageBoxIcon.Error);
                return;
            }

            this.Reload();
        }

        /// <summary>
        /// Commits a checkbox edit at once, so CellValueChanged fires on the tick instead of only
        /// when the cell is left.
        /// </summary>
        private void GridFloating_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (this.gridFloating.IsCurrentCellDirty)
            {
                this.gridFloating.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void GridFloating_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Reacts only to the tick column and skips the header row, whose index is -1.
            if (e.ColumnIndex == 0 && e.RowIndex >= 0)
            {
                this.UpdateFloatingServerAndButton();
            }
        }

        /// <summary>
        /// Lays the panel out: servers on top, the grid, the detach and return controls below.
        /// </summary>
        private void InitializeComponent()
        {
            this.layoutFloating = new TableLayoutPanel();
            this.gridFloating = new DataGridView();
            this.gridMenu = new ContextMenuStrip();
            this.gridMenuDelete = new ToolStripMenuItem();
            this.comboServer = new ComboBox();
            this.textAddress = new TextBox();
            this.textPort = new TextBox();
            this.buttonAddServer = new Button();
            this.comboHybrid = new ComboBox();
            this.dateDetach = new DateTimePicker();
            this.buttonDetach = new Button();
            this.buttonReturn = new Button();
            this.buttonRepair = new Button();
            FlowLayoutPanel flowServer = new FlowLayoutPanel();
            FlowLayoutPanel flowDetach = new FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)this.gridFloating).BeginInit();
            this.layoutFloating.SuspendLayout();
            this.SuspendLayout();

            this.gridMenu.Items.Add(this.gridMenuDelete);
            this.comboServer.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboServer.Width = 160;
            this.comboServer.SelectionChangeCommitted += new EventHandler(this.ComboServer_SelectionChangeCommitted);
            this.textAddress.Width = 140;
            this.textPort.Width = 50;
            this.textPort.Text = UtilityLiterals.DefaultServerPort;
            this.textPort.MaxLength = UtilityLiterals.MaxLength;
            this.textPort.KeyPress += new KeyPressEventHandler(this.TextPort_KeyPress);
            this.buttonAddServer.Text = Properties.Resources.ButtonAddServer;
            this.buttonAddServer.AutoSize = true;
            this.buttonAddServer.Click += new EventHandler(this.ButtonAddServer_Click);
            flowServer.AutoSize = true;
            flowServer.Dock = DockStyle.Fill;
            flowServer.Controls.AddRange(new Control[] { NewLabel(Properties.Resources.LabelLicenseServer), this.comboServer, NewLabel(Properties.Resources.LabelNewServer), this.textAddress, NewLabel(Properties.Resources.LabelPort), this.textPort, this.buttonAddServer });

            this.gridFloating.AllowUserToAddRows = false;
            this.gridFloating.AllowUserToDeleteRows = false;
            this.gridFloating.AllowUserToResizeRows = false;
            this.gridFloating.BackgroundColor = SystemColors.Window;
            this.gridFloating.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridFloating.Dock = DockStyle.Fill;
            this.gridFloating.RowHeadersVisible = false;
            this.gridFloating.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridFloating.CurrentCellDirtyStateChanged += new EventHandler(this.GridFloating_CurrentCellDirtyStateChanged);
            // Mono raises no dirty-state change for a tick, so a content click commits it too.
            this.gridFloating.CellContentClick += (sender, e) => this.gridFloating.CommitEdit(DataGridViewDataErrorContexts.Commit);
            this.gridFloating.CellValueChanged += new DataGridViewCellEventHandler(this.GridFloating_CellValueChanged);
            this.gridFloating.CellFormatting += new DataGridViewCellFormattingEventHandler(UpdatePanel.FormatIconCell);

            this.comboHybrid.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboHybrid.Width = 200;
            this.dateDetach.Format = DateTimePickerFormat.Short;
            this.dateDetach.MinDate = DateTime.Today;
            this.dateDetach.Value = DateTime.Today.AddDays(7);
            this.dateDetach.Width = 110;
            this.buttonDetach.Text = Properties.Resources.ButtonDetach;
            this.buttonDetach.Click += new EventHandler(this.ButtonDetach_Click);
            this.buttonReturn.Text = Properties.Resources.ButtonReturn;
            this.buttonReturn.Click += new EventHandler(this.ButtonReturn_Click);
            this.buttonRepair.Text = Properties.Resources.ButtonRepair;
            this.buttonRepair.Click += new EventHandler(this.ButtonRepair_Click);
            flowDetach.AutoSize = true;
            flowDetach.Dock = DockStyle.Fill;
            flowDetach.Controls.AddRange(new Control[] { NewLabel(Properties.Resources.LabelLicense), this.comboHybrid, NewLabel(Properties.Resources.LabelUntil), this.dateDetach, this.buttonDetach, this.buttonReturn, this.buttonRepair });

            this.layoutFloating.ColumnCount = 1;
            this.layoutFloating.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.layoutFloating.RowCount = 3;
            this.layoutFloating.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.layoutFloating.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.layoutFloating.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.layoutFloating.Controls.Add(flowServer, 0, 0);
            this.layoutFloating.Controls.Add(this.gridFloating, 0, 1);
            this.layoutFloating.Controls.Add(flowDetach, 0, 2);
            this.layoutFloating.Dock = DockStyle.Fill;
            this.Controls.Add(this.layoutFloating);
            this.Dock = DockStyle.Fill;
            ((System.ComponentModel.ISupportInitialize)this.gridFloating).EndInit();
            this.layoutFloating.ResumeLayout(false);
            this.layoutFloating.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A label that lines up with the controls of a flow layout.
        /// </summary>
        /// <param name="text">The label text.</param>
        /// <returns>The label.</returns>
        private static Label NewLabel(string text)
        {
            // The top margin of 7 moves the label down to the text line of the combo and text
            // boxes beside it.
            return new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(3, 7, 3, 0) };
        }
    }
}
