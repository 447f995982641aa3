namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// Rebuilds the grid of a main panel and refreshes the panel.
    /// </summary>
    internal interface IUpdatePanel
    {
        /// <summary>
        /// Rebuilds the grid, then refreshes the given main panel.
        /// </summary>
        /// <param name="panel">MainPanelLocal or MainPanelFloating.</param>
        void UpdatePanel(object panel);
    }

    /// <summary>
    /// Copies the shared ConfigurePanelHelperClass state into the implementer.
    /// </summary>
    internal interface ISetPanel
    {
        /// <summary>
        /// Copies the helper state.
        /// </summary>
        void SetPanel();
    }

    /// <summary>
    /// Picks the floating or local updater for the current grid and runs it.
    /// </summary>
    internal interface IUpdateGrid
    {
        /// <summary>
        /// Runs the updater of the grid's panel.
        /// </summary>
        void GetExtension();
    }
}
