// Stand-in for the paid barcode library's licence class (Aspose.BarCode.License): no licence
// can be had here, so the library stays unlicensed and its barcodes carry an evaluation mark.
namespace Aspose.BarCode
{
    using System;
    using System.Diagnostics;
    using System.IO;

    /// <summary>
    /// Licence of the barcode library.
    /// </summary>
    public class License
    {
        /// <summary>
        /// Looks for the licence file by name next to the program. Without the vendor's key no
        /// file can be verified here, so the library stays unlicensed; nothing is thrown.
        /// </summary>
        /// <param name="licenseName">The licence file name.</param>
        public void SetLicense(string licenseName)
        {
            if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, licenseName)))
            {
                Trace.WriteLine("Barcode licence " + licenseName + " cannot be verified; evaluation mode.");
            }
        }
    }
}
