/*
 * Checks SessionData without any window: the page sequence it derives from Task and Method, the
 * lookups the command-line path relies on, and how a failed request file is reported and cleared.
 * Each test seeds storage first, because the session loads licences when it is constructed.
 * Sequence is recomputed whenever Task or Method changes, so assertions can follow each assignment
 * directly.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace JaldeMex.LicenseManager.Utility.Tests
{
    /// <summary>
    /// The session as Main creates it after the integrity check: wizard sequence, command-line
    /// checks, request files and the exit comparison, over a seeded engine storage.
    /// </summary>
    public class SessionTests
    {
        /// <summary>
        /// Every licence is type Any, permanent, trust 7, with server chain localhost:27010; only
        /// the ids and the disabled flag vary.
        /// </summary>
        private static string Licence(string fulfillmentId, string activationId, bool disabled = false)
        {
            return string.Join("\t", "L", fulfillmentId, activationId, "Product " + fulfillmentId, "1.0", "Any", "permanent",
                disabled ? "1" : "0", "7", "localhost:27010", "", "PN-" + fulfillmentId, "");
        }

        /// <summary>
        /// Compares the whole Sequence list in order, so an extra or missing page fails.
        /// </summary>
        private static void AssertPages(SessionData session, params DialogId[] pages)
        {
            Assert.Equal(pages.ToList(), session.Sequence);
        }

        private static SessionData Interactive()
        {
            return new SessionData(new CommandLineClass(new string[0]));
        }

        [Fact]
        public void InteractiveSequenceFollowsTaskAndMethod()
        {
            MainScreenTests.Seed();
            using (var session = Interactive())
            {
                Assert.Equal(ErrorState.None, session.SessionStatus);
                // With neither task nor method chosen, only the Task and Method pages exist.
                AssertPages(session, DialogId.Task, DialogId.Method);

                session.Task = UtilityTask.Return;
                session.Method = ActivationMethod.ByPortal;
                AssertPages(session, DialogId.Task, DialogId.Method, DialogId.ProductList, DialogId.XmlLocation, DialogId.Instruction, DialogId.Email, DialogId.Finish);

                session.Task = UtilityTask.Update;
                session.Method = ActivationMethod.ByPhone;
                // Update by phone has no ProductList page and ends with the Complete and
                // CompleteUpdate pages.
                AssertPages(session, DialogId.Task, DialogId.Method, DialogId.IdPhone, DialogId.Instruction, DialogId.Complete, DialogId.CompleteUpdate);

                session.Method = ActivationMethod.ByMail;
                AssertPages(session, DialogId.Task, DialogId.Method, DialogId.ProductList, DialogId.Server, DialogId.Instruction, DialogId.Finish);

                // Setting Task to Complete resets Method to ByPortal, even though it was ByMail
                // just before, and drops the Method page.
                session.Task = UtilityTask.Complete;
                Assert.Equal(ActivationMethod.ByPortal, session.Method);
                AssertPages(session, DialogId.Task, DialogId.Complete, DialogId.Finish);
            }
        }

        [Fact]
        public void CommandLineFindsActivatedAndUnfinishedReturn()
        {
            MainScreenTests.Seed(Licence("F1", "ACT-1"), Licence("F2", "ACT-2", true));
            // The arguments "ACTIVATE" and "Id=ACT-2" make ActivationIds[0] equal "ACT-2".
            var cmd = new CommandLineClass(new[] { "ACTIVATE", "Id=ACT-2" });
            using (var session = new SessionData(cmd))
            {
                // The checks of Program: an id found locally, then its state via SelectedProduct.
                Assert.True(session.IsThisLicenseActivatedBefore(cmd.ActivationIds[0]));
                // Finding the id also makes its licence the SelectedProduct: F2, which was seeded
                // as disabled.
                Assert.Equal("F2", session.SelectedProduct.FulfillmentId);
                Assert.True(session.IsThisDisabledLicense(session.SelectedProduct.ActivationId));

                // ACT-1 is found locally as well, but it is not disabled.
                Assert.True(session.IsThisLicenseActivatedBefore("ACT-1"));
                Assert.False(session.IsThisDisabledLicense("ACT-1"));
            }
        }

        [Fact]
        public void FailedRequestFileReportsBrickText()
        {
            MainScreenTests.Seed(Licence("F8", "ACT-8"));
            using (var session = Interactive())
            {
                // A repair of the one seeded licence.
                session.Task = UtilityTask.Repair;
                session.Products.Add(session.LocalLicenses[0]);

                // The random directory and its "missing" subfolder are never created, so writing
                // the request file fails.
                string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "missing", "RepairRequest.xml");
                Assert.NotEqual(ErrorState.Success, session.CreateRequestXml(path, false));
                // The failure is recorded as BrickFailed with a message, and no request or file
                // name is kept.
                Assert.Equal(ErrorState.BrickFailed, session.SessionStatus);
                Assert.False(string.IsNullOrEmpty(session.StatusMessage));
                Assert.False(session.RequestCreated);
                Assert.Equal(string.Empty, session.RequestFile);

                // ClearSessionState puts the status back to None so the retry starts clean.
                session.ClearSessionState();
                Assert.Equal(ErrorState.None, session.SessionStatus);

                // A retry after the failure really writes the file, and the exit reload still
                // finds the licence.
                path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
                Assert.Equal(ErrorState.Success, session.CreateRequestXml(path, false));
                Assert.True(File.Exists(path));
                // The reload at exit still finds the single licence, so the repair request left
                // storage intact.
                Assert.Single(session.LicensesAtExit);
                File.Delete(path);
            }
        }
    }
}
