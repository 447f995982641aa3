namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using JaldeMex.LicenseManager.Utility.Properties;

    /// <summary>
    /// Base of the local and floating grid updaters: the state copied from
    /// ConfigurePanelHelperClass and the helpers both grids share.
    /// </summary>
    internal class UpdatePanel
    {
        /// <summary>
        /// Bitmaps of the icons shown in image cells.
        /// </summary>
        private static readonly ConditionalWeakTable<Icon, Bitmap> IconBitmaps = new ConditionalWeakTable<Icon, Bitmap>();

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdatePanel" /> class.
        /// </summary>
        protected UpdatePanel()
        {
        }

        /// <summary>
        /// Gets or sets the grid.
        /// </summary>
        internal DataGridView View { get; set; }

        /// <summary>
        /// Gets or sets the Delete item of the grid's context menu.
        /// </summary>
        internal ToolStripMenuItem GridMenuDelete { get; set; }

        /// <summary>
        /// Gets or sets the ticked licences.
        /// </summary>
        internal LicenseCollection SelectedItemsLicenseCollection { get; set; }

        /// <summary>
        /// Gets or sets the session.
        /// </summary>
        internal SessionData Session { get; set; }

        /// <summary>
        /// Gets or sets the grid's context menu.
        /// </summary>
        internal ContextMenuStrip GridMenu { get; set; }

        /// <summary>
        /// Gets or sets the server combo (floating only).
        /// </summary>
        internal ComboBox ComboServers { get; set; }

        /// <summary>
        /// Gets or sets the configured licence servers (floating only).
        /// </summary>
        internal LicenseServerCollection LicenseServers { get; set; }

        /// <summary>
        /// Gets or sets the number of text columns.
        /// </summary>
        internal int ColumnCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether invalid licences are shown.
        /// </summary>
        internal bool ShowInvalid { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether trial licences are shown.
        /// </summary>
        internal bool ShowTrial { get; set; }

        /// <summary>
        /// CellFormatting handler of the grids: paints an icon value as a bitmap, which Mono's image
        /// cell needs (it throws InvalidCastException on an icon).
        /// </summary>
        internal static void FormatIconCell(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value is Icon icon)
            {
                e.Value = IconBitmaps.GetValue(icon, i => i.ToBitmap());
                e.FormattingApplied = true;
            }
        }

        /// <summary>
        /// Drops from the selection every licence that is no longer in the reloaded list.
        /// </summary>
        /// <param name="selected">The ticked licences.</param>
        /// <param name="licenses">The reloaded licences.</param>
        internal static void RemoveSelectedItems(LicenseCollection selected, LicenseCollection licenses)
        {
            for (int i = selected.Count - 1; i >= 0; i--)
            {
                if (licenses.Find(selected[i]) == null)
                {
                    selected.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Appends image columns that hold icons.
        /// </summary>
        /// <param name="gridView">The grid.</param>
        /// <param name="count">Number of columns.</param>
        internal static void AddImageColumn(DataGridView gridView, int count)
        {
            for (int i = 0; i < count; i++)
            {
                gridView.Columns.Add(new DataGridViewImageColumn { ValuesAreIcons = true, ReadOnly = true });
            }
        }

        /// <summary>
        /// Appends read-only text columns, one more in expert mode for the fulfillment id.
        /// </summary>
        /// <param name="gridView">The grid.</param>
        /// <param name="session">The session.</param>
        /// <param name="columnCount">Number of text columns.</param>
        /// <returns>The grid.</returns>
        internal static DataGridView SetModeAddTextColumn(DataGridView gridView, SessionData session, int columnCount)
        {
            int count = session.CommandLine.ExpertMode ? columnCount + 1 : columnCount;
            for (int i = 0; i < count; i++)
            {
                gridView.Columns.Add(new DataGridViewTextBoxColumn { ReadOnly = true });
            }

            return gridView;
        }

        /// <summary>
        /// Gives the row the context menu when licences may be deleted.
        /// </summary>
        /// <param name="canDelete">Whether fulfillments may be deleted.</param>
        /// <param name="gridMenu">The context menu.</param>
        /// <param name="row">The row.</param>
        /// <returns>The row.</returns>
        internal static DataGridViewRow UpdateContextMenuStrip(bool canDelete, ContextMenuStrip gridMenu, DataGridViewRow row)
        {
            row.ContextMenuStrip = canDelete ? gridMenu : null;
            return row;
        }

        /// <summary>
        /// Shows the days left of a licence that expires within 4 days, or the expired look.
        /// </summary>
        /// <param name="state">The state cell.</param>
        /// <param name="remainTime">Time left.</param>
        internal static void ValidateLicenseExpireState(DataGridViewImageCell state, TimeSpan remainTime)
        {
            if (remainTime.Ticks < 0)
            {
                state.Value = Resources.StateIconDisabled;
                state.ToolTipText = Resources.TooltipExpired;
            }
            else
            {
                state.Value = Resources.StateIconNotExpired;
                state.ToolTipText = Resources.TooltipLimited + Environment.NewLine + string.Format(CultureInfo.CurrentCulture, Resources.TooltipExpiresInDays, remainTime.Days);
            }
        }

        /// <summary>
        /// Shows an expired licence and gives its row the context menu.
        /// </summary>
        internal static void ValidateExpiredLicence(bool canDelete, ContextMenuStrip gridMenu, LicenseData item, DataGridViewRow row, DataGridViewImageCell state)
        {
            state.Value = Resources.StateIconDisabled;
            state.ToolTipText = string.Format(CultureInfo.CurrentCulture, Resources.TooltipExpiredOn, item.ExpirationDate);
            UpdateContextMenuStrip(canDelete, gridMenu, row);
        }

        /// <summary>
        /// Sets the text of the Delete menu item.
        /// </summary>
        /// <param name="item">The menu item.</param>
        internal static void GridMenuDeleteResource(ToolStripMenuItem item)
        {
            if (item != null)
            {
                item.Text = Resources.MenuDeleteText;
            }
        }

        /// <summary>
        /// Lets the name, version and expiration columns sort; the others do not.
        /// </summary>
        /// <param name="gridView">The grid.</param>
        internal static void SortColumn(DataGridView gridView)
        {
            foreach (DataGridViewColumn column in gridView.Columns)
            {
                bool sortable = column.Name == CommonLiterals.ColumnProductName || column.Name == CommonLiterals.ColumnProductVersion || column.Name == CommonLiterals.ColumnExpirationDate;
                column.SortMode = sortable ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
            }
        }

        /// <summary>
        /// Adds the row of a licence, keeps the licence in its Tag, and greys licences that are not enabled.
        /// </summary>
        /// <param name="gridView">The grid.</param>
        /// <param name="item">The licence.</param>
        /// <param name="index">Index of the licence in its list.</param>
        /// <returns>The new row.</returns>
        internal static DataGridViewRow UpdateGridStyle(DataGridView gridView, LicenseData item, int index)
        {
            gridView.Rows.Add();
            DataGridViewRow row = gridView.Rows[index];
            row.Tag = item;
            if (item.Status != LicenseState.Enabled)
            {
                row.DefaultCellStyle.ForeColor = SystemColors.GrayText;
            }

            return row;
        }
    }
}
