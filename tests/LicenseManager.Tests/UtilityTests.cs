using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace JaldeMex.LicenseManager.Utility.Tests
{
    /// <summary>
    /// The program's static helpers as the session, command line, mail pages and auto-renew use them.
    /// </summary>
    public class UtilityTests
    {
        private static string Licence(string fid, string aid, string type)
        {
            return string.Join("\t", "L", fid, aid, "Product " + fid, "3.0", type, "permanent", "0", "7", "", "", "PN-" + fid, "");
        }

        private static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + extension);
        }

        [Fact]
        public void CommandLineLanguageIsReadByNameInAnyCaseAndAnUnknownNameThrows()
        {
            Assert.Equal(ToolLanguage.German, new CommandLineClass(new[] { "language=German" }).Language);
            Assert.Equal(ToolLanguage.Japanese, new CommandLineClass(new[] { "LANGUAGE=japanese" }).Language);
            Assert.ThrowsAny<Exception>(() => new CommandLineClass(new[] { "language=Klingon" }));
            Assert.ThrowsAny<Exception>(() => new CommandLineClass(new[] { "language=1031" }));
        }

        [Fact]
        public void EngineFulfillmentTextsConvertAndAnUnknownTextThrows()
        {
            // As the licence load converts the engine's text.
            TypeConverter converter = TypeDescriptor.GetConverter(FulfillmentType.Undefined);
            Assert.Equal(FulfillmentType.Server, converter.ConvertFrom("Floating"));
            Assert.Equal(FulfillmentType.FreeTool, converter.ConvertFrom("Free Tool"));
            Assert.Equal(FulfillmentType.ShortCode, converter.ConvertFrom("Short Code"));
            Assert.ThrowsAny<Exception>(() => converter.ConvertFrom("Borrowed Forever"));
        }

        [Fact]
        public void ClientOptionFileSurvivesCompressAndDecompressAsAutoRenewUsesIt()
        {
            string plain = TempFile(".opt");
            string packed = TempFile(".opt");
            File.AppendAllText(plain, "ACT-1 30 12-Jan-2031" + Environment.NewLine + "ACT-2 7 01-Feb-2031" + Environment.NewLine);
            PhoneActivationMemory.CompressFileFunction(plain, packed);
            File.Delete(plain);

            byte[] head = File.ReadAllBytes(packed).Take(2).ToArray();
            Assert.Equal(new byte[] { 0x1f, 0x8b }, head);

            PhoneActivationMemory.DecompressFileFunction(packed, plain);
            Assert.Equal(new[] { "ACT-1 30 12-Jan-2031", "ACT-2 7 01-Feb-2031" }, File.ReadAllLines(plain));
        }

        [Fact]
        public void RememberedPhoneActivationReplacesAnInvalidShortCodeId()
        {
            PhoneActivationMemory.Add(new PhoneActivationInfo { FulfillmentId = "PH-9", ActivationId = "PHONE-ACT-9", ActivationDate = DateTime.Now });
            PhoneActivationMemory.SaveList();
            MainScreenTests.Seed(Licence("PH-9", "pending", "Short Code"));
            try
            {
                using (var session = new SessionData(new CommandLineClass(new string[0])))
                {
                    Assert.Equal("PHONE-ACT-9", session.LocalLicenses.Single().ActivationId);
                }
            }
            finally
            {
                PhoneActivationMemory.DeleteInfo("PH-9");
                PhoneActivationMemory.SaveList();
            }

            Assert.Null(PhoneActivationMemory.GetInfo("PH-9"));
        }

        [Fact]
        public void MailFileHoldsRecipientSubjectAndActivationId()
        {
            MainScreenTests.Seed();
            using (var session = new SessionData(new CommandLineClass(new[] { "ACTIVATE", "Id=ACT-MAIL-1" })))
            {
                session.MailServiceCenter = "service@localhost";
                string path = TempFile(".txt");
                Assert.Equal(ErrorState.Success, UtilityMail.CreateMailFile(session, path));
                string text = File.ReadAllText(path);
                Assert.Contains("service@localhost", text);
                Assert.Contains(UtilityLiterals.MailSubjectActivationRequest, text);
                Assert.Contains("ACT-MAIL-1", text);

                string missingFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "mail.txt");
                Assert.NotEqual(ErrorState.Success, UtilityMail.CreateMailFile(session, missingFolder));
            }
        }

        [Fact]
        public void RegistrationReminderNamesTheNewActivationIds()
        {
            MainScreenTests.Seed();
            using (var session = new SessionData(new CommandLineClass(new string[0])))
            {
                MainScreenTests.Seed(Licence("NEW-1", "ACT-NEW-1", "Any"));
                session.BrickInterface.LoadLicenses();
                Assert.Single(session.UnregisteredLicenses);
                using (var w = new DialogWatcher(DialogResult.No))
                {
                    UtilityFunctions.ShowReminder(session, null);
                    Assert.Contains("ACT-NEW-1", w.AllText);
                }
            }
        }

        [Fact]
        public void IntegrityCheckRefusesAnUnsignedFile()
        {
            string path = TempFile(".dll");
            File.WriteAllBytes(path, new byte[] { 0x4d, 0x5a, 0, 0 });
            try
            {
                Assert.NotEqual(0, VerifySignedFile.GetTrustResult(path, false));
            }
            catch (DllNotFoundException)
            {
                // No wintrust.dll on this system: the check cannot pass either.
            }

            Assert.ThrowsAny<Exception>(() => VerifySignedFile.GetX509Certificate(path));
        }
    }
}
