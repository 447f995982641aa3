/*
 * Holds one shared set of configure-panel state that any code can read or set through Instance:
 * the grid view, its context menu and delete item, the server combo box, the session, the two
 * filter flags and a column count. Because every caller reaches the same object, a value set by
 * one part of the panel is seen by all the others.
 */
namespace JaldeMex.LicenseManager.Utility
{
    using System.Windows.Forms;

    /// <summary>
    /// This is a singleton class and used for Configure Panel helper methods and also used to get and set variables
    /// </summary>
    public class ConfigurePanelHelperClass
    {
        /// <summary>
        /// it is an instance object of ConfigurePanelHelperClass
        /// </summary>
        private static ConfigurePanelHelperClass _instance;

        /// <summary>
        /// Gets the instance for ConfigurePanelHelperClass class
        /// </summary>
        public static ConfigurePanelHelperClass Instance
        {
            // The instance is created on first access and reused afterwards, and the private
            // constructor leaves no other way to create one.
            get
            {
                if (_instance == null)
                {
                    _instance = new ConfigurePanelHelperClass();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Gets or sets the View for ConfigurePanel
        /// </summary>
        public DataGridView View { get; set; }

        /// <summary>
        /// Gets or sets the GridMenuDelete for ConfigurePanel
        /// </summary>
        public ToolStripMenuItem GridMenuDelete { get; set; }

        /// <summary>
        /// Gets  the SelectedLicenseItems for ConfigurePanel
        /// </summary>
        public LicenseCollection SelectedLicenseItems { get; private set; }

        /// <summary>
        /// Gets or sets the DataSession for ConfigurePanel
        /// </summary>
        public SessionData DataSession { get; set; }

        /// <summary>
        /// Gets or sets the GridMenu for ConfigurePanel
        /// </summary>
        public ContextMenuStrip GridMenu { get; set; }

        /// <summary>
        /// Gets or sets the ComboServer for ConfigurePanel
        /// </summary>
        public ComboBox ComboServer { get; set; }

        /// <summary>
        /// Gets the LicenseServers for ConfigurePanel
        /// </summary>
        public LicenseServerCollection LicenseServers { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether ShowInvalid for ConfigurePanel is selected/set or not
        /// </summary>
        public bool ShowInvalid { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether showTrial for ConfigurePanel is Or not
        /// </summary>
        public bool ShowTrial { get; set; }

        /// <summary>
        /// Gets or sets the ColumnCount for ConfigurePanel
        /// </summary>
        public int ColumnCount { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurePanelHelperClass" /> class.
        /// </summary>
        private ConfigurePanelHelperClass()
        {
            // Only the two collections are created up front, and their setters are private, so
            // callers fill or clear these same LicenseServerCollection and LicenseCollection
            // objects instead of swapping them. Every other property starts at null, false or 0
            // until some caller assigns it.
            this.LicenseServers = new LicenseServerCollection();
            this.SelectedLicenseItems = new LicenseCollection();
        }
    }
}
