namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Windows API functions used by the program.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Tells whether a window is minimized.
        /// </summary>
        /// <param name="hWnd">Window handle.</param>
        /// <returns>True when the window is minimized.</returns>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool IsIconic(IntPtr hWnd);

        /// <summary>
        /// Sets the show state of a window.
        /// </summary>
        /// <param name="hWnd">Window handle.</param>
        /// <param name="nCmdShow">Show command, e.g. 9 to restore.</param>
        /// <returns>True when the window was visible before.</returns>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Reads information about a terminal-services session.
        /// </summary>
        /// <param name="hServer">Server handle (0 for this server).</param>
        /// <param name="sessionId">Session id.</param>
        /// <param name="wtsInfoClass">Information class (5 = user name).</param>
        /// <param name="ppBuffer">Buffer holding the information.</param>
        /// <param name="pBytesReturned">Size of the buffer.</param>
        /// <returns>True on success.</returns>
        [DllImport("wtsapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool WTSQuerySessionInformationW(IntPtr hServer, int sessionId, int wtsInfoClass, out IntPtr ppBuffer, out IntPtr pBytesReturned);

        /// <summary>
        /// Frees a buffer returned by WTSQuerySessionInformationW.
        /// </summary>
        /// <param name="pMemory">The buffer.</param>
        [DllImport("wtsapi32.dll")]
        internal static extern void WTSFreeMemory(IntPtr pMemory);
    }
}
