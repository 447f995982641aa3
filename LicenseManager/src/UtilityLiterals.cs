/*
 * Holds the shared literals of the license manager: registry key templates and value names, file
 * and resource names, composite format templates, regular-expression patterns, display labels for
 * enum-like values, timing values, a list of relative DLL paths and hex-encoded public keys.
 * Plaintext is the only method, and it turns escaped newline sequences from stored text into real
 * line breaks. Most members are const, so their values are compiled into every caller. Several are
 * templates whose {n} placeholders callers fill with string.Format. A few are built from
 * DaemonName at compile time. The one piece of mutable state is LMDllNameList, a public static
 * List created when the class is first used.
 */
namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.Collections.Generic;

    public static class UtilityLiterals
    {
        /// <summary>
        /// Gets its result with one Replace, so text without the sequence comes back with the same
        /// content. A null argument throws NullReferenceException, because Replace is called on it.
        /// Other escapes such as a backslash followed by t are left as typed.
        /// </summary>
        public static string Plaintext(string resource)
        {
            // The pattern is a verbatim string, so it is the two characters backslash and n, not a
            // newline. Stored text reading "Line1\nLine2" with those literal characters comes back
            // as two lines.
            return resource.Replace(@"\n", "\n");
        }

        public const string ManagerName = "License Manager";
        public const string OtherToolName = "Floating License Manager";
        public const string ManagerDeterminant = "02.10";
        /// <summary>
        /// Both ports are strings, so a caller that needs a number must parse them, for example
        /// "27010" to 27010.
        /// </summary>
        public const string DefaultServerPort = "27010";
        public const string DefaultServerPortal = "8090";
        public const string Vendor = "JaldeMex";
        public const string FnoServerUriProdUrl = "https://www.vendor.example";
        public const string CompanyLink = "https://vendor.example";
        public const string IdmsLink = "https://update.vendor.example/download/SystemConsistency/SWLic/LM_latest_version/setup_License_Manager_latest_sfx.exe";
        public const string CompanyPath = "JaldeMex License";
        public const string CompanySharedPath = "JaldeMex Shared";
        public const string CorporatePath = "CorporateLicenses";
        public const string TaskAutoRenew = "TaskAutoRenew";
        public const string ExplorerCommand = "Explorer";
        public const string EulaLink = @"EULA\index.html";
        /// <summary>
        /// The caller fills {0}, so formatting with "en" gives EULA\EULA.en.rtf. In
        /// HttpsConfigHelpName below, {0} is a folder segment instead.
        /// </summary>
        public const string EulaName = @"EULA\EULA.{0}.rtf";
        public const string HttpsConfigHelpName = @"Help\{0}\Enable_Https_For_Lmadmin.pdf";
        public const string HelpFileName = "LicenseManager.chm";
        public const string LogHeaderInfo = "INF";
        public const string LogHeaderErr = "ERR";
        public const string MailSubjectActivationRequest = "Activation Request";
        public const string MailSubjectReturnRequest = "Return Request";
        public const string MailSubjectRepairRequest = "Repair Request";
        public const string MailSubjectUpdateRequest = "Update Request";
        /// <summary>
        /// These are dot-separated resource names, not file-system paths.
        /// </summary>
        public const string DropFileIcon = @"Resources.DropFile.ico";
        public const string DragFileIcon = @"Resources.DragFile.ico";
        public const string MailContentFile = "MailContent.txt";
        public const string ActivationRequestFile = "ActivationRequest.xml";
        public const string AnyRequestFile = "Request.xml";
        public const string ReturnRequestFile = "ReturnRequest.xml";
        public const string RepairRequestFile = "RepairRequest.xml";
        public const string UpdateRequestFile = "UpdateRequest.xml";
        public const string ResponseFile = "responseXML.xml";
        public const string Localhost = "localhost";
        public const string AttributeName = "name";
        public const string AttributeLicense = "license";
        public const string AttributeNamePort = "port";
        public const string NodeNameServer = "webServer";
        public const string NodeNameDaemons = "vendorDaemons";
        public const string DaemonName = "galvaza";
        /// <summary>
        /// Names built from DaemonName follow it when it changes. LicenseGalvaza, the client
        /// option file paths and the Tools library names spell the daemon name out in full, so they
        /// would not change with it.
        /// </summary>
        public const string DaemonLicense = DaemonName + ".lic";
        /// <summary>
        /// Verbatim strings keep no escapes, so any line breaks must come from the arguments.
        /// MailBody takes {0} to {3} and FreeToolMailBody takes {0} to {6}. Both end with a
        /// trailing space.
        /// </summary>
        public const string MailBody = @"MAKE SURE TO ADD THE ATTACHMENT!!{0}Activation ID(s):{1}{2}{3} ";
        public const string FreeToolMailBody = @"MAKE SURE TO ADD THE ATTACHMENT!!{0}Activation ID:{1}{2}{3}{4}Email Address:{5}{6} ";
        /// <summary>
        /// The template itself applies no URI escaping. Any space, &amp; or ? inside the address,
        /// subject, body or attachment value reaches the mailto URI unchanged.
        /// </summary>
        public const string MailCommand = @"mailto:{0}?subject={1}&body={2}&attachment={3}";
        /// <summary>
        /// {0} is the host and {1} the port. The query ends with an empty selected= parameter.
        /// </summary>
        public const string AdminPage = @"http://{0}:{1}/dashboard?licenseTab=floating&vendor=mvsn&admin=systeminfo&selected=";
        /// <summary>
        /// This path is relative, with no drive or root. AdminSignArgument holds two switches in
        /// one string, as a single argument line.
        /// </summary>
        public const string AdminSignCommand = @"FLEXnet Publisher License Server Manager\lmadmin";
        public const string LicenseAdministrator = "FLEXnet Publisher License Server Manager";
        public const int MaxLength = 5;
        public const string AutoRenewOfflineLicenses = "AutoRenewOfflineLicenses";
        public const string LicenseGalvaza = @"licenses\galvaza";
        public const string VendorDaemonOptFile = DaemonName + ".opt";
        /// <summary>
        /// The leading space and # are part of the text. ActivationExpiryDays ends with a space, so
        /// a number appended directly stays separated, as in "ACTIVATION_EXPIRY_DAYS 30".
        /// </summary>
        public const string AllowAutoRenewal = " #AllowAutomaticRenewal";
        public const string ActivationExpiryDays = "ACTIVATION_EXPIRY_DAYS ";
        public const string AdminSignArgument = "-nolic -noweb";
        public const string AdminConfigFile = @"FLEXnet Publisher License Server Manager\conf\server.xml";
        public const string ButtonCellName = "ButtonCell";
        public const string PermanentLicense = "permanent";
        /// <summary>
        /// X8 renders an int as eight uppercase hex digits, zero-padded. For example, 255 gives
        /// "Action000000FF", and -1 gives "ActionFFFFFFFF" because negative values show their
        /// two's-complement bits.
        /// </summary>
        public const string ResourceNameAction = "Action{0:X8}";
        public const string ResourceNameStatus = "Status{0:X8}";
        public const string ResourceNameError = "Error{0:X8}";
        public const string ResourceNameReason = "DenyReason{0:X8}";
        /// <summary>
        /// d2 pads to at least two digits without truncating. For example, 3 gives
        /// "InvalidSelection03" and 123 gives "InvalidSelection123".
        /// </summary>
        public const string ResourceNameSelection = "InvalidSelection{0:d2}";
        public const string ResourceNameUntrusted = "TooltipUntrusted{0:d2}";
        public const string ResourceNameUntrustedFree = "TooltipUntrustedFree{0:d2}";
        public const string ResourceNameUntrustedTrial = "TooltipUntrustedTrial{0:d2}";
        /// <summary>
        /// Each language name is written in its own language. All but English, Deutsch and Italiano
        /// contain non-ASCII characters.
        /// </summary>
        public const string LanguageEnglish = "English";
        public const string LanguageTurkish = "Türkçe";
        public const string LanguageRussian = "русский";
        public const string LanguageKorean = "한국어";
        public const string LanguageFrench = "Français";
        public const string LanguageGerman = "Deutsch";
        public const string LanguageSpanish = "Español";
        public const string LanguageItalian = "Italiano";
        public const string LanguagePortuguese = "Português";
        public const string LanguageChinese = "中文";
        public const string LanguageJapanese = "日本語";
        /// <summary>
        /// Registry key paths carry no hive. The hive is chosen where they are opened. The Entry
        /// constants name values under these keys.
        /// </summary>
        public const string KeyGeneralSettings = @"Software\JaldeMex\Common\License";
        /// <summary>
        /// The query fixes lang=en, so this constant does not follow the chosen interface language.
        /// </summary>
        public const string RegistrationLinkQrCode = "https://identity-uat.vendor.example/identity/userregistrationwork?app=OneLicensing&lang=en";
        public const string EntrySmtpServer = "SMTPServerName";
        public const string EntrySmtpPort = "SMTPServerPort";
        public const string EntryLicenseServers = "LicenseServers";
        public const string EntryLicensePortals = "LicensePortals";
        public const string EntryDonglePaths = "DonglePaths";
        /// <summary>
        /// Placeholders are filled in order. For example, formatting KeyToolPath with "A" and "B"
        /// gives a path ending in \A\B\Install.
        /// </summary>
        public const string KeyDeterminant = @"Software\JaldeMex\{0}";
        public const string EntryDeterminant = "determinant";
        public const string KeyToolPath = @"Software\JaldeMex\{0}\{1}\Install";
        public const string EntryInstallPath = "Path";
        public const string KeyUserCommon = @"Software\JaldeMex\Common\InstallRoot";
        public const string EntryMailAddress = "Email";
        public const string KeyUserSettings = @"Software\JaldeMex\{0}\Settings";
        public const string EntryHideTrial = "HideTrial";
        public const string EntryHideInvalid = "HideInvalid";
        public const string EntryServiceCenterAddress = "SRCmail";
        public const string EntryRequestPath = "RequestXmlPath";
        public const string EntryResponsePath = "ResponseXmlPath";
        public const string EntryMailDataPath = "MailDataPath";
        /// <summary>
        /// KeyUserLanguage takes two placeholders, like KeyToolPath. EntryLanguageId names the
        /// value read under it.
        /// </summary>
        public const string KeyUserLanguage = @"Software\JaldeMex\{0}\{1}\Language\Preferred";
        public const string EntryLanguageId = "LCID";
        /// <summary>
        /// Unlike the keys above, this path has no placeholders and sits under a different
        /// top-level folder.
        /// </summary>
        public const string KeyFlexNetSettings = @"Software\FNPlm\License Server\lmadminZallanex";
        public const string FlexNetService = "lmadminzallanex";
        public const string SEOFRservice = "seOFRservice";
        public const string EntryFlexNetConfig = "config";
        public const string EntryTestRegistrationCenterMailAddress = "TestSRCMailAddress";
        public const string EntryServerUri = "FNOServerURI";
        public const string EntryWebPortal = "WebPortal";
        public const string KeyToolVersion = @"Software\JaldeMex\{0}\{1}";
        public const string EntryVersion = "Version";
        /// <summary>
        /// Formatting PendingFormatNext with an earlier result as {0} appends a comma and a new
        /// pair. For example, "2 Return" formatted with "1" and "Repair" becomes "2 Return, 1
        /// Repair".
        /// </summary>
        public const string PendingFormatFirst = "{0} {1}";
        public const string PendingFormatNext = "{0}, {1} {2}";

        /// <summary>
        /// These are display texts for enum-like values. They are compared as ordinary strings, so
        /// a change in case or spacing makes them different values.
        /// </summary>
        public const string EnumUndefined = "Undefined";
        public const string FulfillTypeAny = "Any";
        public const string FulfillTypeFloating = "Floating";
        public const string FulfillTypeFreeTool = "Free Tool";
        public const string FulfillTypeHybrid = "Hybrid";
        public const string FulfillTypeOther = "Publisher Activation";
        public const string FulfillTypeShortCode = "Short Code";
        public const string FulfillTypeTrial = "Trial";
        public const string LicenseTypeLimited = "Limited";
        public const string LicenseTypePermanent = "Permanent";
        public const string MethodTypeMail = "By Mail";
        public const string MethodTypeWebPortal = "By Web Portal";
        public const string MethodTypePhone = "By Phone";
        public const string MethodTypeMobile = "By Mobile";
        public const string MethodTypeWeb = "By Web";
        public const string StateActive = "Active";
        public const string StateBorrowed = "Borrowed";
        public const string StateDisabled = "Disabled";
        public const string StateEnabled = "Enabled";
        public const string StateExpired = "Expired";
        public const string StateUntrusted = "Untrusted";
        public const string StateUntrustedFree = "Untrusted Free";
        /// <summary>
        /// These are plain int codes, used as given.
        /// </summary>
        public const int ReturnDeny = 7466;
        public const int ReinstallDeny = 7552;
        public const int RepairDeny = 7248;
        public const string ReadTime = "Reread time";
        /// <summary>
        /// Matches three letters, two digits, four digits, then hour, minute and second of one or
        /// two digits each, separated by colons. The pattern has no anchors, so it also matches
        /// inside a longer line.
        /// </summary>
        public const string DatePattern = "[a-zA-Z]{3} [0-9]{2} [0-9]{4} [0-9]{1,2}:[0-9]{1,2}:[0-9]{1,2}";
        /// <summary>
        /// Adds a three-letter token before the month-style token and requires the "Reread time: "
        /// prefix. That prefix is typed out here, not built from ReadTime, so changing ReadTime
        /// leaves this pattern unchanged.
        /// </summary>
        public const string RereadLinePattern = "Reread time: [a-zA-Z]{3} [a-zA-Z]{3} [0-9]{2} [0-9]{4} [0-9]{1,2}:[0-9]{1,2}:[0-9]{1,2}";
        /// <summary>
        /// The ratio is 30000 / 1000 = 30, so a loop that steps by the step value up to the maximum
        /// runs at most 30 steps.
        /// </summary>
        public const int MaxDelayForVendorDaemonReread = 30000;
        public const int StepDelayForDaemonReread = 1000;
        public const string VendorDaemonLogFile = DaemonName + ".log";
        /// <summary>
        /// The caller's value goes in just before ".log", so formatting with "_1" gives
        /// "galvaza_1.log". The two templates below work the same way.
        /// </summary>
        public const string VendorDaemonLogTemplateFile = DaemonName + "{0}.log";
        public const string LicenseAdministratorLogTemplateFile = "lmadmin{0}.log";
        public const string ReadOptFileLogTemplateFile = "readOpt{0}.log";

        /// <summary>
        /// Used as given; a length test against it counts characters, not bytes.
        /// </summary>
        public const int PartNumberLength = 14;
        public const string OwnerUnknown = "Unknown";
        public const string DeliveryTypePrinted = "Printed";

        public const string LogsDirectory = "logs";

        /// <summary>
        /// Matches runs of characters outside 0x00 to 0x7F. Used with Regex.Replace and an empty
        /// replacement, it turns "Türkçe" into "Trke".
        /// </summary>
        public const string FilterUnicodePattern = @"[^\u0000-\u007F]+";

        /// <summary>
        /// The field is neither readonly nor a read-only collection, so both the reference and the
        /// contents can change at run time. Paths are relative with backslash separators. Verbatim
        /// and regular literals here give identical values, because none of them contains an
        /// escape.
        /// </summary>
        public static List<string> LMDllNameList = new List<string>
        {
            // Bricks
            "ActBrick.dll",
            "ActBrickX.dll",
            "Aspose.BarCode.dll",
            "FnpCommsSoap.dll",
            "Microsoft.Win32.TaskScheduler.dll",
            "SEActBrick.dll",
            "SEIDCheck.dll",

            // Webview2 and Libraries
            @"Microsoft.Web.WebView2.Core.dll",
            @"Microsoft.Web.WebView2.WinForms.dll",
            @"Microsoft.Web.WebView2.Wpf.dll",
            "Newtonsoft.Json.dll",
            "RestSharp.dll",
            @"runtimes\win-x86\native\WebView2Loader.dll",

            "WcfServiceLibrary.dll",

            // Languages
            @"MUI\Brick\de\LMBrickRes.dll",
            @"MUI\Brick\en\LMBrickRes.dll",
            @"MUI\Brick\es\LMBrickRes.dll",
            @"MUI\Brick\fr\LMBrickRes.dll",
            @"MUI\Brick\it\LMBrickRes.dll",
            @"MUI\Brick\ja\LMBrickRes.dll",
            @"MUI\Brick\ko\LMBrickRes.dll",
            @"MUI\Brick\pt\LMBrickRes.dll",
            @"MUI\Brick\ru\LMBrickRes.dll",
            @"MUI\Brick\tr\LMBrickRes.dll",
            @"MUI\Brick\zh\LMBrickRes.dll",
            @"MUI\de\LicenseManager.resources.dll",
            @"MUI\es\LicenseManager.resources.dll",
            @"MUI\fr\LicenseManager.resources.dll",
            @"MUI\it\LicenseManager.resources.dll",
            @"MUI\ja\LicenseManager.resources.dll",
            @"MUI\ko\LicenseManager.resources.dll",
            @"MUI\pt-BR\LicenseManager.resources.dll",
            @"MUI\ru\LicenseManager.resources.dll",
            @"MUI\tr\LicenseManager.resources.dll",
            @"MUI\zh-Hans\LicenseManager.resources.dll",

            // FlexNet tools
            @"Tools\tsactdiags_galvaza_app_libFNP.dll",
            @"Tools\tsactdiags_galvaza_svr_libFNP.dll"
        };

        /// <summary>
        /// The path begins with ProgramData and has no drive or leading separator, so it is
        /// relative. It must be combined with a root before it names a file. The temporary variant
        /// below differs only by the Temp suffix in the file name.
        /// </summary>
        public const string PathToClientOptionFile = @"ProgramData\JaldeMex\License Manager\galvazaClient.opt";

        // The IDCheck PublicKeyBlob
        public const string IDCheckPublicKey = "3082010a0282010100b0157bbfadd94167b011358f6b81747e22681a58401377c935488bbb08003206d9d4e4678934133015144392a3fcccc23eb5360dae05ec512ffa82526701516e300213ae67b8671c934f2b1d92f967eeb03014974b47a1e0fbe5ec130e4fe3d511dbbfad75bbdaf6e082e38a8a40d02f39e410a516fb9a146327f3cb3e0e9bb4dcd0d938ab8b403b4158b325aeef2d2cc242ef589db1e03e12c878993cf682831215763dd8f05810968591058cdeadd51afe3f57de3f16ef5f9dbcff40054c298608de13de3b7d90c63701b08123e4e1907052ef8fe1b84e54da866bf98c686c5c836421b98016f7c549cfaee17795ad1d4f85b3bf69ec9cb08347b639dcee0d0203010001";

        /// <summary>
        /// Keys are held as hex text rather than bytes, so any byte-level use needs a hex parse
        /// first.
        /// </summary>
        public const string SESigProdPublicKey = "3082010a0282010100b0157bbfadd94167b011358f6b81747e22681a58401377c935488bbb08003206d9d4e4678934133015144392a3fcccc23eb5360dae05ec512ffa82526701516e300213ae67b8671c934f2b1d92f967eeb03014974b47a1e0fbe5ec130e4fe3d511dbbfad75bbdaf6e082e38a8a40d02f39e410a516fb9a146327f3cb3e0e9bb4dcd0d938ab8b403b4158b325aeef2d2cc242ef589db1e03e12c878993cf682831215763dd8f05810968591058cdeadd51afe3f57de3f16ef5f9dbcff40054c298608de13de3b7d90c63701b08123e4e1907052ef8fe1b84e54da866bf98c686c5c836421b98016f7c549cfaee17795ad1d4f85b3bf69ec9cb08347b639dcee0d0203010001";

        public const string MSSigProdPublicKey = "3082010a0282010100b3d1ddb83dabbe63be48692c0781d1faabd22b7efd4adf0d9d46411fcc41890beddb338d38b50759089b7815b834b51f1dfccc68e33bed184d96a3cd88344a8428651b5687a841d201a4011ab9abd142c6233abed58bea42e7cc1980457ead2c735d1476f5aa4f4463c243d04eee1b8e0dfbcd2605f4e706c52f6e1a73cc75644cd1384eb1851c0e632809a25179bb0b501a4c9985e471461726b71218069435dd308e1c08a44a20383f806d65bfed33d93a5f89722323e346bbf0411721cda9d3a9561df7b985e810eee18895200f1bacc3ce3863364cc4eb7ffe1a8a8953ee902dacdb2f9ff2dbb64350011826891b6f7d3903e74ea7ddf40a34daaf706f590203010001";

        public const string NewtonSigProdPublicKey = "3082010a0282010100b8deee1d7970ebdc49883b6ebed684986dbe5b8b5cc2ab9c2d48fbc5ff835b99938aa21ae2e494675ba9044426a4d9e31d5ea22af3330cb8ccb233448603279282fee8706f872e463b22a91bf4f7347c57e9b50ddc94c4c706540ff0a95c7221df59f7292b61351957c99a1dfb9856b82f77509c7335c5ed47b898477f71e68231e0811dab4c725edf4f7252aefd5e91f43ec58e5971f5a2a54e0fe19cfa0c285df93fb93132fe542da812bf71ce26429aef46e2baabfceb6e70044f47340f52e4b5cd14c93666e521613c4b935a98c79f267be354e9552fa03b2accbc7e1974c0925eabd6449e0ccb2439ee1f5debe80a43e6d411591ddebc3261fab48b8c2d0203010001";

        public const string RestSharpSigProdPublicKey = "3082010a0282010100b0157bbfadd94167b011358f6b81747e22681a58401377c935488bbb08003206d9d4e4678934133015144392a3fcccc23eb5360dae05ec512ffa82526701516e300213ae67b8671c934f2b1d92f967eeb03014974b47a1e0fbe5ec130e4fe3d511dbbfad75bbdaf6e082e38a8a40d02f39e410a516fb9a146327f3cb3e0e9bb4dcd0d938ab8b403b4158b325aeef2d2cc242ef589db1e03e12c878993cf682831215763dd8f05810968591058cdeadd51afe3f57de3f16ef5f9dbcff40054c298608de13de3b7d90c63701b08123e4e1907052ef8fe1b84e54da866bf98c686c5c836421b98016f7c549cfaee17795ad1d4f85b3bf69ec9cb08347b639dcee0d0203010001";

        // The FNP Public Key
        public const string FNPPublicKey = "3082018a0282018100b522c2c68f345f7b2cd5be340143317fdd40049394d251a6c94c447ed98b93c770111d5c6f45ceea0bd7b73b4be1210b6197e428c9071d1bd7ed6d7e24bad496b24d4907f8fd27fca3e510904570c16ae04c47c19e5b31be561e5c66f6f080d8695056c669022addb037c6c31e4e48e3eb90cd676df89e7560e2a863398c5efa821b05ef749434e5c9b2c3e159ce7535c8d62c95bc7549baae99cf043e1714138752a3aaf6ac2b3760a1045fe1144c527d2b6baebeb09d062e58563ba1c32add1006d1ab0e6713ec5a6a48d13d4064f7c736f2bea0ae9d049879f54d14512c93389fe7245c2717dbbeec5f8b67959b88a78c3d2a00429746e7fa6543a2a8a4bbd7c0d446dc74c38ed2534e434211c92d420110be7c74e1c3f70ce619232b907327bee821aeb3e8e5fd5d9488f2c2f27fe4b97e297730f61799dfc77e62717c38988bf863dfa8047c762c7cc5372a908040973274ce4d139208bf88c1f1d501875ce45b0f1ca232c88921683ecb634f02629ddd11593756d6420af4689b4753690203010001";

        // The BarCode Library Public Key
        public const string BarCodePublicKey = "3082020a0282020100d3719883e922edf3762563d7b28ef887fc6cde8a5a1dabd9b2dcd38209f6649921670b644053d2b07a9262e3ee14ab9975c691e151ef7fa6e6f878cfc8c79204c899e9eb6060beae5c7cd148c6a07dc9e8a77b1aa3a1c99d42a149b63abc87a0b1fececa40a16371d0af13f902338f8307d893f67a0c4216692cbd8ce942467e5eab7ba9b0e51d98f56fb35f05c7a13f8f603e97785ee2cedbacf530bdb76622b7c432fe0c61585bb7c08bd442ebe023b754508e28da7ea5a9e17f8b99d7e98495b1409a4dd8c6f264403b9372336071340b34b6df2dfb514a58a9f734887351dba5f91fc62bbd58cea5b305ff39cec6f70568cf69d3e543c08ea008a8575037f4391a2ec84ce17594be9da51ad2c734b4a19c6e342f33a2699b7970e00d1b53e5e0a99cd46023a47e73f6aaabadff5f3534b6b0b701251e531d480f46aa8c3de27fb22312e673818f8c7bafdc4ff2b007d169b39fc1253e50784cb2be45351cb5b84fe32efeca98dfb58bb8e12e3f80e0545114dad503904289de44ca25ebdc12f15a7c258739517e3b6a275505042e04aa946f10830ecea9cdc1b68677ce47057cbd0ab2f3a749ad4ee7f1e46837bcc6c916107200d2d5f2a010e14874c694ac786e76fd1d5b4e0004ed7ec7191d87d92a687f1d0da0854a28e1b265e9435f92b257e7bc61c9c87f30fc0b17cdee072480801fe8cf2da3dfeed2eb6f56ed050203010001";

        public const string PathToClientOptionFileTemporary = @"ProgramData\JaldeMex\License Manager\galvazaClientTemp.opt";
        /// <summary>
        /// The file name contains a space, so it needs quoting when passed on a command line.
        /// </summary>
        public const string LogFileNameForAutoRenewal = @"License Manager_reg_AutoRenew.log";

        /// <summary>
        /// This is the standard form-encoding media type, so a body sent with it is name=value
        /// pairs joined by &amp;. CacheControl is the standard no-cache directive.
        /// </summary>
        public const string ContentType = @"application/x-www-form-urlencoded";
        public const string CacheControl = @"no-cache";
    }
}
