namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography.X509Certificates;

    /// <summary>
    /// Checks the Authenticode signature of a file through WinVerifyTrust.
    /// </summary>
    internal static class VerifySignedFile
    {
        /// <summary>
        /// WINTRUST_ACTION_GENERIC_VERIFY_V2: verify a file with the Authenticode policy.
        /// </summary>
        private static readonly Guid GenericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

        /// <summary>
        /// Verifies the signature of a file.
        /// </summary>
        /// <param name="filePath">File to verify.</param>
        /// <param name="isConnected">True to check revocation of the whole chain online.</param>
        /// <returns>0 when the signature is trusted, else the WinVerifyTrust error.</returns>
        public static int GetTrustResult(string filePath, bool isConnected)
        {
            var fileInfo = new WinTrustFileInfo
            {
                StructSize = (uint)Marshal.SizeOf(typeof(WinTrustFileInfo)),
                FilePath = filePath
            };
            var data = new WinTrustData
            {
                StructSize = (uint)Marshal.SizeOf(typeof(WinTrustData)),
                UIChoice = UiChoice.NoUI,
                RevocationChecks = isConnected ? RevocationCheckFlags.WholeChain : RevocationCheckFlags.None,
                UnionChoice = UnionChoice.File,
                StateAction = StateAction.Verify,
                UIContext = UIContext.Execute
            };

            IntPtr filePointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WinTrustFileInfo)));
            IntPtr dataPointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WinTrustData)));
            try
            {
                Marshal.StructureToPtr(fileInfo, filePointer, false);
                data.FileInfo = filePointer;
                Marshal.StructureToPtr(data, dataPointer, false);
                int result = WinVerifyTrust(IntPtr.Zero, GenericVerifyV2, dataPointer);

                // Release the state the verification opened.
                data = (WinTrustData)Marshal.PtrToStructure(dataPointer, typeof(WinTrustData));
                data.StateAction = StateAction.Close;
                Marshal.StructureToPtr(data, dataPointer, true);
                WinVerifyTrust(IntPtr.Zero, GenericVerifyV2, dataPointer);
                return result;
            }
            finally
            {
                Marshal.DestroyStructure(filePointer, typeof(WinTrustFileInfo));
                Marshal.FreeHGlobal(filePointer);
                Marshal.FreeHGlobal(dataPointer);
            }
        }

        /// <summary>
        /// Returns the signer certificate of a signed file.
        /// </summary>
        /// <param name="filePath">Signed file.</param>
        /// <returns>The signer certificate.</returns>
        public static X509Certificate GetX509Certificate(string filePath)
        {
            return X509Certificate.CreateFromSignedFile(filePath);
        }

        [DllImport("wintrust.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        private static extern int WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid actionId, IntPtr trustData);

        /// <summary>
        /// WINTRUST_FILE_INFO.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WinTrustFileInfo
        {
            public uint StructSize;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string FilePath;
            public IntPtr FileHandle;
            public IntPtr KnownSubject;
        }

        /// <summary>
        /// WINTRUST_DATA.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WinTrustData
        {
            public uint StructSize;
            public IntPtr PolicyCallbackData;
            public IntPtr SIPClientData;
            public UiChoice UIChoice;
            public RevocationCheckFlags RevocationChecks;
            public UnionChoice UnionChoice;
            public IntPtr FileInfo;
            public StateAction StateAction;
            public IntPtr StateData;
            public IntPtr URLReference;
            public uint ProvFlags;
            public UIContext UIContext;
            public IntPtr SignatureSettings;
        }
    }
}
