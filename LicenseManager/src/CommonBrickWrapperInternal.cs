/*
 * Reads string values from the Windows registry and writes Application event log entries. In a
 * 64-bit process asked for the 32-bit view of HKLM, the reader calls the Advapi32 functions
 * directly with the view flag, because a managed RegistryKey opens the process's own view; in
 * every other case it uses RegistryKey. The event log writer calls the reader first and writes
 * only if a value exists under the event log's service key.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using ActBrickDotNetWrapper;
using ActBrickDotNetWrapper.Application;
using Microsoft.Win32;

namespace JaldeMex.LicenseManager.Utility
{
    internal static class CommonBrickWrapperInternal
    {
        /// <summary>
        /// Reads from HKLM, by default in the 32-bit view.
        /// </summary>
        internal static bool sGetStringValueFromRegistry(string registryPath, string registryField, out string registryValue, RegSam regsam = RegSam.Wow6432Key)
        {
            string registryValueString = ""; // default value set

            bool foundValue = sGetStringValueFromRegistry(registryPath, registryField, out registryValueString, Registry.LocalMachine, regsam);
            registryValue = registryValueString;
            return foundValue;
        }

        /// <summary>
        /// Returns true only when a value was read; registryValue starts empty, but on the native
        /// path a miss leaves it null.
        /// </summary>
        internal static bool sGetStringValueFromRegistry(string registryPath, string registryField, out string registryValue, RegistryKey rootKey, RegSam regsam = RegSam.Wow6432Key)
        {
            bool foundValue = false;
            registryValue = ""; // default value set

            // IntPtr.Size is 8 only in a 64-bit process.
            if (IntPtr.Size == 8 && rootKey == Registry.LocalMachine && regsam == RegSam.Wow6432Key)
            {
                registryValue = GetHklmRegKey32(registryPath, registryField);
                if (registryValue != null)
                {
                    foundValue = true;
                }
            }
            else
            {
                // On this path regsam only chose the branch and is not applied; the key opens
                // read-only and the value is turned into text with ToString.
                RegistryKey subKey = rootKey.OpenSubKey(registryPath, false);
                if (subKey != null)
                {
                    object value = null;
                    value = subKey.GetValue(registryField);
                    if (value != null)
                    {
                        registryValue = value.ToString();
                        foundValue = true;
                    }
                    subKey.Close();
                }
            }

            return foundValue;
        }

        internal static class NativeMethods
        {
            [DllImport("Advapi32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Winapi)]
            internal static extern int RegOpenKeyEx(UIntPtr hKey, string lpSubKey, uint ulOptions, int samDesired, out int phkResult);

            [DllImport("Advapi32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Winapi)]
            internal static extern int RegCloseKey(int hKey);

            [DllImport("Advapi32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Winapi)]
            internal static extern int RegQueryValueEx(
                int hKey,
                string lpValueName,
                int lpReserved,
                ref uint lpType,
                StringBuilder lpData,
                ref uint lpcbData);
        }

        /// <summary>
        /// The predefined Windows handle for HKEY_LOCAL_MACHINE, used as the root in RegOpenKeyEx.
        /// </summary>
        internal static UIntPtr HkeyLocalMachine = new UIntPtr(0x80000002u);

        internal static bool writeWindowsEventLogEntry(string eventLogEntry)
        {
            return writeWindowsEventLogEntry(eventLogEntry, EventLogEntryType.Information);
        }

        internal static bool writeWindowsEventLogEntry(string eventLogEntry, EventLogEntryType eventType)
        {
            bool bStatus = false;
            //use this write which is only related to the Application eventlogging facility
            var registryValue = string.Empty;
            // If the EventMessageFile value is missing, the method returns false without touching
            // the event log.
            if (sGetStringValueFromRegistry("SYSTEM\\CurrentControlSet\\services\\eventlog\\Application\\SE_LM_BRICK", "EventMessageFile", out registryValue, RegSam.Wow6432Key))
            {
                try
                {
                    if (EventLog.SourceExists("Application"))
                    {
                        using (EventLog myLog = new EventLog())
                        {
                            // Entries are written under the source LM_UI, while the check above
                            // asks for a source named Application.
                            myLog.Source = "LM_UI";
                            myLog.WriteEntry(eventLogEntry, eventType);
                        }
                        bStatus = true;
                    }
                }
                catch (SecurityException)
                {
                    // Each caught failure reports false instead of propagating; other exception
                    // types are not caught.
                    bStatus = false;
                }
                catch (ArgumentException)
                {
                    bStatus = false;
                }
                catch (InvalidOperationException)
                {
                    bStatus = false;
                }
                catch (Win32Exception)
                {
                    bStatus = false;
                }
            }
            return (bStatus);
        }

        #region Registry handling functions

        internal static string GetHklmRegKey32(string inKeyName, string inPropertyName)
        {
            return GetHklmRegKey64(inKeyName, RegSam.Wow6432Key, inPropertyName);
        }

        internal static string GetHklmRegKey64(string inKeyName, RegSam in32Or64Key, string inPropertyName)
        {
            int handle = 0;
            int iRc = 0;

            try
            {
                // The mask combines the query right with the view flag, for example QueryValue |
                // Wow6432Key = 0x0201; any nonzero code means the key did not open, and null is
                // returned.
                iRc = NativeMethods.RegOpenKeyEx(HkeyLocalMachine, inKeyName, 0, (int)(RegSam.QueryValue | in32Or64Key), out handle);

                if (iRc != 0)
                {
                    return null;
                }

                // type receives the stored value's registry type and is not checked.
                uint type = 0;
                // RegQueryValueEx treats cnt as the buffer size in bytes, so 1024 bytes hold at
                // most 512 UTF-16 characters; a longer value returns a nonzero code and therefore
                // null.
                uint cnt = 1024;

                StringBuilder value = new StringBuilder(1024);


                iRc = NativeMethods.RegQueryValueEx(
                    handle,
                    inPropertyName,
                    0,
                    ref type,
                    value,
                    ref cnt);

                if (iRc != 0)
                {
                    return null;
                }

                return value.ToString();
            }
            finally
            {
                // Once a handle was obtained, the key is closed on every exit, including the early
                // null return.
                if (handle != 0)
                {
                    iRc = NativeMethods.RegCloseKey(handle);
                }
            }
        }

        #endregion


        /// <summary>
        /// Windows registry access-right masks; Wow6432Key and Wow6464Key select the 32-bit and
        /// 64-bit registry views and are ORed with a right such as QueryValue.
        /// </summary>
        internal enum RegSam
        {
            QueryValue = 0x0001,
            SetValue = 0x0002,
            CreateSubKey = 0x0004,
            EnumerateSubKeys = 0x0008,
            Notify = 0x0010,
            CreateLink = 0x0020,
            Wow64Res = 0x0300,
            Read = 0x00020019,
            Write = 0x00020006,
            Execute = 0x00020019,
            Wow6432Key = 0x0200,
            Wow6464Key = 0x0100,
            AllAccess = 0x000f003f
        }
    }
}
