/*
 * Tests unattended renewal of detached licences end to end. Each test seeds licence storage
 * through the MainScreenTests helpers and writes a compressed option file at a fixed path, then
 * runs the program's code and checks its log, the option file and the scheduled-task file. One
 * test hosts a WCF option-file reader to check how the reader port is found. The tests share fixed
 * file paths and the general settings, so what one leaves behind is visible to the others.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using WcfOptionfileReaderServiceLibrary;
using Xunit;

namespace JaldeMex.LicenseManager.Utility.Tests
{
    /// <summary>
    /// The unattended renewal of detached licences over a seeded storage, client option file
    /// (drive root of the entry program: "/" here) and configured licence server.
    /// </summary>
    public class AutoRenewTests
    {
        /// <summary>
        /// Must match the path the program reads. The third test checks the same file through the
        /// program's backslash form.
        /// </summary>
        private static string OptionFile => Path.Combine(Path.GetPathRoot(Assembly.GetEntryAssembly().Location), "ProgramData", "JaldeMex", "License Manager", "norriRo.opt");

        private static string Entry(string id, int days, int expiresIn)
        {
            // Entry("HALF", 10, 2) gives "ACT-HALF 10 " followed by today plus two days as
            // dd-MMM-yyyy. The invariant culture keeps the month abbreviation in English whatever
            // the machine locale is.
            return string.Format(CultureInfo.InvariantCulture, "ACT-{0} {1} {2:dd-MMM-yyyy}", id, days, DateTime.Today.AddDays(expiresIn));
        }

        private static void SeedOptionFile(params string[] lines)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(OptionFile));
            string plain = Path.GetTempFileName();
            // Lines are joined with "\n" plus a trailing newline, not Environment.NewLine.
            File.WriteAllText(plain, string.Join("\n", lines) + "\n");
            // The option file is stored compressed; the plain temporary copy exists only between
            // these calls.
            PhoneActivationMemory.CompressFileFunction(plain, OptionFile);
            File.Delete(plain);
        }

        private static string[] ReadOptionFile()
        {
            string plain = Path.GetTempFileName();
            // ReadAllLines drops the empty piece after the trailing newline, so the result
            // compares equal to the array that was seeded.
            PhoneActivationMemory.DecompressFileFunction(OptionFile, plain);
            string[] lines = File.ReadAllLines(plain);
            File.Delete(plain);
            return lines;
        }

        [Fact]
        public void AutoRenewLogsLicencesPastHalfTimeAndTheRefusingServer()
        {
            // HALF has 2 of its 10 days left (8 used, past the half of 5); FRESH has 25 of 30 left
            // (5 used, under 15). Only HALF should be logged.
            MainScreenTests.Seed(
                MainScreenTests.Licence("HALF", "Floating", MainScreenTests.Day(2), chain: "localhost:27010"),
                MainScreenTests.Licence("FRESH", "Floating", MainScreenTests.Day(25), chain: "localhost:27010"));
            SeedOptionFile(Entry("HALF", 10, 2), Entry("FRESH", 30, 25));
            Settings.General.AddServer("localhost:27010");
            // Deleting the log first means the assertions see only this run's output.
            File.Delete(AutoRenewOfflineLicense.PathToAutorenewLog);

            using (var session = new SessionData(new CommandLineClass(new[] { UtilityLiterals.AutoRenewOfflineLicenses })))
            {
                Assert.True(session.CommandLine.AutoRenewAlreadytakenOfflineLicenses);
                AutoRenewOfflineLicense.AutoRenewAlreadyTakenofflineLicenses(session);
            }

            string log = File.ReadAllText(AutoRenewOfflineLicense.PathToAutorenewLog);
            Assert.Contains("License ACT-HALF , product: Product HALF1.0", log);
            Assert.DoesNotContain("ACT-FRESH", log);
            // Nothing listens on 27010, so the server is logged as unavailable, no failure is
            // logged, and the option file comes back unchanged.
            Assert.Contains("Server is not available: localhost 27010", log);
            Assert.DoesNotContain("Failed to auto renew", log);
            Assert.Equal(new[] { Entry("HALF", 10, 2), Entry("FRESH", 30, 25) }, ReadOptionFile());
            File.Delete(OptionFile);
        }

        /// <summary>The option-file reader service of a licence server.</summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        public class Reader : IOptFileReader
        {
            /// <summary>
            /// Returns fixed text so the test can compare it with what the helper reports.
            /// InstanceContextMode.Single is required because ServiceHost is handed an instance,
            /// which WCF allows only for singleton services.
            /// </summary>
            public string ReadOptFile()
            {
                return "INCLUDE f ACTIVATION_ID ACT-HALF #AllowAutomaticRenewal";
            }
        }

        [Fact]
        public void OptionFileIsReadFromTheFirstReaderPortThatAnswers()
        {
            // Nothing listens on the first reader port; the service answers on the next one.
            using (var host = new ServiceHost(new Reader(), new Uri("http://localhost:27013/OptFileReaderService")))
            {
                // An empty relative address puts the endpoint at the base address on port 27013.
                host.AddServiceEndpoint(typeof(IOptFileReader), new BasicHttpBinding(), string.Empty);
                host.Open();
                // Only the host name is passed; the helper itself finds the port that answers.
                OptionFileReaderResult result = OptionFileReadHelper.ReadOptionFileContent("localhost");
                Assert.True(result.IsOptionFileReadSuccessful);
                Assert.Equal(new Reader().ReadOptFile(), result.OptionFileContent);
            }
        }

        /// <summary>
        /// Static, so DoCallBack can run it in the other domain without carrying an instance
        /// across.
        /// </summary>
        private static void RegisterTask()
        {
            AutoRenewOfflineLicense.CreateTaskScheduler(UtilityLiterals.AutoRenewOfflineLicenses);
        }

        [Fact]
        public void StartupRegistersTheTaskAndRemovingTheLastEntryDeletesIt()
        {
            MainScreenTests.Seed(MainScreenTests.Licence("ONE", "Floating", MainScreenTests.Day(5), chain: "localhost:27010"));
            SeedOptionFile(Entry("ONE", 7, 5));
            // Path.Combine throws ArgumentNullException if LM_TASK_FOLDER is not set.
            string task = Path.Combine(Environment.GetEnvironmentVariable("LM_TASK_FOLDER"), "TaskAutoRenew.task");

            // As Main does after the integrity check, with its backslash path.
            string drive = Path.GetPathRoot(Assembly.GetEntryAssembly().Location);
            // Plain concatenation works because GetPathRoot returns the root with its trailing
            // separator.
            Assert.True(File.Exists(drive + @"ProgramData\JaldeMex\License Manager\norriRo.opt"));
            // The program's folder is the base directory, as in the program's own domain.
            string folder = Path.GetDirectoryName(typeof(SessionData).Assembly.Location) + Path.DirectorySeparatorChar;
            // Inside this domain the base directory is the program's folder, which is the folder
            // the Program= line is asserted to contain.
            AppDomain program = AppDomain.CreateDomain("program", null, new AppDomainSetup { ApplicationBase = folder });
            program.DoCallBack(RegisterTask);
            AppDomain.Unload(program);
            string text = File.ReadAllText(task);
            Assert.Contains("Program=" + folder + "LicenseManager.exe", text);
            Assert.Contains("Arguments=AutoRenewOfflineLicenses", text);

            using (var session = new SessionData(new CommandLineClass(new string[0])))
            {
                // Single() throws unless exactly one floating licence was read. Removing ONE's
                // entry empties the option file, after which the task file must be gone.
                AutoRenewOfflineLicense.RemoveReturnedLicenseFromOptionFile(session.FloatingLicenses.Single());
            }

            Assert.False(File.Exists(task));
        }
    }
}
