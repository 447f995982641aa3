namespace JaldeMex.LicenseManager.Utility
{
    using System.Windows.Forms;

    /// <summary>
    /// Check box cell of the first column of the local and floating licence grids.
    /// </summary>
    public class GridCheckBox : DataGridViewCheckBoxCell
    {
    }
}
