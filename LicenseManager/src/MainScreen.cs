/*
 * Builds the main window with the local, floating and dongle tabs and a menu that opens the
 * wizard, the options, the option file dialog and help. The local and floating panels are passed
 * in, while the dongle panel is made here; all three are filled on load and again after the wizard
 * closes. The wizard starts from the ticked local licences and the first dialog of the session's
 * sequence.
 */
namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Main window: the local, floating and dongle tabs; it opens the wizard, the options, the
    /// option file dialog and help.
    /// </summary>
    internal class MainScreen : Form
    {
        private readonly SessionData session;
        private readonly MainPanelLocal localPanel;
        private readonly MainPanelFloating floatingPanel;
        private MainPanelDongle donglePanel;
        private TabControl tabMain;
        private MenuStrip menuMain;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainScreen" /> class. It does not show itself.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="localPanel">The local tab.</param>
        /// <param name="floatingPanel">The floating tab.</param>
        public MainScreen(SessionData session, MainPanelLocal localPanel, MainPanelFloating floatingPanel)
        {
            // The injected panels are stored before InitializeComponent, which docks them into the
            // tab pages.
            this.session = session;
            this.localPanel = localPanel;
            this.floatingPanel = floatingPanel;
            this.InitializeComponent();

            this.Text = Properties.Resources.ToolName;
            this.Icon = Properties.Resources.LicenseManagerIcon;
            // When a host is configured, it is appended to the title after the tool name.
            string hostName = Settings.General.FnoServerHost;
            if (!string.IsNullOrEmpty(hostName))
            {
                this.Text = this.Text + "   " + string.Format(CultureInfo.CurrentCulture, Properties.Resources.FnoServerInTitle, hostName);
            }
        }

        /// <summary>
        /// Fills the three tabs.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // base.OnLoad runs first, so the grids are filled only after the Load event.
            this.RefreshTabs();
        }

        /// <summary>
        /// Rebuilds the grids of the three tabs.
        /// </summary>
        private void RefreshTabs()
        {
            this.localPanel.RefreshGrid();
            this.floatingPanel.RefreshGrid();
            // The dongle panel is created inside InitializeComponent, so it exists by the time
            // this runs.
            this.donglePanel.UpdateGrid();
        }

        /// <summary>
        /// Opens the wizard at the Task page with the ticked local licences, then reloads the lists.
        /// </summary>
        private void MenuWizard_Click(object sender, EventArgs e)
        {
            // Starts from a cleared state, with the ticked local licences as the only products.
            this.session.ClearSessionState();
            this.session.Products.Clear();
            foreach (LicenseData license in this.localPanel.SelectedLocals)
            {
                this.session.Products.Add(license);
            }

            // With no task chosen, the wizard opens at the first dialog of the sequence, which is
            // the Task page.
            this.session.Task = UtilityTask.None;
            this.session.CurrentDialogId = this.session.Sequence[0];
            using (var wizard = new WizardDialog(this.session))
            {
                wizard.ShowDialog(this.session);
            }

            using (var loader = new LoadingEntertainer(this.session, ProgressType.Loading))
            {
                loader.ShowLoad(this);
            }

            // All tabs are refreshed after the loading step, since the wizard may have changed
            // licences on any of them.
            this.RefreshTabs();
        }

        private void MenuOptions_Click(object sender, EventArgs e)
        {
            using (var options = new OptionSettings())
            {
                options.ShowDialog(this);
            }
        }

        private void MenuOptFile_Click(object sender, EventArgs e)
        {
            using (var optFile = new ManageOptFile(this.session))
            {
                optFile.ShowDialog(this);
            }
        }

        /// <summary>
        /// Shows the help topic of the current tab.
        /// </summary>
        private void ShowHelp(object sender, EventArgs e)
        {
            // The topics follow the tab order; Math.Max maps the -1 of "no tab selected" to the
            // local tab.
            HelpId[] topics = { HelpId.LocalTab, HelpId.FloatingTab, HelpId.DongleTab };
            UtilityHelp.ShowTopic(this, topics[Math.Max(0, this.tabMain.SelectedIndex)]);
        }

        /// <summary>
        /// Lays the window out: the menu and the three tabs.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuMain = new MenuStrip();
            this.tabMain = new TabControl();
            this.donglePanel = new MainPanelDongle();
            TabPage tabLocal = new TabPage(Properties.Resources.TabLocal);
            TabPage tabFloating = new TabPage(Properties.Resources.TabFloating);
            TabPage tabDongle = new TabPage(Properties.Resources.TabDongle);
            this.SuspendLayout();

            this.menuMain.Items.Add(new ToolStripMenuItem(Properties.Resources.MenuTasksText, null, this.MenuWizard_Click));
            this.menuMain.Items.Add(new ToolStripMenuItem(Properties.Resources.MenuOptionsText, null, this.MenuOptions_Click));
            this.menuMain.Items.Add(new ToolStripMenuItem(Properties.Resources.MenuManageOptFileText, null, this.MenuOptFile_Click));
            this.menuMain.Items.Add(new ToolStripMenuItem(Properties.Resources.MenuHelpText, null, this.ShowHelp));

            this.localPanel.Dock = DockStyle.Fill;
            this.floatingPanel.Dock = DockStyle.Fill;
            this.donglePanel.Dock = DockStyle.Fill;
            tabLocal.Controls.Add(this.localPanel);
            tabFloating.Controls.Add(this.floatingPanel);
            tabDongle.Controls.Add(this.donglePanel);
            foreach (DataGridView grid in this.donglePanel.Controls[0].Controls.OfType<DataGridView>())
            {
                grid.CellFormatting += new DataGridViewCellFormattingEventHandler(UpdatePanel.FormatIconCell);
            }

            this.tabMain.TabPages.AddRange(new TabPage[] { tabLocal, tabFloating, tabDongle });
            this.tabMain.Dock = DockStyle.Fill;

            this.ClientSize = new Size(860, 480);
            this.MinimumSize = new Size(640, 360);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.menuMain);
            this.MainMenuStrip = this.menuMain;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.HelpRequested += (sender, e) => this.ShowHelp(sender, e);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
