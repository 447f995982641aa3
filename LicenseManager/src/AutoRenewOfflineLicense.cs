namespace JaldeMex.LicenseManager.Utility
{
    using Microsoft.Win32.TaskScheduler;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using TaskScheduler = Microsoft.Win32.TaskScheduler.TaskService;

    /// <summary>
    ///   Class to check whether renew of offline license is needed or not
    ///   Check option file for license with 50% timeReference, try to renew it
    /// </summary>
    public static class AutoRenewOfflineLicense
    {
        /// <summary>
        ///   List of licenses for which 50% time is done.
        /// </summary>
        private static List<LicenseData> _licensesUsedFiftyPercentTime = new List<LicenseData>();

        /// <summary>
        /// Gets the path to autorenew log.
        /// </summary>
        /// <value>The path to autorenew log.</value>
        public static string PathToAutorenewLog => Path.Combine(Path.GetTempPath(), "License Manager_reg_AutoRenew.log");

        /// <summary>
        ///   Gets or sets Licenses that are used fifty Percent time.
        /// </summary>
        private static List<LicenseData> LicensesUsedFiftyPercentTime
        {
            // Shown code only adds to this list and never clears or replaces it, so it keeps
            // licenses gathered by earlier calls within the same process, and each of them is
            // checked again against every server.
            get { return _licensesUsedFiftyPercentTime; }
            set { _licensesUsedFiftyPercentTime = value; }
        }

        /// <summary>
        ///   for given offline license, need to auto renew  i.e mark the license as returned
        ///   to concurrent server and reactivate the license
        /// </summary>
        /// <param name="session">Instance of SessionData</param>
        public static void AutoRenewAlreadyTakenofflineLicenses(SessionData session)
        {
            // Everything below runs inside one try, so an exception from parsing, file access or a
            // server call stops the remaining licenses and servers for this run and is only
            // written to the autorenew log.
            try
            {
                CreateLogForAutoRenewal("==============================process started.================================");

                // For an entry assembly on a local drive, GetPathRoot gives the drive root with
                // its trailing separator, for example "C:\", so the concatenation yields a path
                // under that drive's ProgramData folder; the other two file methods build the same
                // paths the same way, and all of them must stay identical.
                string rootFolder = Path.GetPathRoot(System.Reflection.Assembly.GetEntryAssembly().Location);

                string lmLocalPath = string.Format(
                CultureInfo.InvariantCulture,
                    rootFolder + @"ProgramData\JaldeMex\License Manager\" + "norriRo.opt"
                        );

                // The decompressed plain-text copy lives here only while it is being read or
                // rebuilt, and each step deletes it afterwards.
                string tmpPath = string.Format(
                CultureInfo.InvariantCulture,
                    rootFolder + @"ProgramData\JaldeMex\License Manager\" + "norriRoTemp.opt"
                        );

                // If the decompressed file has no lines, this stays empty and no license is
                // gathered, but the server loop still runs and only acts on licenses left in
                // LicensesUsedFiftyPercentTime by earlier calls.
                List<string> content = new List<string>();
                
                if (File.Exists(lmLocalPath))
                {
                    CreateLogForAutoRenewal("Client option file exists.");
                    // Only a file that passes CheckFileIsCorruptedOrNot is parsed; otherwise the
                    // final else branch replaces it with an empty file and returns without
                    // contacting any server.
                    if (CheckAndVerifyFileHelper.CheckFileIsCorruptedOrNot(lmLocalPath))
                    {
                        CreateLogForAutoRenewal("Client option file is not corrupted.");
                        //Decompress file
                        if (File.Exists(lmLocalPath))
                        {
                            // The option file is stored compressed, so it is expanded to tmpPath,
                            // read line by line, and tmpPath is deleted straight away.
                            PhoneActivationMemory.DecompressFileFunction(lmLocalPath, tmpPath);
                            content = File.ReadAllLines(tmpPath).ToList();
                            File.Delete(tmpPath);
                        }

                        var licenseUsedinClientOption = new LicenseCollection();
                        string activationId = string.Empty;
                        string expirationDate = string.Empty;

                        foreach (string optContent in content)
                        {
                            // A usable line has at least three space-separated fields: activation
                            // id, duration in days and expiration date, the same layout
                            // AppendEntryToClientOptionFile writes. Shorter or empty lines are
                            // skipped, while a non-numeric duration makes Convert.ToInt32 throw
                            // and ends the whole run at the catch.
                            if (!string.IsNullOrEmpty(optContent) && optContent.Split(' ').Length >= 3)
                            {
                                activationId = optContent.Split(' ')[0];
                                int duration = Convert.ToInt32(optContent.Split(' ')[1], CultureInfo.InvariantCulture);
                                expirationDate = optContent.Split(' ')[2];
                                foreach (LicenseData licenseData in session.FloatingLicenses)
                                {
                                    if (licenseData.ActivationId.Trim() == activationId.Trim())
                                    {
                                        // A license is taken only when both its trimmed activation
                                        // id and its expiration date match. The dates are compared
                                        // as dd-MMM-yyyy strings, so a different input format or
                                        // time of day does not matter, but a date that cannot be
                                        // parsed throws.
                                        string formattedDateSession = string.Format(
                                            CultureInfo.InvariantCulture,
                                            "{0:dd-MMM-yyyy}",
                                            Convert.ToDateTime(licenseData.ExpirationDate));
                                        string formattedDateOptFile = string.Format(
                                            CultureInfo.InvariantCulture,
                                            "{0:dd-MMM-yyyy}",
                                            Convert.ToDateTime(expirationDate));

                                        if (string.Equals(formattedDateSession, formattedDateOptFile, StringComparison.InvariantCulture))
                                        {
                                            LicenseData tmpLicenseData = new LicenseData();
                                            tmpLicenseData = licenseData;
                                            // The duration read from the file is stored on the
                                            // matched license because both the halfway date and
                                            // the reactivation date below are derived from it.
                                            tmpLicenseData.Duration = duration;
                                            licenseUsedinClientOption.Add(tmpLicenseData);
                                        }
                                    }
                                }
                            }
                        }

                        foreach (LicenseData offlineLicense in licenseUsedinClientOption)
                        {
                            DateTime todayDate = DateTime.Today;
                            // This counts back Duration minus one days from ExpiryDate to the
                            // first day of the period, then forward by half the duration, and
                            // integer division rounds odd durations down. With Duration 30 and
                            // ExpiryDate on day 30 of a month, the start is day 1 and the halfway
                            // date is day 16; with Duration 7 and ExpiryDate on day 10, it is day
                            // 4 plus 3, day 7.
                            DateTime fiftypercenttime = offlineLicense.ExpiryDate.AddDays(-offlineLicense.Duration + 1)
                                .AddDays(Math.Floor(Convert.ToDouble(offlineLicense.Duration / 2)));
                            // Any day on or after the halfway date qualifies, so a license whose
                            // halfway date passed long ago, even one already past its expiry, is
                            // still gathered.
                            if (DateTime.Compare(todayDate, fiftypercenttime) >= 0)
                            {
                                //Check today date if today data >= date of 50% time or not
                                //If yes then, put the license in _licensesUsedFiftyPercentTime
                                LicensesUsedFiftyPercentTime.Add(offlineLicense);
                                CreateLogForAutoRenewal(string.Format(
                                    CultureInfo.CurrentCulture,
                                    "License {0} , product: {1}, expiration date {2} has 50% remaining time, considered for auto renew.",
                                    offlineLicense.ActivationId,
                                    offlineLicense.ProductName + offlineLicense.ProductVersion,
                                    offlineLicense.ExpirationDate));
                            }
                        }

                        //List concurrent servers and get IP address of all the configured servers
                        foreach (LicenseServer ls in Settings.General.GetServerSettings())
                        {
                            //Check whether the configured server is reachable or not.
                            TcpClientWrapper tcpClientWrapper = new TcpClientWrapper();
                            // Servers that fail the connection check are only logged and skipped.
                            // Each reachable server is handled on its own, so a gathered license
                            // is tried on every reachable server whose option file mentions its
                            // activation id.
                            if (tcpClientWrapper.CheckServerConnection(ls.AddressName, ls.Port, session))
                            {
                                //If server is reachable, read the option file according to the configured server
                                // If the server is reachable but the file is not read well, then there might be a more-
                                // serious issue and here we just skip the check for this particular server.
                                OptionFileReaderResult optionFileReaderResult = OptionFileReadHelper.ReadOptionFileContent(ls.AddressName);
                                // A server whose option file cannot be read is skipped for this
                                // run only, and the gathered licenses are still tried on the
                                // remaining servers.
                                if (optionFileReaderResult.IsOptionFileReadSuccessful)
                                {
                                    CreateLogForAutoRenewal(string.Format(
                                        CultureInfo.CurrentCulture,
                                    "Read of Option File successful, server: {0} {1}",
                                    ls.AddressName,
                                    ls.Port));
                                    // Splitting on the characters \r and \n separately, with empty
                                    // entries removed, turns both CRLF and LF text into exactly
                                    // one entry per non-blank line.
                                    var optionfileContent = optionFileReaderResult.OptionFileContent.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();

                                    //Do the renew for all the licenses issued for this server
                                    foreach (var rLicenseContentfromServer in optionfileContent.FindAll(autorenew => autorenew.Contains(" #AllowAutomaticRenewal")))
                                    {
                                        foreach (LicenseData ulicData in LicensesUsedFiftyPercentTime)
                                        {
                                            // Matching is a plain substring test of the activation
                                            // id against a line that contains "
                                            // #AllowAutomaticRenewal", so an id that appears
                                            // inside a longer id on that line also matches.
                                            if (rLicenseContentfromServer.Contains(ulicData.ActivationId))
                                            {
                                                CreateLogForAutoRenewal(string.Format(
                                                    CultureInfo.CurrentCulture,
                                                    "Auto Renew will start now for :  {0} {1} {2}",
                                                    ls.DisplayName,
                                                    ulicData.ProductName + ulicData.ProductVersion,
                                                    ulicData.ExpirationDate));
                                                // Session state and products are cleared so that,
                                                // when DetachLicense runs, session.Products holds
                                                // only this one entry, which carries just the
                                                // server's display name as Origin and the
                                                // FulfillmentId.
                                                session.ClearSessionState();
                                                session.Products.Clear();

                                                LicenseData tmpLicenseData = new LicenseData();
                                                tmpLicenseData.Origin = ls.DisplayName;
                                                tmpLicenseData.FulfillmentId = ulicData.FulfillmentId;
                                                session.Products.Add(tmpLicenseData);
                                                // DetachLicense with an empty date is the return
                                                // step, and any result other than
                                                // ErrorState.BrickFailedOnFirst counts as success,
                                                // as the following log entry records.
                                                if (session.DetachLicense(string.Empty) != ErrorState.BrickFailedOnFirst)
                                                {
                                                    CreateLogForAutoRenewal(string.Format(
                                           CultureInfo.CurrentCulture,
                                           "Return passed during Auto Renewal:  {0} {1} {2}",
                                           ls.DisplayName,
                                           ulicData.ProductName + ulicData.ProductVersion,
                                           ulicData.ExpirationDate));
                                                    // The old line is removed from the client option
                                                    // file before reactivation is attempted, so if
                                                    // reactivation then fails the license no longer has
                                                    // a line there. If that line was the last one,
                                                    // RemoveReturnedLicenseFromOptionFile also leaves
                                                    // the file deleted and removes the TaskAutoRenew
                                                    // task.
                                                    RemoveReturnedLicenseFromOptionFile(ulicData);
                                                    session.Products.Clear();
                                                    // A fresh LicenseData carries only the activation
                                                    // id, product name, version and origin server for
                                                    // the reactivation request.
                                                    LicenseData renewLicenseData = new LicenseData();
                                                    renewLicenseData.ActivationId = ulicData.ActivationId;
                                                    renewLicenseData.ProductVersion = ulicData.ProductVersion;
                                                    renewLicenseData.ProductName = ulicData.ProductName;
                                                    renewLicenseData.Origin = ls.DisplayName;

                                                    // reactivate from yesterday so that given local date and time doesn't exceed the new expiration date
                                                    var reactivationDate = Convert.ToDateTime(ulicData.ExpirationDate).AddDays(ulicData.Duration-1);
                                                    if (DateTime.Today >= reactivationDate)
                                                    {
                                                        // reactivate from today if duration has already passed.
                                                        reactivationDate = DateTime.Today;
                                                    }
                                                    // This one string is both passed to DetachLicense
                                                    // and written to the option file, so the next run
                                                    // parses it back through Convert.ToDateTime when
                                                    // comparing dates.
                                                    string formattedDateSessionId = string.Format(
                                                        CultureInfo.InvariantCulture,
                                                        "{0:dd-MMM-yyyy}",
                                                        reactivationDate);
                                                    // Products was cleared after the return, so the
                                                    // reactivation request carries only
                                                    // renewLicenseData.
                                                    session.Products.Add(renewLicenseData);
                                                    if (session.DetachLicense(formattedDateSessionId) != ErrorState.BrickFailedOnFirst)
                                                    {
                                                        // The appended text is "activationId duration date"
                                                        // followed by \n. It reuses the old duration and
                                                        // keeps the three-field layout that the parsing loop
                                                        // above expects.
                                                        AppendEntryToClientOptionFile(string.Format(
                                                            CultureInfo.CurrentCulture,
                                                            renewLicenseData.ActivationId+" "+ulicData.Duration + " " +formattedDateSessionId + "\n"));
                                                        CreateLogForAutoRenewal(string.Format(
                                                            CultureInfo.CurrentCulture,
                                                            "ReActivation passed during Auto Renewal:  {0} {1} {2}. Reactivation Date: {3}",
                                                            ls.DisplayName,
                                                            ulicData.ProductName + " " + ulicData.ProductVersion,
                                                            ulicData.ExpirationDate,
                                                            formattedDateSessionId));
                                                    }
                                                    else
                                                    {
                                                        // After a failed reactivation the session is emptied
                                                        // for the next license; the remaining licenses and
                                                        // servers are still processed.
                                                        session.ClearSessionState();
                                                        CreateLogForAutoRenewal(string.Format(
                                                            CultureInfo.CurrentCulture,
                                                            "ReActivation failed during Auto Renewal:  {0} {1} {2}. Please check License Manager log file for more details.",
                                                            ls.DisplayName,
                                                            ulicData.ProductName + " " + ulicData.ProductVersion,
                                                            ulicData.ExpirationDate));
                                                    }
                                                }
                                                else
                                                {
                                                    // A failed return leaves the client option file
                                                    // untouched, so the license keeps its line and is
                                                    // gathered again on a later run.
                                                    session.ClearSessionState();
                                                    CreateLogForAutoRenewal(string.Format(
                                                            CultureInfo.CurrentCulture,
                                                            "Return failed during Auto Renewal:  {0} {1} {2}. Please check License Manager log file for more details.",
                                                            ls.DisplayName,
                                                            ulicData.ProductName + " " + ulicData.ProductVersion,
                                                            ulicData.ExpirationDate));
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    CreateLogForAutoRenewal(string.Format(CultureInfo.CurrentCulture, "Read of Option File failed, Auto Renew will not happen for server: {0} {1}", ls.AddressName, ls.Port));
                                }
                            }
                            else
                                CreateLogForAutoRenewal(string.Format(CultureInfo.CurrentCulture, "Server is not available: {0} {1}", ls.AddressName, ls.Port));
                        }
                    }
                    else
                    {
                        // A file that fails the check is discarded: both the option file and any
                        // leftover temporary copy are deleted and a zero-length norriRo.opt is
                        // created in their place. Nothing is logged and no server is contacted.
                        File.Delete(lmLocalPath);
                        File.Delete(tmpPath);
                        File.AppendAllText(lmLocalPath, string.Empty);
                        return;
                    }
                }
                else
                {
                    CreateLogForAutoRenewal("Client option file does not exist.");
                }
            }
            catch (Exception exp)
            {
                // The message, inner exception and stack trace all go to the autorenew log, and
                // the exception is not rethrown.
                CreateLogForAutoRenewal("Failed to auto renew offline license:: " + exp.Message + "\n InnerException::" + exp.InnerException + "\n StackTrace::" + exp.StackTrace);
            }
        }

        /// <summary>
        /// Removes the returned license from option file.
        /// </summary>
        /// <param name="licenseData"> License data.</param>
        public static void RemoveReturnedLicenseFromOptionFile(LicenseData licenseData)
        {
            string rootFolder = Path.GetPathRoot(System.Reflection.Assembly.GetEntryAssembly().Location);

            string lmLocalPath = string.Format(
            CultureInfo.InvariantCulture,
                rootFolder + @"ProgramData\JaldeMex\License Manager\" + "norriRo.opt"
                    );

            string tmpPath = string.Format(
            CultureInfo.InvariantCulture,
                rootFolder + @"ProgramData\JaldeMex\License Manager\" + "norriRoTemp.opt"
                    );
            // This stays true only if no line of the file survives the removal, and it then
            // decides between deleting the task and writing the file back.
            bool removeTaskScheduler = true;
            if (File.Exists(lmLocalPath))
            {
                PhoneActivationMemory.DecompressFileFunction(lmLocalPath, tmpPath);
                List<string> content = File.ReadAllLines(tmpPath).ToList();
                File.Delete(tmpPath);
                // A file with no lines at all is left as it is, and the task is not touched.
                if (content.Count > 0)
                {
                    List<string> contentRemove = new List<string>();
                    foreach (string optContent in content)
                    {
                        if (!string.IsNullOrEmpty(optContent) && optContent.Split(' ').Length >= 2)
                        {
                            string activationId = optContent.Split(' ')[0];
                            // A line is removed only when its trimmed activation id and its
                            // expiration date, both normalised to dd-MMM-yyyy, match the given
                            // license. A date that Convert.ToDateTime cannot parse throws out of
                            // this method.
                            string contentExpirationDate = string.Format(
                            CultureInfo.InvariantCulture,
                                "{0:dd-MMM-yyyy}",
                                Convert.ToDateTime(optContent.Split(' ')[2]));
                            string licenseDataExpirationDate = string.Format(
                            CultureInfo.InvariantCulture,
                                "{0:dd-MMM-yyyy}",
                                Convert.ToDateTime(licenseData.ExpirationDate));
                            if (activationId.Trim() == licenseData.ActivationId.Trim()
                            && string.Equals(contentExpirationDate, licenseDataExpirationDate, StringComparison.InvariantCulture))
                            {
                                // Lines are collected by value, so the rewrite below drops every
                                // identical copy of a matching line.
                                contentRemove.Add(optContent);
                            }
                        }
                    }

                    // The compressed file is deleted first and rebuilt through tmpPath. Every kept
                    // line, including an empty one, is appended with \n, and any kept line is
                    // enough to preserve both the file and the task.
                    File.Delete(lmLocalPath);
                    foreach (string line in content)
                    {
                        if (!contentRemove.Contains(line))
                        {
                            File.AppendAllText(tmpPath, line + "\n");
                            removeTaskScheduler = false;
                        }
                    }

                    // When nothing was kept, the scheduled task is deleted and norriRo.opt stays
                    // deleted rather than being written back empty.
                    if (removeTaskScheduler)
                    {
                        RemoveTaskScheduler();
                    }
                    else
                    {
                        PhoneActivationMemory.CompressFileFunction(tmpPath, lmLocalPath);
                        File.Delete(tmpPath);
                    }
                }
            }
        }

        /// <summary>
        /// Remove the Task scheduler
        /// </summary>
        private static void RemoveTaskScheduler()
        {
            // TaskAutoRenew is deleted only if GetTask finds it, and the false argument means a
            // missing task would not throw either.
            using (TaskScheduler tService = new TaskScheduler())
            {
                if (tService.GetTask("TaskAutoRenew") != null)
                {
                    // Remove the auto renew task
                    tService.RootFolder.DeleteTask("TaskAutoRenew", false);
                }
            }
        }

        /// <summary>
        /// Appends entry to client option file.
        /// </summary>
        /// <param name="textToAppend">The text to append.</param>
        public static void AppendEntryToClientOptionFile(string textToAppend)
        {
            string rootFolder = Path.GetPathRoot(System.Reflection.Assembly.GetEntryAssembly().Location);

            string lmLocalPath = string.Format(
            CultureInfo.InvariantCulture,
                rootFolder + @"ProgramData\JaldeMex\License Manager\" + "norriRo.opt"
                    );

            string tmpPath = string.Format(
            CultureInfo.InvariantCulture,
                rootFolder + @"ProgramData\JaldeMex\License Manager\" + "norriRoTemp.opt"
                    );

            // All three cases end with a compressed norriRo.opt whose text ends with textToAppend.
            // An intact file is decompressed and appended to, a file failing
            // CheckFileIsCorruptedOrNot is replaced by the new text alone, and a missing file is
            // created from it.
            if (File.Exists(lmLocalPath))
            {
                if (CheckAndVerifyFileHelper.CheckFileIsCorruptedOrNot(lmLocalPath))
                {
                    if (File.Exists(lmLocalPath))
                    {
                        PhoneActivationMemory.DecompressFileFunction(lmLocalPath, tmpPath);
                    }

                    // textToAppend is written exactly as given, so the caller must supply the
                    // trailing newline that keeps entries on separate lines.
                    File.AppendAllText(tmpPath, textToAppend);
                    PhoneActivationMemory.CompressFileFunction(tmpPath, lmLocalPath);
                    // In every branch tmpPath is removed once compression has written lmLocalPath.
                    File.Delete(tmpPath);
                }
                else
                {
                    File.Delete(lmLocalPath);
                    File.AppendAllText(tmpPath, textToAppend);
                    PhoneActivationMemory.CompressFileFunction(tmpPath, lmLocalPath);
                    File.Delete(tmpPath);
                }
            }
            else
            {
                File.AppendAllText(tmpPath, textToAppend);
                PhoneActivationMemory.CompressFileFunction(tmpPath, lmLocalPath);
                File.Delete(tmpPath);
            }
        }

        /// <summary>
        /// Create log for auto renewal.
        /// </summary>
        /// <param name="logContent">The log content.</param>
        private static void CreateLogForAutoRenewal(string logContent)
        {
            // Create a log message with a timestamp.
            string timestamp = DateTime.Now.ToString("MM-dd-yyyy,HH:mm:ss:fff", CultureInfo.CurrentCulture);
            // Each entry starts with a newline and a space, then the timestamp in
            // MM-dd-yyyy,HH:mm:ss:fff form, the fixed tag "LM, INF, AutoRenewal" and the message.
            // Shown code only appends to this file in the user's temp folder.
            logContent = string.Format(CultureInfo.CurrentCulture, "\n {0}, LM, INF, AutoRenewal {1} ", timestamp, logContent);
            File.AppendAllText(PathToAutorenewLog, logContent);
        }

        /// <summary>
        /// Create the Task Schedule for auto renewal
        /// </summary>
        /// <param name="commandLineParam"> command line param.</param>
        public static void CreateTaskScheduler(string commandLineParam)
        {
            // The task is created only when LicenseManager.exe is in the application's base
            // directory; otherwise nothing happens.
            string path = AppDomain.CurrentDomain.BaseDirectory + "LicenseManager.exe";

            if (File.Exists(path))
            {
                using (TaskScheduler tService = new TaskScheduler())
                {
                    TaskDefinition tskDefAutoRenew;
                    // An existing TaskAutoRenew is left as it is, so passing a different
                    // commandLineParam in a later call does not change the registered arguments.
                    if (tService.GetTask("TaskAutoRenew") == null)
                    {
                        tskDefAutoRenew = tService.NewTask();
                        
                        // DailyTrigger(1) fires every day from 10:00 today and repeats every 4
                        // hours for 23 hours, which gives six runs a day: 10:00, 14:00, 18:00,
                        // 22:00, 02:00 and 06:00.
                        using (DailyTrigger mySchedule = new DailyTrigger(1)
                        {
                            StartBoundary = DateTime.Today.Add(new TimeSpan(10, 0, 0)),
                            Repetition = { Interval = TimeSpan.FromHours(4), Duration = new TimeSpan(23, 0, 0) },
                        })
                        {
                            // Enables the trigger.
                            mySchedule.Enabled = true;
                            // StartWhenAvailable lets the scheduler run a start that was missed,
                            // for example while the machine was off, as soon as it can.
                            tskDefAutoRenew.Settings.StartWhenAvailable = true;
                            tskDefAutoRenew.Triggers.Add(mySchedule);

                            using (var execAction = new Microsoft.Win32.TaskScheduler.ExecAction(path, null, null))
                            {
                                // The caller's parameter becomes the command-line arguments
                                // LicenseManager.exe receives each time the task runs.
                                execAction.Arguments = commandLineParam;
                                tskDefAutoRenew.Actions.Add(execAction);
                                // Register the task in the root folder
                                tService.RootFolder.RegisterTaskDefinition("TaskAutoRenew", tskDefAutoRenew);
                            }
                        }
                    }
                }
            }
        }
    }
}
