/*
 * Runs the Windows Forms licensing utility. Main installs global exception handlers and sets the
 * UI culture from the command line or user settings. It then opens a session, checks that the DLLs
 * under the base directory match an expected list and carry accepted signing keys, and lets only
 * one instance run per user. After that it runs either the command-line wizard flow or the main
 * screen, and turns the outcome into a process exit code. CheckAndVerifyDLL and CheckFileExist
 * leave their result in shared static fields (FullPathName, IssueFileName, IsFileFound,
 * IsPathFound), and CreateLogEntry reads those fields afterwards to pick its failure message, so
 * the check must run first.
 */
namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security.Principal;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using Aspose.BarCode;
    using Microsoft.Win32;

    /// <summary>
    /// The main program class for launching utility.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Gets the full path name.
        /// </summary>
        /// <value>Accept full path name of the file as a property.</value>
        public static List<string> FullPathName { get; set; }

        /// <summary>
        /// This will bring the main window to front.
        /// </summary>
        /// <param name="process">Process.</param>
        private static void BringMainWindowToFront(Process process)
        {
            // A null process is ignored, so the caller can pass any entry from a process list
            // without checking it first.
            if (process != null)
            {
                var handle = process.MainWindowHandle;
                // Only a minimised (iconic) window is acted on. It is restored with the
                // show-window command from ShowWindowEnum; a window that is not minimised is left
                // as it is.
                if (NativeMethods.IsIconic(handle))
                {
                    NativeMethods.ShowWindow(handle, (int)ShowWindowEnum.Restore);
                }
            }
        }

        /// <summary>
        /// A zero handle stands for the local terminal server in the Remote Desktop Services
        /// session API, so the query below looks at sessions on this machine.
        /// </summary>
        internal static IntPtr WTS_CURRENT_SERVER_HANDLE = IntPtr.Zero;
        /// <summary>
        /// This is the information-class value passed to WTSQuerySessionInformationW so that it
        /// returns the user name that owns a session.
        /// </summary>
        internal static Int32 WTS_UserName = 5;

        /// <summary>
        /// The main launching function for the application.
        /// </summary>
        /// <param name="args">Command line arguments.</param>
        [STAThread]
        public static void Main(string[] args)
        {
            // Only UnauthorizedAccessException is caught directly here. Every other exception
            // reaches the handlers registered just below, which show a dialog and exit with 1.
            try
            {
                // The handlers are registered before any form or session exists, so failures
                // during setup also reach GlobalExceptionDialog instead of the default crash
                // dialog.
                Application.ThreadException += new ThreadExceptionEventHandler(ThreadExceptionHandler);
                // Windows Forms only accepts this mode setting before the first window is created.
                // CatchException sends UI-thread exceptions to ThreadExceptionHandler.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                // This catches exceptions from non-UI threads. Its handler also exits with code 1
                // after showing the dialog.
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExceptionHandler);                
                // Only the wizard path assigns this value. On the main-screen path it stays OK, so
                // the exit-code test near the end then depends on the other conditions alone.
                DialogResult result = DialogResult.OK;

                // Windows Forms.
                Application.EnableVisualStyles();
                // Like the exception mode, this setting has to be made before any window is
                // created, so it comes before the session and the forms.
                Application.SetCompatibleTextRenderingDefault(false);

                // Process command line. Overwrite the settings if passed.
                var cmd = new CommandLineClass(args);
                // A language given on the command line wins. Undefined falls back to the stored
                // user setting. Convert.ToInt32 turns the enum value into its number, which
                // CultureInfo(int) reads as a culture identifier.
                var language = Convert.ToInt32(cmd.Language == ToolLanguage.Undefined ? Settings.User.Language : cmd.Language, CultureInfo.InvariantCulture);
                // The culture is set this early so any message shown while the session is being
                // built uses the chosen language.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);

                //// Aspose License: https://www.aspose.com/products/licensing-options

                License license = new License();
                // The barcode library license is applied once, before any form that could use the
                // library is created.
                license.SetLicense("Aspose.BarCode.lic");

                // Check from the client side once it has come to LM            
                var licenses = new List<LicenseData>();
              
                // Initialize session.
                using (var session = new SessionData(cmd))
                {
                    // Load the session settings.
                    if (session != null)
                    {
                        // The session is stored statically so later message boxes from
                        // UtilityMessage can reach it without being passed it.
                        UtilityMessage.session = session;                        
                        // The command-line reminder flag is copied to a static property so code
                        // that has no session can read it.
                        CommandLineHideRegReminderStatus = session.CommandLine.HideRegistrationReminder;

                        // Set the thread language.
                        language = Convert.ToInt32(session.Language, CultureInfo.InvariantCulture);
                        // The session's own language replaces the earlier choice once the session
                        // has worked it out from the command line and settings.
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);

                        // Find connection status.
                        if (!session.CommandLine.Used)
                        {
                            // Get initial connection so as to show or not the
                            // click and relaunch reminder.
                            using (LoadingEntertainer loader = new LoadingEntertainer(session, ProgressType.ConnectingOnLoad))
                            {
                                // In interactive mode the connection is checked first, so that
                                // session.IsConnected is known before the signature check, which
                                // passes it to GetTrustResult.
                                CreateProgressLog("Checking for Internet Connection before loading", "INF");
                                loader.ShowSimple();
                            }
                        }

                        try
                        {
                            CreateProgressLog("Digital signature verification started", "INF");

                            // A false result means a file is missing, an unexpected DLL is
                            // present, or a signature or key is not accepted. The static fields
                            // set by the check say which.
                            if (!CheckAndVerifyDLL(session.IsConnected))
                            {
                                // CreateLogEntry must run before the flags are changed, because it
                                // reads IsPathFound, IsFileFound and IssueFileName to choose its
                                // message.
                                CreateLogEntry();
                                IsFileFound = true;
                                IsPathFound = true;                            
                                CreateProgressLog("Digital signature verification failed", "INF");
                                Environment.Exit(1);
                            }
                            CreateProgressLog("Digital signature verification passed", "INF");
                        }
                        catch
                        {                            
                            // Any exception during verification is treated like a failed check.
                            // The log entry uses whatever state the check had set before it threw,
                            // and the process exits with 1.
                            CreateLogEntry();
                            IsFileFound = true;
                            IsPathFound = true;
                            Environment.Exit(1);
                        }                 

                        // Check to see if there is another instance of License Manager.
                        Process current = Process.GetCurrentProcess();
                        // The list returned by name includes this process too, which is why each
                        // entry's Id is compared with the current one below.
                        var processes = Process.GetProcessesByName(current.ProcessName);
                        foreach (var process in processes)
                        {
                            // For Jenkins, Do not Bring the main window to the front
                            if (false == cmd.AutoRenewAlreadytakenOfflineLicenses)
                            {
                                string owner = string.Empty;
                                if (process.Id != current.Id)
                                {
                                    IntPtr pUser;
                                    IntPtr bytesReturned;
                                    // The user name of the other process's session is copied into
                                    // a managed string, then the native buffer is freed. If the
                                    // query fails, owner stays empty.
                                    if (NativeMethods.WTSQuerySessionInformationW(WTS_CURRENT_SERVER_HANDLE, process.SessionId, WTS_UserName, out pUser, out bytesReturned))
                                    {
                                        owner = Marshal.PtrToStringUni(pUser);
                                        NativeMethods.WTSFreeMemory(pUser);
                                    }

                                    // If the same user already runs an instance, its window is
                                    // restored and Main returns. The using block disposes the
                                    // session and the process ends with exit code 0.
                                    if (!string.IsNullOrEmpty(owner) && Environment.UserName.Equals(owner))
                                    {
                                        BringMainWindowToFront(process);
                                        return;
                                    }

                                    // An instance owned by another user, or one whose owner could
                                    // not be read, produces an information message and exit code
                                    // -4.
                                    UtilityMessage.Show(null, UtilityLiterals.Plaintext(string.Format(CultureInfo.InvariantCulture, Properties.Resources.SingleInstance, Properties.Resources.ToolName)), MessageBoxIcon.Information);                                    

                                    Environment.Exit(-4);
                                }
                            }
                        }

                        if (session != null)
                        {
                            // Exit on failed bricks after AppDomain, if any.
                            if (session.SessionStatus != ErrorState.None)
                            {
                                // Session errors map to exit codes: BrickFailed gives -3,
                                // InvalidCommandLine gives -2 (using the command line's own
                                // message when it has one), and any other error gives -3.
                                if (session.SessionStatus == ErrorState.BrickFailed)
                                {
                                    CreateProgressLog(session.StatusMessage, "INF");
                                    UtilityMessage.Show(null, session.StatusMessage, MessageBoxIcon.Error);
                                    Environment.Exit(-3);
                                }
                                else if (session.SessionStatus == ErrorState.InvalidCommandLine)
                                {
                                    string message = Properties.ErrorMessage.InvalidCommandLine;
                                    if (!string.IsNullOrEmpty(cmd.ErrorMessage))
                                    {
                                        message = cmd.ErrorMessage;
                                    }                                    
                                    CreateProgressLog(message, "INF");
                                    UtilityMessage.Show(null, message, MessageBoxIcon.Error);
                                    Environment.Exit(-2);
                                }
                                else
                                {
                                    UtilityMessage.Show(null, session.StatusMessage, MessageBoxIcon.Error);
                                    Environment.Exit(-3);
                                }
                            }
                        }

                        // Create TaskScheduler for AutoRenew
                        var drive = Path.GetPathRoot(Assembly.GetEntryAssembly().Location);
                        // The marker path is built from the root of the drive holding the
                        // executable, for example "C:\" followed by the fixed folder.
                        // string.Format has no placeholders here, so it returns the string
                        // unchanged.
                        var filepath = string.Format(CultureInfo.InvariantCulture, drive + @"ProgramData\JaldeMex\License Manager\norriRo.opt");
                        if (File.Exists(filepath))
                        {
                            // The scheduled task is requested on every start while the marker file
                            // exists, not just once.
                            AutoRenewOfflineLicense.CreateTaskScheduler("AutoRenewOfflineLicenses");
                        }

                        // Two ways to be here. The main selection ways (if Command Line Switch is available)
                        if (session.CommandLine.Used)
                        {
                            // This holds the choice made in ConnectionReminder and controls the
                            // retry loop and the activation method below.
                            DialogResult reminderResult;

                            ////Splash Screen
                            using (LoadingEntertainer loader = new LoadingEntertainer(session, ProgressType.Loading))
                            {
                                loader.ShowSimple();
                            }

                            // Check whether the targeted product is already activated
                            if (cmd.ActivationIds != null)
                            {
                                // If any requested activation ID is already active, the run stops
                                // with exit code 1. Which message is shown depends on
                                // session.SelectedProduct: a non-free tool whose license is
                                // disabled gets the incomplete-return message.
                                foreach (string activationId in cmd.ActivationIds)
                                {
                                    if (session.IsThisLicenseActivatedBefore(activationId))
                                    {
                                        if (!BrickUtilities.IsFreeToolId(session.SelectedProduct.ActivationId) && session.IsThisDisabledLicense(session.SelectedProduct.ActivationId))
                                        {
                                            UtilityMessage.Show(null, Properties.Resources.InCompleteReturn, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                                            CreateProgressLog("Return Code: 1 - " + Properties.Resources.InCompleteReturn, "ERR");
                                        }
                                        else
                                        {
                                            UtilityMessage.Show(null, Properties.Resources.AlreadyActivated, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                                            CreateProgressLog("Return Code: 1 - " + Properties.Resources.AlreadyActivated, "ERR");
                                        }

                                        Environment.Exit(1);
                                    }
                                }
                            }

                            // Starting from None means that if the machine is already online, the
                            // reminder is never shown and the loop below runs only once.
                            reminderResult = DialogResult.None;

                            // Activation Method start here not the wizard display
                            if (session.CommandLine.Used && session.SessionStatus == ErrorState.None)
                            {
                                // Each pass checks connectivity again. The loop repeats only while
                                // the user picks Retry in the reminder and the session is still
                                // offline.
                                do
                                {
                                    // Idea is to check whehter we are connected, otherwise redo the reminder if IDRETRY switch is selected
                                    session.AlreadyRead = false;

                                    ////Splash Screen
                                    using (LoadingEntertainer loader = new LoadingEntertainer(session, ProgressType.ConnectingOnLoad))
                                    {
                                        CreateProgressLog("Checking for internet connectivity", "INF");
                                        loader.ShowSimple();
                                    }

                                    // A connection that is not secure ends the run with code 1
                                    // before the online or offline decision is made.
                                    if (!session.IsSecureConnection)
                                    {
                                        CreateProgressLog("Connnection is not secure", "INF");
                                        UtilityFunctions.ShowWarningMessage(true);
                                        Environment.Exit(1);
                                    }

                                    if (!session.IsConnected)
                                    {
                                        // The reminder opens only when offline. It shows in the
                                        // taskbar because this path runs only when the command
                                        // line was used.
                                        using (ConnectionReminder reminder = new ConnectionReminder(session.Task) { StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = session.CommandLine.Used })
                                        {
                                            reminderResult = reminder.ShowDialog(null);
                                        }
                                    }
                                }
                                while (reminderResult == DialogResult.Retry && !session.IsConnected);

                                // What happens based on which option IDIGNORE OR IDRETRY is selected
                                if (reminderResult == DialogResult.Ignore || Settings.User.ForceOfflineMethods)
                                {
                                    // Ignore, or a user setting that forces offline methods,
                                    // selects portal activation.
                                    session.Method = ActivationMethod.ByPortal;
                                }
                                else if (reminderResult == DialogResult.Cancel)
                                {
                                    // Cancel in the reminder ends the run with exit code 1 before
                                    // the wizard opens.
                                    Environment.Exit(1);
                                }
                                else
                                {
                                    session.Method = ActivationMethod.ByWeb;
                                }

                                // This sets the final method from the connection state and the
                                // force-offline setting, replacing what the branch above chose.
                                // Only the Cancel case keeps its effect, because it exits.
                                session.Method = session.IsConnected && !Settings.User.ForceOfflineMethods ? ActivationMethod.ByWeb : ActivationMethod.ByPortal;
                            }

                            // The main wizard is displayed here...
                            session.InitialLicenseCount = session.LocalLicenses.Count;
                            // These copies are taken before the wizard runs so that the exit code
                            // logic can tell whether the license list changed.
                            licenses = session.LocalLicenses.ToList<LicenseData>();
                            // The wizard starts on the first dialog of the session's dialog
                            // sequence.
                            session.CurrentDialogId = session.Sequence[0];
                            using (var wizard = new WizardDialog(session))
                            {
                                CreateProgressLog("Application started using command line", "INF");
                                // The wizard's DialogResult is kept for the exit-code decision at
                                // the end of Main.
                                result = wizard.ShowDialog(session);
                            }

                            // Is Registration required? Then re-display the reminder with click
                            if (session.LocalLicenses.Count > session.InitialLicenseCount && session.UnregisteredLicenses.Count >= 1 && session.Method == ActivationMethod.ByWeb && !session.CommandLine.HideRegistrationReminder)
                            {
                                // The registration reminder appears only if licenses were added,
                                // at least one is unregistered, the web method was used, and the
                                // command line did not hide it.
                                UtilityFunctions.ShowReminder(session, null);
                            }
                        }
                        else
                        {
                            ////Splash Screen
                            using (LoadingEntertainer loader = new LoadingEntertainer(session, ProgressType.ConnectingOnLoad))
                            {
                                // Without the command line, a connection check and the loading
                                // splash come before the main screen, just as in the wizard flow.
                                CreateProgressLog("Checking for Internet Connection before loading", "INF");
                                loader.ShowSimple();
                            }

                            ////Splash Screen
                            using (LoadingEntertainer loader = new LoadingEntertainer(session, ProgressType.Loading))
                            {
                                loader.ShowSimple();
                                CreateProgressLog("Application started", "INF");
                            }

                            session.InitialLicenseCount = session.LocalLicenses.Count;
                            // As in the wizard flow, this snapshot is later compared with
                            // LicensesAtExit to decide the exit code.
                            licenses = session.LocalLicenses.ToList<LicenseData>();

                            // Both panels are given to MainScreen, and the nested using blocks
                            // dispose all three once the screen closes or the renewal finishes.
                            using (var localPanel = new MainPanelLocal(session))
                            {
                                using (var floatingLicense = new MainPanelFloating(session))
                                {
                                    using (var main = new MainScreen(session, localPanel, floatingLicense))
                                    {
                                        if (session.SessionStatus != ErrorState.None)
                                        {
                                            // An error status raised while the screens were being
                                            // built ends the run with -1 before anything is shown.
                                            Environment.Exit(-1);
                                        }

                                        if (cmd.AutoRenewAlreadytakenOfflineLicenses)
                                        {
                                            // The auto-renew switch runs the renewal without
                                            // showing the window, so Application.Run is never
                                            // called on this path.
                                            AutoRenewOfflineLicense.AutoRenewAlreadyTakenofflineLicenses(session);
                                        }
                                        else
                                        {
                                            Application.Run(main);
                                            // Application.Run blocks until the main window closes,
                                            // so this line is logged only after the user has
                                            // finished.
                                            CreateProgressLog("Application loaded sucessfully", "INF");
                                        }
                                    }
                                }
                            }
                        }

                        // LicensesAtExit is read after all the UI has closed and compared with the
                        // snapshot taken before the UI opened.
                        var licensesAtExit = session.LicensesAtExit.ToList<LicenseData>();

                        // Changes the exit code.
                        if (session.ActBrickSessionStatus == ErrorState.BrickFailed || session.CommandLine.Error != 0 || result != DialogResult.OK || !string.IsNullOrEmpty(session.LastDenyReason))
                        {
                            // A failure sets exit code -1 only if the license list did not change.
                            // For example, a cancelled wizard that still added one license makes
                            // the lists differ, and the run falls through to code 0.
                            if (UtilityFunctions.AreListsEqual(licenses, licensesAtExit))
                            {
                                Environment.Exit(-1);
                            }
                        }

                        // The success line is logged with the ERR header, like the other
                        // return-code lines.
                        CreateProgressLog("Return Code: 0 - Sucess", "ERR");

                        Environment.Exit(0);
                    }
                }
            }
            catch (UnauthorizedAccessException unauth)
            {
                // Only UnauthorizedAccessException is caught here; it ends with code 1, as other
                // exceptions do through the global handlers.
                CreateProgressLog("Unable to access the path. Access to path or file is denied." + unauth.Message, "INF");
                // This exit code is the same 1 that the global exception handlers use.
                Environment.Exit(1);
            }
        }
					
        /// <summary>
        /// Gets the Log file path.
        /// </summary>
        public static string LogPath
        {
            get
            {
                // Both CreateLogEntry and CreateProgressLog append to this single file in the
                // user's temporary folder.
                return Path.Combine(Path.GetTempPath(), "License Manager_reg.log");
            }
        }

        /// <summary>
        /// Creates the log entry.
        /// </summary>
        private static void CreateLogEntry()
        {
            string logResult = string.Empty;
            try
            {
                // The time format contains its own comma, so each log line has seven
                // comma-separated fields: date, time, source, header, two fixed codes, and the
                // message.
                string time = DateTime.Now.ToString("MM-dd-yyyy,HH:mm:ss:fff", CultureInfo.InvariantCulture);

                // The message is chosen from the check's flags. IsPathFound false means an
                // unexpected DLL was found. Otherwise, IsFileFound true means a signature or key
                // did not match, and IsFileFound false means an expected file was missing.
                if (!IsPathFound)
                {
                    // These entries start with a newline, while CreateProgressLog ends its lines
                    // with one, so the two kinds of line can follow each other without merging.
                    logResult = string.Format(CultureInfo.InvariantCulture, "\n{0},{1},{2},{3},{4},{5}", time, @"LManager", "ERR", "0000", "00000", "The path or filename of " + IssueFileName + " is not matching. Thus, application cannot be started");
                }
                else if (IsFileFound)
                {
                    logResult = string.Format(CultureInfo.InvariantCulture, "\n{0},{1},{2},{3},{4},{5}", time, @"LManager", "ERR", "0000", "00000", "The digital signature of the " + IssueFileName + " is not matching. Thus, application cannot be started");
                }
                else
                {
                    // For the missing-file case, IssueFileName holds a list entry rather than a
                    // file name, so leading backslashes are trimmed before it is shown.
                    IssueFileName = IssueFileName.TrimStart('\\');
                    logResult = string.Format(CultureInfo.InvariantCulture, "\n{0},{1},{2},{3},{4},{5}", time, @"LManager", "ERR", "0000", "00000", "The file " + IssueFileName +" cannot be found where it is expected. Thus, application cannot be started");
                }

                string message = string.Format(CultureInfo.InvariantCulture, "\n{0}", "Integrity check failed! \nThe License Manager has not been started.");
               
                // Unlike CreateProgressLog, this entry is written whatever the registry LogLevel
                // is.
                System.IO.File.AppendAllText(LogPath, logResult);
                // Any failure while writing the log or showing the box is swallowed, so the caller
                // still reaches its Environment.Exit.
                UtilityMessage.ShowMessageBox(message, MessageBoxIcon.Error);
            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates the registry message log.
        /// </summary>
        /// <param name="msg">Message to be logged.</param>
        /// <param name="header">Associated header or tag.</param>
        internal static void CreateProgressLog(string msg, string header)
        {  
            // The key is opened under HKEY_LOCAL_MACHINE, so one machine-wide value controls
            // logging for every user.
            string productRegistryKey = string.Format(
                   CultureInfo.InvariantCulture,
                   @"Software\JaldeMex\{0}\{1}\License",
                   "License Manager",
                   "02.10");

            // The default of 1 is below the threshold, so nothing is logged unless the registry
            // sets LogLevel to 5 or more.
            int logLevel = 1;
            // Opened read-only from HKLM under the version 02.10 key.
            RegistryKey machineKey = Registry.LocalMachine.OpenSubKey(productRegistryKey, false);            
            if (machineKey != null)
            {
                object value = machineKey.GetValue("LogLevel");
                machineKey.Close();
                int regLogLevel;
                // The value is parsed from its string form, so either a DWORD or a numeric string
                // works. A missing or non-numeric value keeps the default.
                if (value != null && int.TryParse(value.ToString(), out regLogLevel))
                {
                    logLevel = regLogLevel;
                }
            }

            // For example, LogLevel 4 writes nothing, while 5 or higher appends the line.
            if (logLevel < 5)
                return;
         
            string logResult = string.Empty;

            try
            {
                string time = DateTime.Now.ToString("MM-dd-yyyy,HH:mm:ss:fff", CultureInfo.InvariantCulture);
                logResult = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5}\n", time, @"LManager", header, "0000", "00000", msg);
   
                // AppendAllText creates the file if it is missing. Any I/O error is swallowed so
                // that logging never stops the caller.
                System.IO.File.AppendAllText(LogPath, logResult);
            }

            catch (Exception)
            {
            }
        }

        // Sets Issue file name and returns a 
        // Boolean on the existance of DLLs in the path
        /// <summary>
        /// Checks and verify DLL.
        /// </summary>
        /// <param name="isConnected">Flag to indicate is connected.</param>
        /// <returns>Flag to indicate status.</returns>
        private static bool CheckAndVerifyDLL(bool isConnected)
        {
            // This collects the distinct full paths of every DLL found anywhere under the base
            // directory, subfolders included.
            List<string> fi = new List<string>();
            // CheckFileExist appends each list entry directly to this path, so the entries and
            // this directory string together must form the exact paths compared below.
            string rootPath = AppDomain.CurrentDomain.BaseDirectory;

            // Directory Exists
            if (Directory.Exists(rootPath))
            {
                string fileName = string.Empty;
                DirectoryInfo dir = new DirectoryInfo(rootPath);

                // Check on eac DLL-check, if they exist in the paths defined
                // And verify if they exist
                if (CheckFileExist(rootPath))
                {
                    foreach (FileInfo file in dir.GetFiles("*.dll", SearchOption.AllDirectories))
                    {
                        // The path is built with a backslash, the same way the expected paths are
                        // formed. List.Contains compares the strings exactly and case-sensitively.
                        fileName = file.DirectoryName + @"\" + file.Name;
                        if (!fi.Contains(fileName))
                        {
                            fi.Add(fileName);
                        }
                    }

                    // check that if extra DLL's are there against the list and to make
                    // sure only the required DLL's are there in the folder
                    if (FullPathName.Count() != fi.Count())
                    {
                        // Sorting fi means the extra file reported is the one that comes first in
                        // sort order.
                        fi.Sort();
                        FullPathName.Sort();

                        for (int j = 0; j < fi.Count; j++)
                        {
                            if (!FullPathName.Contains(fi[j]))
                            {
                                IssueFileName = fi[j];
                                IsPathFound = false;
                                return false;
                            }
                        }
                    }

                    // Every DLL found must pass the trust check and be signed with a certificate
                    // whose public key is one of the accepted values.
                    for (int i = 0; i < fi.Count; i++)
                    {
                        // Only a trust result of 0 moves on to the key comparison. Any other value
                        // fails at once.
                        if (VerifySignedFile.GetTrustResult(fi[i], isConnected) == 0)
                        {
                            if (fi[i] != null)
                            {
                                // The certificate's public key bytes become lowercase hex through
                                // ByteArrayToString, and are then compared with the accepted keys
                                // ignoring case.
                                string pkt = ByteArrayToString(VerifySignedFile.GetX509Certificate(fi[i]).GetPublicKey());

                                if (!string.Equals(pkt, "3082010a0282010100b0157bbfadd94167b011358f6b81747e22681a58401377c935488bbb08003206d9d4e4678934133015144392a3fcccc23eb5360dae05ec512ffa82526701516e300213ae67b8671c934f2b1d92f967eeb03014974b47a1e0fbe5ec130e4fe3d511dbbfad75bbdaf6e082e38a8a40d02f39e410a516fb9a146327f3cb3e0e9bb4dcd0d938ab8b403b4158b325aeef2d2cc242ef589db1e03e12c878993cf682831215763dd8f05810968591058cdeadd51afe3f57de3f16ef5f9dbcff40054c298608de13de3b7d90c63701b08123e4e1907052ef8fe1b84e54da866bf98c686c5c836421b98016f7c549cfaee17795ad1d4f85b3bf69ec9cb08347b639dcee0d0203010001", StringComparison.OrdinalIgnoreCase) &&
                                    !string.Equals(pkt, "3082010a0282010100b0157bbfadd94167b011358f6b81747e22681a58401377c935488bbb08003206d9d4e4678934133015144392a3fcccc23eb5360dae05ec512ffa82526701516e300213ae67b8671c934f2b1d92f967eeb03014974b47a1e0fbe5ec130e4fe3d511dbbfad75bbdaf6e082e38a8a40d02f39e410a516fb9a146327f3cb3e0e9bb4dcd0d938ab8b403b4158b325aeef2d2cc242ef589db1e03e12c878993cf682831215763dd8f05810968591058cdeadd51afe3f57de3f16ef5f9dbcff40054c298608de13de3b7d90c63701b08123e4e1907052ef8fe1b84e54da866bf98c686c5c836421b98016f7c549cfaee17795ad1d4f85b3bf69ec9cb08347b639dcee0d0203010001", StringComparison.OrdinalIgnoreCase) &&
                                    !string.Equals(pkt, "3082018a0282018100b522c2c68f345f7b2cd5be340143317fdd40049394d251a6c94c447ed98b93c770111d5c6f45ceea0bd7b73b4be1210b6197e428c9071d1bd7ed6d7e24bad496b24d4907f8fd27fca3e510904570c16ae04c47c19e5b31be561e5c66f6f080d8695056c669022addb037c6c31e4e48e3eb90cd676df89e7560e2a863398c5efa821b05ef749434e5c9b2c3e159ce7535c8d62c95bc7549baae99cf043e1714138752a3aaf6ac2b3760a1045fe1144c527d2b6baebeb09d062e58563ba1c32add1006d1ab0e6713ec5a6a48d13d4064f7c736f2bea0ae9d049879f54d14512c93389fe7245c2717dbbeec5f8b67959b88a78c3d2a00429746e7fa6543a2a8a4bbd7c0d446dc74c38ed2534e434211c92d420110be7c74e1c3f70ce619232b907327bee821aeb3e8e5fd5d9488f2c2f27fe4b97e297730f61799dfc77e62717c38988bf863dfa8047c762c7cc5372a908040973274ce4d139208bf88c1f1d501875ce45b0f1ca232c88921683ecb634f02629ddd11593756d6420af4689b4753690203010001", StringComparison.OrdinalIgnoreCase) &&
                                    !string.Equals(pkt, "3082010a0282010100b3d1ddb83dabbe63be48692c0781d1faabd22b7efd4adf0d9d46411fcc41890beddb338d38b50759089b7815b834b51f1dfccc68e33bed184d96a3cd88344a8428651b5687a841d201a4011ab9abd142c6233abed58bea42e7cc1980457ead2c735d1476f5aa4f4463c243d04eee1b8e0dfbcd2605f4e706c52f6e1a73cc75644cd1384eb1851c0e632809a25179bb0b501a4c9985e471461726b71218069435dd308e1c08a44a20383f806d65bfed33d93a5f89722323e346bbf0411721cda9d3a9561df7b985e810eee18895200f1bacc3ce3863364cc4eb7ffe1a8a8953ee902dacdb2f9ff2dbb64350011826891b6f7d3903e74ea7ddf40a34daaf706f590203010001", StringComparison.OrdinalIgnoreCase) &&
                                    !string.Equals(pkt, "3082010a0282010100b8deee1d7970ebdc49883b6ebed684986dbe5b8b5cc2ab9c2d48fbc5ff835b99938aa21ae2e494675ba9044426a4d9e31d5ea22af3330cb8ccb233448603279282fee8706f872e463b22a91bf4f7347c57e9b50ddc94c4c706540ff0a95c7221df59f7292b61351957c99a1dfb9856b82f77509c7335c5ed47b898477f71e68231e0811dab4c725edf4f7252aefd5e91f43ec58e5971f5a2a54e0fe19cfa0c285df93fb93132fe542da812bf71ce26429aef46e2baabfceb6e70044f47340f52e4b5cd14c93666e521613c4b935a98c79f267be354e9552fa03b2accbc7e1974c0925eabd6449e0ccb2439ee1f5debe80a43e6d411591ddebc3261fab48b8c2d0203010001", StringComparison.OrdinalIgnoreCase) &&
                                    !string.Equals(pkt, "3082010a0282010100b0157bbfadd94167b011358f6b81747e22681a58401377c935488bbb08003206d9d4e4678934133015144392a3fcccc23eb5360dae05ec512ffa82526701516e300213ae67b8671c934f2b1d92f967eeb03014974b47a1e0fbe5ec130e4fe3d511dbbfad75bbdaf6e082e38a8a40d02f39e410a516fb9a146327f3cb3e0e9bb4dcd0d938ab8b403b4158b325aeef2d2cc242ef589db1e03e12c878993cf682831215763dd8f05810968591058cdeadd51afe3f57de3f16ef5f9dbcff40054c298608de13de3b7d90c63701b08123e4e1907052ef8fe1b84e54da866bf98c686c5c836421b98016f7c549cfaee17795ad1d4f85b3bf69ec9cb08347b639dcee0d0203010001", StringComparison.OrdinalIgnoreCase) &&
                                    !string.Equals(pkt, "3082020a0282020100d3719883e922edf3762563d7b28ef887fc6cde8a5a1dabd9b2dcd38209f6649921670b644053d2b07a9262e3ee14ab9975c691e151ef7fa6e6f878cfc8c79204c899e9eb6060beae5c7cd148c6a07dc9e8a77b1aa3a1c99d42a149b63abc87a0b1fececa40a16371d0af13f902338f8307d893f67a0c4216692cbd8ce942467e5eab7ba9b0e51d98f56fb35f05c7a13f8f603e97785ee2cedbacf530bdb76622b7c432fe0c61585bb7c08bd442ebe023b754508e28da7ea5a9e17f8b99d7e98495b1409a4dd8c6f264403b9372336071340b34b6df2dfb514a58a9f734887351dba5f91fc62bbd58cea5b305ff39cec6f70568cf69d3e543c08ea008a8575037f4391a2ec84ce17594be9da51ad2c734b4a19c6e342f33a2699b7970e00d1b53e5e0a99cd46023a47e73f6aaabadff5f3534b6b0b701251e531d480f46aa8c3de27fb22312e673818f8c7bafdc4ff2b007d169b39fc1253e50784cb2be45351cb5b84fe32efeca98dfb58bb8e12e3f80e0545114dad503904289de44ca25ebdc12f15a7c258739517e3b6a275505042e04aa946f10830ecea9cdc1b68677ce47057cbd0ab2f3a749ad4ee7f1e46837bcc6c916107200d2d5f2a010e14874c694ac786e76fd1d5b4e0004ed7ec7191d87d92a687f1d0da0854a28e1b265e9435f92b257e7bc61c9c87f30fc0b17cdee072480801fe8cf2da3dfeed2eb6f56ed050203010001", StringComparison.OrdinalIgnoreCase))
                                {
                                    // Only the file name is recorded, and IsFileFound stays true,
                                    // so CreateLogEntry reports a signature mismatch.
                                    IssueFileName = Path.GetFileName(fi[i]);
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            // A file that fails the trust check is reported the same way as one
                            // with an unaccepted key.
                            IssueFileName = Path.GetFileName(fi[i]);
                            return false;
                        }
                    }
                }
                else
                {
                    // Here IssueFileName and IsFileFound have already been set by CheckFileExist.
                    return false;
                }   
   
            }

            // Reaching this line means every expected DLL exists, no extra DLLs were found, and
            // every signature and key was accepted.
            return true;
        }
        
        /// <summary>
        /// Gets a value indicating whether hide reg reminder status.
        /// </summary>
        /// <value>Accept Boolean as the type.</value>
        public static bool CommandLineHideRegReminderStatus { get; internal set; }

        /// <summary>
        /// Check if the file exists.
        /// </summary>
        /// <param name="path">Path to be searched.</param>
        /// <returns>Flag value.</returns>
        private static bool CheckFileExist(string path)
        {
            // The list is rebuilt on every call so repeated checks do not pile up entries from
            // earlier runs.
            if (FullPathName == null)
            {
                FullPathName = new List<string>();
            }
            else
            {
                FullPathName.Clear();
            }

            string fullFileName = string.Empty;
            for (int i = 0; i < UtilityLiterals.LMDllNameList.Count; i++)
            {
                // Each path is added before its existence test, so after a failure the list holds
                // the entries up to and including the missing one.
                fullFileName = path + UtilityLiterals.LMDllNameList[i];
                FullPathName.Add(fullFileName);
                if (!File.Exists(fullFileName))
                {
                    // The list entry is recorded rather than the full path, and IsFileFound is
                    // cleared so CreateLogEntry picks the missing-file message.
                    IssueFileName = UtilityLiterals.LMDllNameList[i];
                    IsFileFound = false;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Converts the byte array to string.
        /// </summary>
        /// <param name="ba">Byte array to be converted.</param>
        /// <returns>Converted byte array.</returns>
        public static string ByteArrayToString(byte[] ba)
        {
            // The capacity is two characters per byte. For example, bytes 0x0A and 0xFF give
            // "0aff", in lowercase because of the x2 format.
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
            {
                hex.AppendFormat("{0:x2}", b);
            }

            return hex.ToString();
        }

        /// <summary>
        /// Failure details shared by the verification methods and read by CreateLogEntry.
        /// </summary>
        private static string IssueFileName = string.Empty;

        /// <summary>
        /// Stays true unless CheckFileExist finds an expected DLL missing.
        /// </summary>
        private static bool IsFileFound = true;

        /// <summary>
        /// Stays true unless an unexpected DLL is found in the base directory.
        /// </summary>
        private static bool IsPathFound = true;
        /// <summary>
        /// Unhandled exceptions from the Appdomain level (outside the MainForm)
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="args">Event parameters.</param>
        private static void UnhandledExceptionHandler(object sender, EventArgs args)
        {
            // The as-cast gives null for any other argument type, in which case the dialog shows
            // empty details.
            UnhandledExceptionEventArgs ua = args as UnhandledExceptionEventArgs;
            ShowGlobalExceptionDialog(ua != null ? ua.ExceptionObject.ToString() : string.Empty);
            // After the dialog closes, the process ends with code 1.
            Environment.Exit(1);
        }

        /// <summary>
        /// Handle the exception
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="args">Event parameters.</param>
        private static void ThreadExceptionHandler(object sender, EventArgs args)
        {
            // Because UnhandledExceptionMode is CatchException, exceptions on the UI thread arrive
            // here instead of ending the process through the AppDomain handler.
            ThreadExceptionEventArgs ta = args as ThreadExceptionEventArgs;
            ShowGlobalExceptionDialog(ta != null ? ta.Exception.ToString() : string.Empty);
            Environment.Exit(1);
        }

        /// <summary>
        /// Show the exception dialog with details
        /// </summary>
        /// <param name="exceptionContent">Exception content.</param>
        private static void ShowGlobalExceptionDialog(string exceptionContent)
        {
            // The dialog is shown modally, with no owner, and disposed when it closes. The caller
            // exits right after.
            using (var frm = new GlobalExceptionDialog())
            {
                // Set dialog text and icon.
                frm.Text = Properties.Resources.ToolName;
                frm.Icon = Properties.Resources.LicenseManagerIcon;
                frm.ExceptionDetails = exceptionContent;
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.ShowInTaskbar = false;
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Show window commands.
        /// </summary>
        private enum ShowWindowEnum
        {
            /// <summary>
            /// This is the Win32 ShowWindow command value that restores a minimised window to its
            /// previous size and position.
            /// </summary>
            Restore = 9,
        }
    }
}
