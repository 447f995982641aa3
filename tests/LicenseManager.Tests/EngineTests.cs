/*
 * Exercises the licence engine through SessionData: each test writes tab-separated licence lines
 * into the storage file with MainScreenTests.Seed, opens an interactive session, and checks what
 * the session's lists and its BrickInterface report. Storage written by one session is read back
 * by the next, so tests that span sessions keep the order seed, open, act, dispose, reopen.
 * Refusals from the back office are checked through the status callback, the deny-reason text and
 * the error text. A storage line with too few fields must fail the whole session rather than yield
 * a partial list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ActBrickDotNetWrapper;
using Xunit;

namespace JaldeMex.LicenseManager.Utility.Tests
{
    /// <summary>
    /// The licensing engine as the session reaches it: listing trusted storage, stored composite
    /// requests, and the back office that always refuses.
    /// </summary>
    public class EngineTests
    {
        /// <summary>
        /// Builds one storage line of thirteen tab-separated fields: record tag "L", fid, aid,
        /// "Product " plus fid, version "2.0", type, expiry, "1" or "0" for disabled, the bits
        /// value, the server chain, an empty field, "PN-" plus fid, and a trailing empty field.
        /// With the default bits of 7 a licence reads as trusted; the first test reads bits 5 back
        /// as UntrustedReason 5.
        /// </summary>
        private static string Licence(string fid, string aid, string type, string expiry = "permanent", bool disabled = false, int bits = 7, string chain = "")
        {
            return string.Join("\t", "L", fid, aid, "Product " + fid, "2.0", type, expiry, disabled ? "1" : "0",
                bits.ToString(), chain, "", "PN-" + fid, "");
        }

        /// <summary>
        /// An empty argument array gives a session with no command-line task, which is the
        /// interactive start.
        /// </summary>
        private static SessionData Interactive()
        {
            return new SessionData(new CommandLineClass(new string[0]));
        }

        /// <summary>
        /// Engine calls take a collection, so a single licence is wrapped in one.
        /// </summary>
        private static LicenseCollection Only(LicenseData license)
        {
            return new LicenseCollection { license };
        }

        [Fact]
        public void SessionListsLocalAndFloatingLicencesWithTheirStates()
        {
            // One licence per state. The trial's expiry is yesterday, so it should read as
            // Expired. The "Floating" type is expected in FloatingLicenses and never in
            // LocalLicenses.
            MainScreenTests.Seed(
                Licence("SC-1", "A1B2-C3D4-E5F6-0718", "Short Code"),
                Licence("TR-1", "", "Trial", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd")),
                Licence("DI-1", "B1B2-C3D4-E5F6-0718", "Any", disabled: true),
                Licence("UT-1", "C1B2-C3D4-E5F6-0718", "Any", bits: 5),
                Licence("FL-1", "D1B2-C3D4-E5F6-0718", "Floating", "2099-01-31", chain: "srv1:27000|srv2:27000"));
            using (var session = Interactive())
            {
                Assert.Equal(ErrorState.None, session.SessionStatus);
                // Local licences keep the seeded order, and FL-1 is absent because floating
                // licences are listed separately.
                Assert.Equal(new[] { "SC-1", "TR-1", "DI-1", "UT-1" }, session.LocalLicenses.Select(l => l.FulfillmentId).ToArray());
                Assert.Equal(
                    new[] { LicenseState.Enabled, LicenseState.Expired, LicenseState.Disabled, LicenseState.Untrusted },
                    session.LocalLicenses.Select(l => l.Status).ToArray());
                Assert.Equal(FulfillmentType.ShortCode, session.LocalLicenses[0].FulfillmentType);
                // Index 3 is UT-1, seeded with bits 5, and that value comes back as the reason.
                Assert.Equal(5, session.LocalLicenses[3].UntrustedReason);

                LicenseData floating = session.FloatingLicenses.Single();
                Assert.Equal("FL-1", floating.FulfillmentId);
                // Origin is the first entry of the "|"-separated chain, and ServerName is the part
                // before the colon: "srv1:27000|srv2:27000" gives "srv1:27000" and then "srv1".
                Assert.Equal("srv1:27000", floating.Origin);
                Assert.Equal("srv1", floating.ServerName);
            }
        }

        [Fact]
        public void ManyLicencesAreListedThroughTheBufferRetry()
        {
            // Twelve licences F1 to F12. The last must still sit at index 11, so a longer listing
            // neither drops nor reorders entries.
            MainScreenTests.Seed(Enumerable.Range(1, 12).Select(i => Licence("F" + i, "ACT-" + i, "Any")).ToArray());
            using (var session = Interactive())
            {
                Assert.Equal(12, session.LocalLicenses.Count);
                Assert.Equal("F12", session.LocalLicenses[11].FulfillmentId);
            }
        }

        [Fact]
        public void StoredReturnRequestIsFoundByTheNextSession()
        {
            MainScreenTests.Seed(Licence("RT-1", "E1B2-C3D4-E5F6-0718", "Any"), Licence("RT-2", "F1B2-C3D4-E5F6-0718", "Any"));
            // A random file name keeps runs from colliding over an existing request file.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            using (var session = Interactive())
            {
                // The request is created for both licences while the first session is open, and
                // that session is disposed before anything is checked.
                Assert.Equal(ErrorState.Success, session.BrickInterface.CreateReturnRequestFile(session.LocalLicenses, path));
            }

            Assert.True(File.Exists(path));

            // A fresh session must find the stored request in the engine's storage, since nothing
            // carries over from the first session.
            using (var session = Interactive())
            {
                LicenseData first = session.LocalLicenses[0];
                Assert.True(first.IsMemberOfStoredRequest);
                // The reference is "RETURN: " followed by the member fulfillment ids joined with
                // commas in collection order. Both members carry the same reference.
                Assert.Equal("RETURN: RT-1,RT-2", first.StoredReference);
                Assert.Equal(UtilityTask.Return, first.StoredTask);
                Assert.Equal(first.StoredReference, session.LocalLicenses[1].StoredReference);

                // Deleting the licence cancels its stored request too.
                Assert.Equal(ErrorState.Success, session.BrickInterface.DeleteFulfillments(Only(first)));
            }

            // A third session checks that the deletion persisted. Only RT-2 is left, and it is no
            // longer a member, because the cancelled request covered both licences.
            using (var session = Interactive())
            {
                LicenseData left = session.LocalLicenses.Single();
                Assert.Equal("RT-2", left.FulfillmentId);
                Assert.False(left.IsMemberOfStoredRequest);
            }
        }

        [Fact]
        public void BackOfficeRefusesAndGivesTheDenyText()
        {
            MainScreenTests.Seed(Licence("WB-1", "A9B2-C3D4-E5F6-0718", "Any"));
            using (var session = Interactive())
            {
                // Collects the deny value passed on every callback, so the reason can be read
                // after the send returns.
                var calls = new List<int>();
                BrickWrapperInterface brick = session.BrickInterface;
                // The return must be prepared successfully, so any refusal that follows comes from
                // the send.
                Assert.Equal(ErrorState.Success, brick.PrepareReturnRequest(Only(session.LocalLicenses[0])));
                // The callback receives the action, a status, a deny id and the product names,
                // while the send as a whole returns BrickFailed.
                Assert.Equal(ErrorState.BrickFailed, brick.SendAndProcessRequest((action, status, deny, names) =>
                {
                    Assert.Equal(EnumActionType.ActReturn, action);
                    // The status text is built from the names argument, so it contains the product
                    // name.
                    Assert.Contains("Product WB-1", brick.GetTransactionStatusText(action, status, names));
                    calls.Add(deny);
                }));

                // The deny text names its reason, and the refusal has an error text of its own.
                int reason = calls.Last(d => d != 0);
                // A deny text ends with its id in parentheses; for example, id 12 gives text
                // ending in "(12)".
                Assert.EndsWith("(" + reason + ")", brick.GetDenyReason(reason));
                // After the failure, WrapperResult maps to a specific error text rather than the
                // generic unknown-error resource.
                Assert.DoesNotContain(Properties.Resources.UnknownBrickError, brick.GetErrorText(brick.WrapperResult, false));

                // An id without a text of its own falls back to the generic text naming the id.
                Assert.Contains("4660", brick.GetDenyReason(4660));
                Assert.DoesNotContain(Properties.Resources.UnknownDenyReason, brick.GetDenyReason(4660));
            }

            // A response file is refused as well, and the refusals changed nothing in storage.
            string response = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            // The response claims the return was granted. Processing it must still fail, and no
            // local state may change.
            File.WriteAllText(response, "<Response><Action Type=\"Return\" FulfillmentId=\"WB-1\" Granted=\"true\"/></Response>");
            using (var session = Interactive())
            {
                int reason = 0;
                Assert.Equal(ErrorState.BrickFailed, session.BrickInterface.ProcessResponseFile(response, (a, s, d, n) => reason = d));
                Assert.EndsWith("(" + reason + ")", session.BrickInterface.GetDenyReason(reason));
                // The licence is still Enabled, so neither refusal returned it.
                Assert.Equal(LicenseState.Enabled, session.LocalLicenses.Single().Status);
            }
        }

        [Fact]
        public void DamagedStorageFailsTheSessionWithTheEngineText()
        {
            // A record with three fields where a full licence line has thirteen.
            MainScreenTests.Seed("L\tonly\tthree");
            using (var session = Interactive())
            {
                Assert.Equal(ErrorState.BrickFailed, session.SessionStatus);
                // The session keeps the engine's own message, which names trusted storage, and
                // lists no licences at all instead of a partial list.
                Assert.Contains("Trusted storage", session.StatusMessage);
                Assert.Empty(session.LocalLicenses);
            }
        }
    }
}
