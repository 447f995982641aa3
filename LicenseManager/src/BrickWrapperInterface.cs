/*
 * Wraps a native licensing library, called the brick here, for a license-management tool. It reads
 * installed licenses and queries license servers. It builds activation, return, update and repair
 * requests, then stores and sends them or saves them to XML, and it also runs short-code exchanges
 * and detachable floating-license operations. A static kernel object decides whether the library
 * is loaded, and each instance lazily creates its own wrapper through one of two getters, only one
 * of which runs ActInitialize. Most brick calls write their status into WrapperResult, and most
 * public methods only reach the brick while that value equals ErrorState.Success, so one failure
 * makes later operations on the same instance skip the library until WrapperResult is assigned
 * again.
 */
namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using System.Globalization;
    using System.ComponentModel;
    using ActBrickDotNetWrapper;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using JaldeMex.LicenseManager.Utility.Properties;
    using System.Text.RegularExpressions;
    using SEFNOIdChecker;
    using System.Collections;

    /// <summary>
    /// Provides an interface to the required functionality of the 
    /// Dases brick wrapper
    /// </summary>
    public class BrickWrapperInterface : IDisposable
    {

        // CommonLoadBrick only in once instance
        /// <summary>
        /// Instance property to handle CommonLoadBrick.
        /// </summary>
        /// <remarks>This class instance should be disposed at last. The last class instance alive decides when ActDeinitilize needs to be called. 
        /// CommonLoadBrick class decides to call it or not</remarks>
        private static CommonLoadBrick m_kernel;

        /// <summary>
        /// ActBrickWrapper
        /// </summary>
        private ActBrickWrapper brickWrapper; 
        
        /// <summary>
        /// Stores the result of the last wrapper action that was taken
        /// </summary> 
        private int wrapperResult;

        /// <summary>
        /// Stores the result of the ActCTGetStoredRequests action that was taken
        /// </summary> 
        private int storedRequestResult;

        /// <summary>
        /// All the local licenses found on the local system
        /// </summary>
        private LicenseCollection localLicenses;

        /// <summary>
        /// All the floating licenses found on the local system
        /// </summary>
        private LicenseCollection floatingLicenses;

        /// <summary>
        /// All the hybrid licenses found on the server
        /// </summary>
        private LicenseCollection serverHybridLicenses;

        /// <summary>
        /// All the local licenses found on the server
        /// </summary>
        private LicenseCollection serverLicenses;

        /// <summary>
        /// Tool language
        /// </summary>
        private ToolLanguage toolLanguage = ToolLanguage.English;

        /// <summary>
        /// Initializes a new instance of the <see cref="BrickWrapperInterface"/> class.
        /// </summary>
        /// <param name="language">Language</param>
        public BrickWrapperInterface(ToolLanguage language)
        {
            // Only the language is stored here. No brick work happens until a getter first needs
            // the wrapper, so constructing the object cannot fail on library loading.
            this.toolLanguage = language;
        }

        /// <summary>
        /// Gets the brick wrapper property
        /// </summary>
        private ActBrickWrapper BrickWrapper
        {
            // Creates and initializes the wrapper on first use. If the kernel reports it is not
            // initialized, no wrapper is created and null is returned, which is why callers test
            // the result for null. The brickWrapper field is shared with BrickWrapperTemp, so if
            // that getter ran first the field is already set and ActInitialize is never called
            // from here for this instance.
            get
            {
                if (this.brickWrapper is null)
                {
                    Program.CreateProgressLog("Brick initialization started", "INF");
                    // The kernel is static, so the first instance in the process to reach this
                    // line creates it and every later instance reuses the same object.
                    if (m_kernel is null)
                        m_kernel = new CommonLoadBrick(false);

                    // When the native libraries did not load, the wrapper stays null and
                    // WrapperResult keeps whatever value it already had.
                    if (m_kernel.IsInitialized)
                    {
                        // The local only supplies the uint type to the type converter; its
                        // starting value of 0 is replaced by the converted tool language.
                        uint language = 0;
                        // Transform the Tool Language Enum to an uint value
                        language = (uint)TypeDescriptor.GetConverter(language).ConvertTo(this.toolLanguage, language.GetType());

                        // Create the new BrickWrapper object
                        this.brickWrapper = new ActBrickWrapper("License Manager", "02.10", language);
                        // Initialize the brick
                        this.WrapperResult = (int)this.brickWrapper.ActInitialize();
                    }
                }
                // This log line runs on every access, not only the first. It reports from
                // WrapperResult, which by then may hold the status of a later brick call rather
                // than that of ActInitialize.
                Program.CreateProgressLog(WrapperResult == (int)ErrorState.Success ? "ActBrick initialized successfully" : "Failed to initialize ActBrick", "INF");
                // Return the instance
                return this.brickWrapper;
            }
        }

        // To access the CT library without initializing the brick
        private ActBrickWrapper BrickWrapperTemp
        {
            // Follows the same lazy creation as BrickWrapper but skips ActInitialize and logging.
            // The email check and the URI and timeout getters use it, so reading them does not
            // initialize the brick.
            get
            {
                if (this.brickWrapper is null)
                {
                    if (m_kernel is null)
                        m_kernel = new CommonLoadBrick(false);

                    // If the kernel is not initialized the field stays null, and every caller of
                    // this getter then falls back to an empty string, zero or NoMailAddress.
                    if (m_kernel.IsInitialized)
                    {
                        uint language = 0;
                        // Transform the Tool Language Enum to an uint value
                        language = (uint)TypeDescriptor.GetConverter(language).ConvertTo(this.toolLanguage, language.GetType());

                        // Create the new BrickWrapper object
                        this.brickWrapper = new ActBrickWrapper("License Manager", "02.10", language);
                    }
                }
                // Return the instance
                return this.brickWrapper;
            }
        } 

        /// <summary>
        /// Gets the result of the last wrapper action that was taken
        /// </summary>
        public int WrapperResult
        {
            // Holds the status of the most recent brick call as an int. Methods compare it with
            // (int)ErrorState.Success both before a call, as a gate, and after it, to decide what
            // to return.
            get
            {
                return this.wrapperResult;
            }
            set
            {
                // Assigning here changes what the next Success gate in the other methods sees, so
                // a stored failure can be replaced from outside the class.
                this.wrapperResult = value;
            }
        }

        /// <summary>
        /// Gets the result of the last ActCTGetStoredRequests action that was taken
        /// </summary>
        public int StoredRequestResult
        {
            // Kept apart from WrapperResult, so querying stored requests in GetAllLicenses and
            // CancelStoredRequest does not change the gate the other methods test.
            get
            {
                return this.storedRequestResult;
            }
            set
            {
                this.storedRequestResult = value;
            }
        }


        /// <summary>
        /// Gets a value indicating whether the der ct libraries are loaded
        /// </summary>
        public bool LibraryLoaded
        {
            get
            {
                // Creates the shared kernel on demand, just as the wrapper getters do, so reading
                // this property is enough to attempt loading the libraries.
                if (m_kernel is null)
                    m_kernel = new CommonLoadBrick(false);
                return m_kernel.IsInitialized;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the system is a recognized virtual machine
        /// </summary>
        public bool IsRecognizedVM
        {
            get
            {
                // Reads the brickWrapper field directly rather than a getter, so a wrapper must
                // already exist from an earlier member that created one.
                bool isRecognizedVM = false;
                EnumHypervisorType enumHypervisorType = new EnumHypervisorType();
                // The hypervisor type is filled by the call but only the boolean flag is returned.
                brickWrapper.ActIsRecognizedVM(ref isRecognizedVM, ref enumHypervisorType);
                return isRecognizedVM;
            }
        }

        /// <summary>
        /// Gets the local licenses collection
        /// </summary>
        public LicenseCollection LocalLicenses
        {
            get
            {
                // The first access triggers LoadLicenses, which fills both the local and the
                // floating collections, so it also populates FloatingLicenses.
                if (this.localLicenses is null)
                {
                    this.LoadLicenses();
                }
                return this.localLicenses;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the local licenses have been loaded
        /// </summary>
        public bool LocalLicensesLoaded
        {
            get
            {
                // Reports true once LoadLicenses has run at least once, even if that load failed
                // and left the collection empty.
                bool loaded = true;
                if (this.localLicenses is null)
                {
                    loaded = false;
                }

                return loaded;
            }
        }

        /// <summary>
        /// Gets the floating licenses collection
        /// </summary>
        public LicenseCollection FloatingLicenses
        {
            get
            {
                // Shares the lazy load with LocalLicenses, so reading either property first loads
                // both.
                if (this.floatingLicenses is null)
                {
                    this.LoadLicenses();
                }

                return this.floatingLicenses;
            }
        }

        /// <summary>
        /// Gets the server hybrid licenses collection
        /// </summary>
        public LicenseCollection ServerHybridLicenses
        {
            get
            {
                // Unlike the local collections, this is not loaded on access. The getter only
                // creates an empty collection, and GetHybridLicensesFromServer refills the same
                // instance.
                if (this.serverHybridLicenses is null)
                {
                    this.serverHybridLicenses = new LicenseCollection();
                }

                return this.serverHybridLicenses;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the floating licenses have been loaded
        /// </summary>
        public bool FloatingLicensesLoaded
        {
            get
            {
                // The check is on null only, so a failed load still counts as loaded.
                bool loaded = true;
                if (this.floatingLicenses is null)
                {
                    loaded = false;
                }

                return loaded;
            }
        }

        /// <summary>
        /// Gets the server license collection
        /// </summary>
        public LicenseCollection ServerLicenses
        {
            get
            {
                // On first access this creates an empty collection and returns it.
                if (this.serverLicenses is null)
                {
                    this.serverLicenses = new LicenseCollection();
                }
                return this.serverLicenses;
            }
        }

        /// <summary>
        /// SPKT09575248 the new link fetched from CT lib based on enumaration
        /// </summary>
        /// <param name="enumType">Enumeration - Type of the web link</param>       
        public string GetWebPortalWithEnumeration(EnumSwLicUriType enumType)
        {
            // The string starts empty and is passed by ref, so if the brick leaves it unset the
            // caller receives an empty string. This path goes through BrickWrapper and therefore
            // initializes the brick.
            string uriString = string.Empty;
            this.BrickWrapper.ActGetSwLicPortalUri(ref uriString, enumType);
            return uriString;
        }

        /// <summary>
        /// CYB06332759P1 - Email check using CT library (IsValidEmailCheck function)       
        /// </summary>
        /// <param name="email">email identifier for external server communication - Activation send and server Activation</param>
        /// <returns>ErrorState</returns>
        public ErrorState IsValidEmailAddressCheck(string email)
        {
            ErrorState errorState = ErrorState.Success;
            // Removes every run of characters outside the 0 to 127 ASCII range before validation.
            // An accented letter is dropped rather than rejected, and an input made only of such
            // characters becomes empty. Regex.Replace throws ArgumentNullException for null input,
            // so callers must pass a string.
            email = Regex.Replace(email, "[^\\u0000-\\u007F]+", string.Empty);
            // An address that is empty after stripping and a missing wrapper both lead to
            // NoMailAddress. The uninitialized wrapper is used, so checking an address does not
            // run ActInitialize.
            if (this.BrickWrapperTemp != null && !string.IsNullOrEmpty(email))
            {
                // The value is trimmed only here, so an input of spaces passes the empty test
                // above and reaches the brick as an empty string.
                errorState = this.BrickWrapperTemp.ActIsValidEmailAddress(email.Trim()) ? ErrorState.Success : ErrorState.InvalidMail;
            }
            else
            {
                // A missing wrapper also lands here, so a library that failed to load shows up as
                // a missing address, not as a brick failure.
                errorState = ErrorState.NoMailAddress;
            }

            return errorState;
        }           

        /// <summary>
        /// Gets the links from the CT library
        /// </summary>
        /// <param name="jonasServices">Jonas services link which is an input in activation request</param>
        /// <returns>ErrorState</returns>
        public string JonasServices
        {
            get
            {
                // Returns an empty string when the library is not loaded. It does not test
                // WrapperResult, so it works even after earlier failures.
                string jonasServices = string.Empty;                
                if (this.BrickWrapperTemp != null)
                {
                    // The brick fills the string by ref and the call's status is not read, so a
                    // failed lookup also yields the empty default.
                    this.BrickWrapperTemp.ActGetJonasServicesUri(ref jonasServices);
                }

                return jonasServices;
            }
        }

        /// <summary>
        /// Gets the links from the CT library
        /// </summary>
        /// <param name="FnoServerUri">FNO server link</param>
        /// <returns>ErrorState</returns>
        public string FnoServerUri
        {
            get
            {
                // Follows the same pattern as JonasServices: it uses the uninitialized wrapper,
                // returns an empty default, and ignores the call status.
                string FnoServerUri = string.Empty;
                if (this.BrickWrapperTemp != null)
                {
                    this.BrickWrapperTemp.ActGetFNOServerUri(ref FnoServerUri);
                }

                return FnoServerUri;
            }
        }

        /// <summary>
        /// Gets the timeout from the CT library
        /// </summary>
        /// <param name="CheckConnectivityTimeout">Checking connectivity whether proxy is required or not</param>
        /// <returns>ErrorState</returns>
        public int CheckConnectivityTimeout
        {
            get
            {
                // The brick reports the timeout as unsigned, and 0 is returned when there is no
                // wrapper. The cast to int turns values above int.MaxValue negative in an
                // unchecked context.
                uint CheckConnectivityTimeout = 0;
                if (this.BrickWrapperTemp != null)
                {
                    this.BrickWrapperTemp.ActGetCheckConnectivityTimeout(ref CheckConnectivityTimeout);
                }

                return (int)CheckConnectivityTimeout;
            }
        }

        /// <summary>
        /// Check the server to ensure it's running
        /// </summary>
        /// <param name="serverAddress">Server address</param>
        /// <returns>true if running, otherwise false</returns>
        public bool CheckServerStatus(string serverAddress)
        {
            // Compares the raw unsigned brick status with Success, so any other value, including
            // an unreachable server, gives false. BrickWrapper is used without a null test, so the
            // kernel must be loaded.
            return (uint)ErrorState.Success == this.BrickWrapper.ActCheckLicenseServerConnection(serverAddress);
        }

        /// <summary>
        /// Loads the local and floating licenses from the brick
        /// </summary>
        /// <returns>Error state</returns> 
        public ErrorState LoadLicenses()
        {
            ErrorState retValue = ErrorState.Success;

            // The collections are reused and cleared, not replaced, so any caller holding a
            // reference from LocalLicenses or FloatingLicenses sees the new contents.
            if (this.localLicenses is null)
            {
                this.localLicenses = new LicenseCollection();
            }

            this.localLicenses.Clear();

            if (this.floatingLicenses is null)
            {
                this.floatingLicenses = new LicenseCollection();
            }

            this.floatingLicenses.Clear();

            // GetAllLicenses leaves its final status in WrapperResult, and that value alone
            // decides success. On failure the partial result it returns is ignored.
            LicenseCollection licenses = this.GetAllLicenses();
            if (this.WrapperResult == (int)ErrorState.Success)
            {
                foreach (LicenseData license in licenses)
                {
                    // Partition rule: only FulfillmentType.Server goes to the floating list. Every
                    // other type, such as Trial, FreeTool, CorporateTrial or ShortCode, is treated
                    // as local.
                    if (license.FulfillmentType == FulfillmentType.Server)
                    {
                        this.floatingLicenses.Add(license);
                    }
                    else
                    {
                        this.localLicenses.Add(license);
                    }
                }
            }
            else
            {
                // On failure both collections are left empty but non-null, so LocalLicensesLoaded
                // and FloatingLicensesLoaded still report true.
                retValue = ErrorState.BrickFailed;
            }

            return retValue;
        }

        /// <summary>
        /// Gets the Hybrid licenses collection from the specified server
        /// </summary>
        /// <param name="strServerName">Server name</param>
        /// <param name="strServerPort">Server port</param>
        /// <returns>Error state</returns>
        public ErrorState GetHybridLicensesFromServer(string strServerName, string strServerPort)
        {
            ErrorState retValue = ErrorState.Success;

            // The server query is made first, and its collection replaces the hybrid list only
            // when the status test below passes.
            LicenseCollection licensesOfServer = this.GetAllHybridLicensesFromServer(strServerName, strServerPort);

            if (this.WrapperResult == (int)ErrorState.Success)
            {
                // The existing collection instance is refilled with the server result through
                // ClearAndInitialize, so holders of ServerHybridLicenses keep a valid reference.
                this.ServerHybridLicenses.ClearAndInitialize(licensesOfServer);
            }
            else
            {
                retValue = ErrorState.BrickFailed;
            }

            return retValue;
        }

        /// <summary>
        /// Gets all the hybrid licenses on the server
        /// </summary>
        /// <returns>Collection of licenses</returns>
        public LicenseCollection GetAllHybridLicensesFromServer(string strServerName, string strServerPort)
        {
            // Starts empty and stays empty when there is no wrapper or when the server query
            // fails.
            LicenseCollection licenses = new LicenseCollection();

            uint uiResult = 0;
            if (this.BrickWrapper != null)
            {
                if (uiResult == (uint)ErrorState.Success)
                {
                    // Starts with room for ten entries. The brick writes the count it needs or
                    // filled back into uiSize through the ref parameter.
                    uint uiSize = 10;

                    ActBrickDotNetWrapper.TSLicenseInfo[] infos = new ActBrickDotNetWrapper.TSLicenseInfo[uiSize];
                    uiResult = this.BrickWrapper.ActGetServerTSLicenseInfo(ref infos, ref uiSize, strServerName, strServerPort);

                    // Only one retry is made, with an array sized to the count just reported. If
                    // the server's list grows between the two calls, the second status is not
                    // Success and nothing is returned.
                    if ((int)uiResult == -2147480573)
                    {
                        // Try again with a larger result buffer
                        infos = new ActBrickDotNetWrapper.TSLicenseInfo[uiSize];
                        uiResult = this.BrickWrapper.ActGetServerTSLicenseInfo(ref infos, ref uiSize, strServerName, strServerPort);
                    }

                    if (uiResult == (uint)ErrorState.Success)
                    {
                        // Trims the array to the count the brick reported. For example, 10 slots
                        // with 3 filled becomes a length of 3, so empty trailing entries are not
                        // read.
                        Array.Resize(ref infos, (int)uiSize);
                        IDictionary<string, int> copyNumberMap = new Dictionary<string, int>();

                        foreach (var info in infos)
                        {
                            // Only entries with a positive HybridCount become licenses. The others
                            // are skipped without being counted.
                            if (info.HybridCount > 0)
                            {
                                // Numbers the copies of each product name in order. Names X, X, Y
                                // become copy numbers 1, 2 and 1. The dictionary uses the default
                                // case-sensitive string comparison, so names that differ only in
                                // case count separately.
                                int previousCount = 0;
                                if (copyNumberMap.TryGetValue(info.ProductName, out previousCount))
                                {
                                    copyNumberMap[info.ProductName] = previousCount + 1;
                                }
                                else
                                {
                                    copyNumberMap.Add(info.ProductName, 1);
                                }

                                var license = new LicenseData
                                {
                                    ProductName = (info.ProductName),
                                    ProductVersion = (info.ProductVersion),
                                    ActivationId = info.ActivationId,
                                    SameproductCopyNumber = copyNumberMap[info.ProductName],
                                };

                                licenses.Add(license);
                            }
                        }
                    }
                }
            }

            return licenses;
        }

        /// <summary>
        /// Fetches the hybrid licenses on the server
        /// </summary>
        /// <returns>True if Fetched, Else false</returns>
        public bool FetchHybridLicensesFromServer(string strServerName, string strServerPort)
        {
            // Runs the same ten-then-retry server query as GetAllHybridLicensesFromServer. Unlike
            // that method it does not filter on HybridCount, and only the final status leaves the
            // method.
            LicenseCollection licenses = new LicenseCollection();
            uint uiResult = 0;
            if (this.BrickWrapper != null)
            {
                if (uiResult == (uint)ErrorState.Success)
                {
                    uint uiSize = 10;
                    // Parallel.Invoke with a single action runs it and blocks until it finishes,
                    // so uiResult is final when the return statement reads it.
                    Parallel.Invoke(() =>
                    {
                        ActBrickDotNetWrapper.TSLicenseInfo[] infos = new ActBrickDotNetWrapper.TSLicenseInfo[uiSize];
                        uiResult = this.BrickWrapper.ActGetServerTSLicenseInfo(ref infos, ref uiSize, strServerName, strServerPort);
                        if ((int)uiResult == -2147480573)
                        {
                            // Try again with a larger result buffer
                            infos = new ActBrickDotNetWrapper.TSLicenseInfo[uiSize];
                            uiResult = this.BrickWrapper.ActGetServerTSLicenseInfo(ref infos, ref uiSize, strServerName, strServerPort);
                        }

                        if (uiResult == (uint)ErrorState.Success)
                        {
                            // Trims to the reported count before iterating, as in the hybrid query
                            // above.
                            Array.Resize(ref infos, (int)uiSize);

                            foreach (var info in infos)
                            {
                                var license = new LicenseData
                                 {
                                     ProductName = info.ProductName,
                                     ProductVersion = info.ProductVersion,
                                     ActivationId = info.ActivationId,
                                 };

                                licenses.Add(license);
                            }
                        }
                    });
                }
            }

            // Only true or false comes back. A missing wrapper leaves uiResult at its initial
            // value, so the result then depends on what ErrorState.Success equals.
            return uiResult == (uint)ErrorState.Success;
        }

        /// <summary>
        /// Gets license information from the brick
        /// </summary>
        /// <returns>License collection</returns>
        private LicenseCollection GetAllLicenses()
        {
            // Returns an empty collection when the wrapper is missing or the gate is closed. In
            // that case WrapperResult is left unchanged, and LoadLicenses reads it.
            LicenseCollection licenses = new LicenseCollection();
            Collection<StoredRequest> storedRequests = new Collection<StoredRequest>();
            if (this.BrickWrapper != null && this.WrapperResult == (int)ErrorState.Success)
            {
                string version = string.Empty;

                // The status of the version query becomes the gate for the steps that follow, so a
                // failing version query stops the license read.
                this.WrapperResult = (int)this.BrickWrapper.ActGetBrickVersion(ref version);


                uint size = 10;
                ActBrickDotNetWrapper.CTStoredRequestInfo[] storedRequestInfos = new ActBrickDotNetWrapper.CTStoredRequestInfo[size];
                // The stored-request list uses the same ten-then-retry pattern, but keeps its
                // status in StoredRequestResult so the main gate is not touched.
                this.StoredRequestResult = (int)this.BrickWrapper.ActCTGetStoredRequests(ref storedRequestInfos, ref size);
                if (this.StoredRequestResult == -2147480064)
                {
                    // Try again with a larger result buffer
                    storedRequestInfos = new ActBrickDotNetWrapper.CTStoredRequestInfo[size];
                    this.StoredRequestResult = (int)this.BrickWrapper.ActCTGetStoredRequests(ref storedRequestInfos, ref size);
                }

                if (this.WrapperResult == (int)ErrorState.Success)
                {
                    // Loops over the count the brick wrote back into size. BrickHelper turns each
                    // raw entry into StoredRequest items collected in storedRequests, which the
                    // license loop below uses.
                    for (int i = 0; i < size; i++)
                    {
                        BrickHelper.ProcessStoreRequestResult(storedRequests, storedRequestInfos[i]);
                    }
                }

                if (this.WrapperResult == (int)ErrorState.Success)
                {
                    uint uiSize = 10;

                    ActBrickDotNetWrapper.TSLicenseInfo[] infos = new ActBrickDotNetWrapper.TSLicenseInfo[uiSize];
                    // The installed license list uses the same ten-entry start and single retry,
                    // with its status stored in WrapperResult.
                    this.WrapperResult = (int)this.BrickWrapper.ActGetTSLicenseInfo(ref infos, ref uiSize);

                    if (this.WrapperResult == -2147480573)
                    {
                        // Try again with a larger result buffer
                        infos = new ActBrickDotNetWrapper.TSLicenseInfo[uiSize];
                        this.WrapperResult = (int)this.BrickWrapper.ActGetTSLicenseInfo(ref infos, ref uiSize);
                    }

                    if (this.WrapperResult == (int)ErrorState.Success)
                    {
                        // Iterates over the reported count without resizing the array, so only
                        // filled slots are read.
                        for (int i = 0; i < uiSize; i++)
                        {
                            LicenseData license = this.CreateLicenseDataFromTSLicenseInfo(infos[i]);

                            // Free tool and trial do not get an activation ID from the license service
                            if (license.FulfillmentType == FulfillmentType.Trial)
                            {
                                // This runs after CreateLicenseDataFromTSLicenseInfo, so for
                                // trials it also overrides any ID that method took from
                                // ActivationDispreadId or phone-activation memory.
                                license.ActivationId = string.Empty;
                            }

                            // Map the stored request reference numbers
                            foreach (var storeRequest in storedRequests)
                            {
                                // Stored requests are tried in order until one marks the license
                                // as a member. Later requests are not checked, so each license
                                // maps to at most the first matching stored request.
                                BrickHelper.MapFulfillmentIdsWithStoredRequest(license, storeRequest);
                                if (license.IsMemberOfStoredRequest)
                                {
                                    break;
                                }
                            }

                            // Every reported entry is added, whether it matched a stored request
                            // or not.
                            licenses.Add(license);
                        }
                    }
                }
            }

            return licenses;
        }

        /// <summary>
        /// Create license data from TSLicenseInfo
        /// </summary>
        /// <param name="licenseInfo">TSLicense info object</param>
        /// <returns>License data object</returns>
        private LicenseData CreateLicenseDataFromTSLicenseInfo(ActBrickDotNetWrapper.TSLicenseInfo licenseInfo)
        {
            var license = new LicenseData
            {
                ProductName = (licenseInfo.ProductName),
                ProductVersion = (licenseInfo.ProductVersion),
                ActivationId = licenseInfo.ActivationId
            };

            // ActivationDispreadId replaces ActivationId only when it is non-empty, its first
            // character is not NUL, and the original ID is not a free-tool ID. Otherwise the
            // original ID is kept.
            if (!string.IsNullOrEmpty(licenseInfo.ActivationDispreadId) &&
                !BrickUtilities.IsFreeToolId(license.ActivationId) &&
                licenseInfo.ActivationDispreadId.ToCharArray()[0] != '\0')
            {
                license.ActivationId = licenseInfo.ActivationDispreadId;
            }

            // The raw fulfillment type from the brick is converted through the type converter for
            // FulfillmentType. No try surrounds ConvertFrom, so a value it cannot convert throws
            // out of the method.
            var converter = TypeDescriptor.GetConverter(license.FulfillmentType);
            if (converter != null)
            {
                license.FulfillmentType = (FulfillmentType)converter.ConvertFrom(licenseInfo.FulfillmentType);
            }

            // We already filter out the UnregisteredTool but we also need to detect the cases when itla was registered
            // as a hasp local license, in this case its activation id will be empty and we want to set the fulfillment
            // type to FreeTool to enable the re-activation process.
            if (license.FulfillmentType != FulfillmentType.Trial && BrickUtilities.IsFreeToolId(license.ActivationId))
            {
                // For example, a license of any type other than Trial whose ID passes IsFreeToolId
                // becomes FreeTool, while a Trial keeps its type even with such an ID.
                license.FulfillmentType = FulfillmentType.FreeTool;
            }

            // A Trial with a non-empty company name becomes CorporateTrial. This runs after the
            // free-tool rule, so it only sees licenses still typed Trial.
            if (license.FulfillmentType == FulfillmentType.Trial && !string.IsNullOrEmpty(licenseInfo.CorporateLicenseCompany))
            {
                license.FulfillmentType = FulfillmentType.CorporateTrial;
            }

            // FulfillmentId is set before the ShortCode branch, which uses it as the key for the
            // ASR file and the phone-activation lookup.
            license.FulfillmentId = licenseInfo.FulfillmentId;

            if (license.FulfillmentType == FulfillmentType.ShortCode)
            {
                // The ASR file found for the fulfillment is kept on the license.
                // DeletePendingRequest and CreateShortCodeRequest later pass it to the brick.
                license.AsrFile = BrickUtilities.FindProductAsr(license.FulfillmentId);

                // If the ID is missing or fails IsValidActivationId, the ID remembered for this
                // fulfillment in PhoneActivationMemory is used. When nothing is remembered, the
                // current value stays.
                if (string.IsNullOrEmpty(license.ActivationId) || this.IsValidActivationId(license.ActivationId) != ErrorState.Success)
                {
                    var info = PhoneActivationMemory.GetInfo(license.FulfillmentId);
                    if (info != null)
                    {
                        license.ActivationId = info.ActivationId;
                    }
                }
            }

            license.PartNumber = licenseInfo.PartNumber;

            //// Save the current language used by license manager
            string language = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            // The culture's language and LCID are captured before any switch, so the restore step
            // further down can return to them.
            int CurrentId = CultureInfo.CurrentCulture.LCID;

            // To avoid spanish or italian month format during display (Corrective action)
            if (CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "es" || CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "it")
            {
                // The current thread's culture is switched to the one built from LCID 1036. This
                // affects both date parses below and anything else on this thread until it is
                // restored.
                Thread.CurrentThread.CurrentCulture = new CultureInfo(1036);
            }

            string expirationDate = licenseInfo.ExpirationDate;

            // find if expiration date is permanent
            if (expirationDate.Equals("permanent", StringComparison.OrdinalIgnoreCase))
            {
                // "permanent" in any letter case is kept as the expiration type and mapped to
                // DateTime.MaxValue, so comparisons on ExpiryDate treat it as later than any real
                // date.
                license.ExpirationType = expirationDate;
                license.ExpiryDate = DateTime.MaxValue;
            }
            else
            {
                try
                {
                    // Parsed with the current culture, which may have been switched. A parse
                    // failure is swallowed, and ExpirationType and ExpiryDate keep whatever
                    // defaults LicenseData gives them.
                    DateTime date = Convert.ToDateTime(expirationDate, CultureInfo.CurrentCulture);
                    license.ExpirationType = expirationDate;
                    license.ExpiryDate = date;
                }
                catch (Exception)
                {
                }
            }

            // Disabled is decided first. Otherwise the license starts as Enabled and may become
            // Expired, and the trust check further down can then turn Enabled into Untrusted.
            if (licenseInfo.IsDisabledStatus)
            {
                license.Status = LicenseState.Disabled;
            }
            else
            {
                license.Status = LicenseState.Enabled;

                // The date is parsed again here instead of reusing ExpiryDate, and this second
                // parse also ignores failures.
                if (!license.ExpirationType.Equals("permanent", StringComparison.OrdinalIgnoreCase))
                {
                    DateTime dt;
                    try
                    {
                        dt = Convert.ToDateTime(licenseInfo.ExpirationDate, CultureInfo.CurrentCulture);

                        // Uses whole days of the difference. An expiry of yesterday gives -1 and
                        // marks Expired, while an expiry later today gives 0 because TimeSpan.Days
                        // truncates toward zero, so it stays Enabled.
                        if ((dt - DateTime.Today).Days < 0)
                        {
                            license.Status = LicenseState.Expired;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // Restore the language
            if (language == "es" || language == "it")
            {
                // The culture is restored by LCID only in the same two language cases that
                // switched it, so other cultures are never touched.
                Thread.CurrentThread.CurrentCulture = new CultureInfo(CurrentId);
            }

            // TrustedBits is compared with 7 as a whole value. Any other value turns an Enabled
            // license into Untrusted and is stored as the reason, while Disabled or Expired
            // licenses keep their status but still get the reason.
            if (licenseInfo.TrustedBits != 7)
            {
                if (license.Status == LicenseState.Enabled)
                {
                    license.Status = LicenseState.Untrusted;
                }

                license.UntrustedReason = licenseInfo.TrustedBits;
            }
            else
            {
                // The reason field is also set when the bits equal 7, so it always ends up with
                // some value.
                license.UntrustedReason = 7;
            }

            if (!string.IsNullOrEmpty(licenseInfo.ActivationServerChain))
            {
                // The Activation Server Chain should not be empty, but we check just to be sure
                string[] originAr = licenseInfo.ActivationServerChain.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

                if (originAr.Length > 0)
                {
                    license.Origin = originAr[0];
                }
            }

            return license;
        }

        /// <summary>
        /// Detach the selected floating licenses
        /// </summary>
        /// <param name="licenses">All the licenses selected for the Transaction</param>
        /// <param name="expirationDate">Expiration date to find if software license is permanent or not</param>
        /// <returns>True if all actions succeeded, else false</returns>
        private ErrorState DetachOrReturnLicense(LicenseCollection licenses, string expirationDate = null)
        {
            ErrorState retVal = ErrorState.Success;
            // Stays true until one license succeeds. This separates a failure on the first license
            // (BrickFailedOnFirst) from a failure after some success (BrickFailed).
            bool ShowFirstBrickFailedErrorMsg = true;
            if (this.BrickWrapper != null && this.WrapperResult == (int)ErrorState.Success)
            {
                foreach (LicenseData license in licenses)
                {
                    // A non-empty expirationDate selects detach, sending server, port, product,
                    // version and activation ID. A null or empty date selects return by
                    // fulfillment ID.
                    if (!string.IsNullOrEmpty(expirationDate))
                    {
                        this.WrapperResult = (int)this.BrickWrapper.ActSTActivateDetachableLicense(
                            license.ServerName,
                            license.ServerPort,
                            license.ProductName,
                            license.ProductVersion,
                            license.ActivationId,
                            expirationDate);
                    }
                    else
                    {
                        this.WrapperResult = (int)this.BrickWrapper.ActSTReturnDetachableLicense(license.ServerName, license.ServerPort, license.FulfillmentId);
                    }

                    if (this.WrapperResult != (int)ErrorState.Success)
                    {
                        // Stops at the first failure. Later licenses are not attempted and earlier
                        // successes are not undone.
                        break;
                    }
                    else
                    {
                        ShowFirstBrickFailedErrorMsg = false;
                    }
                }
            }

            // Also reached when the gate was already closed: a stored failure gives
            // BrickFailedOnFirst without any brick call. An empty collection with an open gate
            // gives Success.
            if (this.WrapperResult != (int)ErrorState.Success)
            {
                if (ShowFirstBrickFailedErrorMsg)
                {
                    retVal = ErrorState.BrickFailedOnFirst;
                }
                else
                {
                    retVal = ErrorState.BrickFailed;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Prepare brick for an online activation of the selected licenses
        /// </summary>
        /// <param name="products">List of products to be activated</param>
        /// <param name="userMail">User email address</param>
        /// <param name="optIn">Opt-in flag</param>
        /// <param name="reason">Reason for activation</param>
        /// <returns>True for success</returns>
        public ErrorState PrepareActivationRequest(LicenseCollection products, string userMail, bool optIn, EnumActivationReasonType reason)
        {
            ErrorState retValue = ErrorState.Success;
            if (this.BrickWrapper != null && this.WrapperResult == (int)ErrorState.Success)
            {
                // The enum name is upper-cased below to form the request's reference prefix.
                string utilTask = UtilityTask.Activate.ToString();
                string storageReference = string.Empty;

                // logic for grouping the requestID's based on each tool activation
                bool isFirstUpdateID = true;

                // Sorting first makes the reference independent of selection order. IDs B then A,
                // like A then B, give "ACTIVATE: A,B".
                products.SortByActivationId();

                foreach (LicenseData license in products)
                {
                    if (isFirstUpdateID)
                    {
                        // The first license starts the reference with the upper-cased task name, a
                        // colon and a space. Each later ID is appended after a comma with no
                        // space.
                        storageReference = string.Format(
                            CultureInfo.InvariantCulture,
                            "{0}: {1}",
                            utilTask.ToUpper(CultureInfo.InvariantCulture),
                            license.ActivationId);

                        isFirstUpdateID = false;
                    }
                    else
                    {
                        storageReference = string.Format(
                            CultureInfo.InvariantCulture,
                            "{0},{1}",
                            storageReference,
                            license.ActivationId);
                    }
                }

                // A new request is always created under this reference. With no products the
                // reference stays an empty string and no actions are added.
                this.WrapperResult = (int)this.BrickWrapper.ActCTCreateOrLoadRequest(true, storageReference);
                if (this.WrapperResult == (int)ErrorState.Success)
                {
                    foreach (LicenseData license in products)
                    {
                        uint activateJobNumber = 0;
                        // Free-tool IDs send the user's email. All others send the encoded
                        // "computer:user" text. The job number is passed by value, so any number
                        // the brick assigns is not read back.
                        this.WrapperResult = (int)this.BrickWrapper.ActCTAddActivateAction(
                            license.ActivationId,
                            BrickUtilities.IsFreeToolId(license.ActivationId) ? userMail : UtilityFunctions.Encode(SystemInformation.ComputerName + ":" + SystemInformation.UserName),
                            optIn,
                            reason,
                            activateJobNumber);

                        if (this.WrapperResult != (int)ErrorState.Success)
                        {
                            retValue = ErrorState.BrickFailed;
                            break;
                        }
                    }
                }

                if (this.WrapperResult == (int)ErrorState.Success)
                {
                    // The request is stored only if every action was added, so a failed add leaves
                    // it unstored.
                    this.WrapperResult = (int)this.BrickWrapper.ActCTStoreRequest();
                }
            }

            // Any failed step, including a gate already closed at entry, is reported as
            // BrickFailed.
            if (this.WrapperResult != (int)ErrorState.Success)
            {
                retValue = ErrorState.BrickFailed;
            }

            return retValue;
        }

        /// <summary>
        /// Prepare brick for an online return for the selected licenses
        /// </summary>
        /// <param name="products">List of products</param>
        /// <returns>True for success</returns>
        public ErrorState PrepareReturnRequest(LicenseCollection products)
        {
            ErrorState retValue = ErrorState.Success;
            if (this.BrickWrapper != null && this.WrapperResult == (int)ErrorState.Success)
            {
                string utilTask = UtilityTask.Return.ToString();
                string storageReference = string.Empty;
                bool isFirstUpdateID = true;
                bool createNew = true;

                // After sorting by fulfillment ID, only the first product decides whether an
                // existing stored request is reused. The other products are not checked.
                products.SortByFulfillmentId();

                if (products.Count > 0)
                {
                    if (products[0].IsMemberOfStoredRequest)
                    {
                        // The stored request's reference is loaded with createNew false, and the
                        // block below that adds actions and stores is skipped.
                        storageReference = products[0].StoredReference;
                        createNew = false;
                    }
                    else
                    {
                        // Build the storage reference based on a function of the fulfillment IDs
                        foreach (LicenseData license in products)
                        {
                            if (isFirstUpdateID)
                            {
                                // A fresh return reference looks like "RETURN: F1,F2" for
                                // fulfillment IDs F1 and F2 after sorting.
                                storageReference = string.Format(
                                    CultureInfo.InvariantCulture,
                                    "{0}: {1}",
                                    utilTask.ToUpper(CultureInfo.InvariantCulture),
                                    license.FulfillmentId);

                                isFirstUpdateID = false;
                            }
                            else
                            {
                                storageReference = string.Format(
                                    CultureInfo.InvariantCulture,
                                    "{0},{1}",
                                    storageReference,
                                    license.FulfillmentId);
                            }
                        }
                    }
                }

                this.WrapperResult = (int)this.BrickWrapper.ActCTCreateOrLoadRequest(createNew, storageReference);
                // Actions are added and the request stored only for a newly created request. A
                // loaded stored request is used as it is.
                if (this.WrapperResult == (int)ErrorState.Success && createNew)
                {
                    foreach (LicenseData license in products)
                    {
                        uint returnJobNumber = 0;
                        this.WrapperResult = (int)this.BrickWrapper.ActCTAddReturnAction(license.FulfillmentId, EnumReturnReasonType.NotSpecified, returnJobNumber);

                        if (this.WrapperResult != (int)ErrorState.Success)
                        {
                            retValue = ErrorState.BrickFailed;
                            break;
                        }
                    }

                    if (this.WrapperResult == (int)ErrorState.Success)
                    {
                        this.WrapperResult = (int)this.BrickWrapper.ActCTStoreRequest();
                    }
                }
            }

            if (this.WrapperResult != (int)ErrorState.Success)
            {
                retValue = ErrorState.BrickFailed;
            }

            return retValue;
        }

        /// <summary>
        /// Send and process the brick request
        /// </summary>
        /// <param name="callback">The callback method to be called</param>
        /// <returns>True for success</returns>
        public ErrorState SendAndProcessRequest(ActTransactionStatusHandler callback)
        {
            ErrorState retValue = ErrorState.Success;
            // Sends the request most recently created or loaded by a Prepare method or
            // GetStoredRequest. The callback receives the brick's transaction status while it
            // runs. A closed gate means nothing is sent.
            if (this.BrickWrapper != null && this.WrapperResult == (int)ErrorState.Success && this.WrapperResult == (int)ErrorState.Success)
            {
                this.WrapperResult = (int)this.BrickWrapper.ActCTSendAndProcessRequest(callback);
            }

            if (this.WrapperResult != (int)ErrorState.Success)
            {
                retValue = ErrorState.BrickFailed;
            }

            return retValue;
        }

        /// <summary>
        /// Prepare brick for an update of the selected license software
        /// </summary>
        /// <param name="products">List of products to be updated</param>
        /// <param name="userMail">User email address</param>
        /// <param name="optIn">Opt-in flag</param>
        /// <returns>True for success</returns>
        public ErrorState PrepareUpdateRequest(LicenseCollection products, string userMail, bool optIn)
        {
            ErrorState retValue = ErrorState.Success;
            if (this.BrickWrapper != null && this.WrapperResult == (int)ErrorState.Success)
            {
                string utilTask = UtilityTask.Activate.ToString();
                string storageReference = string.Empty;
                bool isFirstUpdateID = true;
                bool createNew = true;
                // The list is sorted by fulfillment ID, but the reference is built from UpdateId
                // values joined with semicolons, such as "ACTIVATE: U1;U2". Activation, return and
                // repair references use commas instead.
                products.SortByFulfillmentId();

                if (products.Count > 0)
                {
                    if (products[0].IsMemberOfStoredRequest)
                    {
                        storageReference = products[0].StoredReference;
                        createNew = false;
                    }
                    else
                    {
                        // Build the storage reference based on a function of the fulfillment IDs
                        foreach (LicenseData license in products)
                        {
                            if (isFirstUpdateID)
                            {
                                storageReference = string.Format(
                                    CultureInfo.InvariantCulture,
                                    "{0}: {1}",
                                    utilTask.ToUpper(CultureInfo.InvariantCulture),
                                    license.UpdateId);

                                isFirstUpdateID = false;
                            }
                            else
                            {
                                storageReference = string.Format(
                                    CultureInfo.InvariantCulture,
                                    "{0};{1}",
                                    storageReference,
                                    license.UpdateId);
                            }
                        }
                    }
                }

                this.WrapperResult = (int)this.BrickWrapper.ActCTCreateOrLoadRequest(createNew, storageReference);
                if (this.WrapperResult == (int)ErrorState.Success && createNew)
                {
                    foreach (LicenseData license in products)
                    {
                        uint activateJobNumber = 0;
                        // The activate action gets the reason value whose numeric value is 0
                        // rather than a caller-supplied reason.
                        EnumActivationReasonType noAutomaticUpdate = 0;
                        // Updates are sent as activate actions keyed by UpdateId, and the
                        // free-tool test that picks the email or the encoded identity is also done
                        // on UpdateId.
                        this.WrapperResult = (int)this.BrickWrapper.ActCTAddActivateAction(
                            license.UpdateId,
                            BrickUtilities.IsFreeToolId(license.UpdateId) ? userMail : UtilityFunctions.Encode(SystemInformation.ComputerName + ":" + SystemInformation.UserName),
                            optIn,
                            noAutomaticUpdate,
                            activateJobNumber);

                        if (this.WrapperResult != (int)ErrorState.Success)
                        {
                            retValue = ErrorState.BrickFailed;
                            break;
                        }
                    }

                    if (this.WrapperResult == (int)ErrorState.Success)
                    {
                        this.WrapperResult = (int)this.BrickWrapper.ActCTStoreRequest();
                    }
                }
            }

            if (this.WrapperResult != (int)ErrorState.Success)
            {
                retValue = ErrorState.BrickFailed;
            }

            return retValue;
        }

        /// <summary>
        /// Prepare brick for an offline repair of the selected licenses
        /// </summary>
        /// <param name="products">List of products to be repaired</param>
        /// <returns>True for success</returns>
        public ErrorState PrepareRepairRequest(LicenseCollection products)
        {
            ErrorState retValue = ErrorState.Success;
            // Repair always creates a new request, such as "REPAIR: F1,F2". Unlike return and
            // update, stored-request membership is not consulted.
            if (this.BrickWrapper != null && this.WrapperResult == (int)ErrorState.Success)
            {
                string utilTask = UtilityTask.Repair.ToString();
                string storageReference = string.Empty;
                bool isFirstUpdateID = true;

                products.SortByFulfillmentId();

                foreach (LicenseData license in products)
                {
                    if (isFirstUpdateID)
                    {
                        storageReference = string.Format(
                            CultureInfo.InvariantCulture,
                            "{0}: {1}",
                            utilTask.ToUpper(CultureInfo.InvariantCulture),
                            license.FulfillmentId);

                        isFirstUpdateID = false;
                    }
                    else
                    {
                        storageReference = string.Format(
                            CultureInfo.InvariantCulture,
                            "{0},{1}",
                            storageReference,
                            license.FulfillmentId);
                    }
                }

                this.WrapperResult = (int)this.BrickWrapper.ActCTCreateOrLoadRequest(true, storageReference);
                if (this.WrapperResult == (int)ErrorState.Success)
                {
                    foreach (LicenseData license in products)
                    {
                        // One repair action is added per fulfillment, and the first failure stops
                        // the loop before the store step.
                        this.WrapperResult = (int)this.BrickWrapper.ActCTAddRepairAction(license.FulfillmentId);
                        if (this.WrapperResult != (int)ErrorState.Success)
                        {
                            retValue = ErrorState.BrickFailed;
                            break;
                        }
                    }
                }

                if (this.WrapperResult == (int)ErrorState.Success)
                {
                    this.WrapperResult = (int)this.BrickWrapper.ActCTStoreRequest();
                }
            }

            if (this.WrapperResult != (int)ErrorState.Success)
            {
                retValue = ErrorState.BrickFailed;
            }

            return retValue;
        }

        /// <summary>
        /// Delete the selected licenses
        /// </summary>
        /// <param name="products">List of products to be deleted</param>
        /// <returns>Error state value</returns>
        public ErrorState DeleteFulfillments(LicenseCollection products)
        {
            ErrorState retValue = ErrorState.Success;

            // There is no gate or null test here. Each fulfillment is deleted in turn, and the
            // first failure stops the loop while earlier deletions remain.
            foreach (LicenseData license in products)
            {
                this.WrapperResult = (int)this.BrickWrapper.ActDeleteFulfillment(license.FulfillmentId);
                if (this.WrapperResult != (int)ErrorState.Success)
                {
                    retValue = ErrorState.BrickFailed;
                    break;
                }
            }

            if (this.WrapperResult == (int)ErrorState.Success)
            {
                // products[0] is read here, so at least one product is expected. Cleanup follows
                // the first product only: a stored request is cancelled, otherwise a pending
                // short-code request is deleted.
                if (products[0].IsMemberOfStoredRequest)
                {
                    retValue = this.CancelStoredRequest(products[0]);
                }
                else
                {
                    retValue = ErrorState.Success;
                    retValue = this.DeletePendingRequest(products, retValue);
                }
            }

            return retValue;
        }

        /// <summary>
        /// Delete the pending request on the selected licenses
        /// </summary>
        /// <param name="products">List of products to be deleted</param>
        /// <param name="retValue">Error state value</param>
        /// <returns>Error state value</returns>
        public ErrorState DeletePendingRequest(LicenseCollection products, ErrorState retValue)
        {
            // Acts only when the first product is a ShortCode license, deleting the pending
            // request tied to its ASR file. Otherwise the caller's retValue is returned unchanged.
            if (products.Count > 0 && products[0].FulfillmentType == FulfillmentType.ShortCode)
            {
                this.WrapperResult = (int)this.BrickWrapper.ActSCDeletePendingRequest(products[0].AsrFile);
                if (this.wrapperResult != (int)ErrorState.Success)
                {
                    retValue = ErrorState.BrickFailed;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Cancel a stored request
        /// </summary>
        /// <param name="license">License object whose stored request is to be cancelled</param>
        /// <returns>True if all actions succeeded, else false</returns>
        private ErrorState CancelStoredRequest(LicenseData license)
        {
            ErrorState retValue = ErrorState.Success;
            // The stored-request list is queried with the same ten-entry start and single retry as
            // in GetAllLicenses.
            uint size = 10;
            ActBrickDotNetWrapper.CTStoredRequestInfo[] storedRequestInfos = new ActBrickDotNetWrapper.CTStoredRequestInfo[size];
            this.StoredRequestResult = (int)this.BrickWrapper.ActCTGetStoredRequests(ref storedRequestInfos, ref size);
            if (this.StoredRequestResult == -2147480064)
            {
                // Try again with a larger result buffer
                storedRequestInfos = new ActBrickDotNetWrapper.CTStoredRequestInfo[size];
                this.StoredRequestResult = (int)this.BrickWrapper.ActCTGetStoredRequests(ref storedRequestInfos, ref size);
            }

            if (this.StoredRequestResult == (int)ErrorState.Success)
            {
                for (int i = 0; i < size; i++)
                {
                    ActBrickDotNetWrapper.CTStoredRequestInfo info = storedRequestInfos[i];
                    // Matches the request reference against the license's stored reference,
                    // ignoring case. Only the first match is cancelled, and either outcome ends
                    // the loop.
                    if (info.RequestReference.Equals(license.StoredReference, StringComparison.OrdinalIgnoreCase))
                    {
                        this.WrapperResult = (int)this.BrickWrapper.ActCTCancelStoredRequest(info);
                        if (this.WrapperResult == (int)ErrorState.Success)
                        {
                            break;
                        }
                        else
                        {
                            // Only a failed cancel call gives BrickFailed. A failed list query or
                            // no matching reference leaves the result at Success.
                            retValue = ErrorState.BrickFailed;
                            break;
                        }
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Get the stored license request data
        /// </summary>
        /// <param name="license">License data</param>
        /// <returns>Return true if success, else false</returns>
        public ErrorState GetStoredRequest(LicenseData license)
        {
            bool createNew = true;
            ErrorState retValue = ErrorState.Success;
            string utilTask = UtilityTask.Return.ToString();
            // Builds the same reference PrepareReturnRequest would build for a single product,
            // such as "RETURN: F7". There is no gate test at entry.
            string storageReference = string.Format(
                CultureInfo.InvariantCulture,
                "{0}: {1}",
                utilTask.ToUpper(CultureInfo.InvariantCulture),
                license.FulfillmentId);

            this.WrapperResult = (int)this.BrickWrapper.ActCTCreateOrLoadRequest(createNew, storageReference);
            // createNew is a constant true, so whenever creation succeeds a return action is
            // added.
            if (this.WrapperResult == (int)ErrorState.Success && createNew)
            {
                uint returnJobNumber = 0;
                this.WrapperResult = (int)this.BrickWrapper.ActCTAddReturnAction(license.FulfillmentId, EnumReturnReasonType.NotSpecified, returnJobNumber);
                if (this.WrapperResult != (int)ErrorState.Success)
                {
                    retValue = ErrorState.BrickFailed;
                }
            }

            if (this.WrapperResult == (int)ErrorState.Success)
            {
                // The store step runs only when both the create and the add succeeded, because
                // WrapperResult carries each status forward.
                this.WrapperResult = (int)this.BrickWrapper.ActCTStoreRequest();
            }

            if (this.WrapperResult != (int)ErrorState.Success)
            {
                retValue = ErrorState.BrickFailed;
            }

            return retValue;
        }

        /// <summary>
        /// Create an online Activation request file for the selected licenses
        /// </summary>
        /// <param name="products">List of products to be activated</param>
        /// <param name="userMail">User email address</param>
        /// <param name="optIn">Opt-in flag</param>
        /// <param name="reason">Reason for activation</param>
        /// <param name="fileName">Request file path</param>
        /// <returns>True for success</returns>
        public ErrorState CreateActivationRequestFile(LicenseCollection products, string userMail, bool optIn, EnumActivationReasonType reason, string fileName)
        {
            ErrorState retValue = ErrorState.Success;
            // Runs the same steps as PrepareActivationRequest and then writes the request to
            // fileName as XML.
            if (this.BrickWrapper != null && this.WrapperResult == (int)ErrorState.Success)
            {
                string utilTask = UtilityTask.Activate.ToString();
                string storageReference = string.Empty;

                // logic for grouping the requestID's based on each tool activation
                bool isFirstUpdateID = true;

                products.SortByActivationId();

                foreach (LicenseData license in products)
                {
                    if (isFirstUpdateID)
                    {
                        storageReference = string.Format(
                            CultureInfo.InvariantCulture,
                            "{0}: {1}",
                            utilTask.ToUpper(CultureInfo.InvariantCulture),
                            license.ActivationId);

                        isFirstUpdateID = false;
                    }
                    else
                    {
                        storageReference = string.Format(
                            CultureInfo.InvariantCulture,
                            "{0},{1}",
                            storageReference,
                            license.ActivationId);
                    }
                }

                this.WrapperResult = (int)this.BrickWrapper.ActCTCreateOrLoadRequest(true, storageReference);
                if (this.WrapperResult == (int)ErrorState.Success)
                {
                    foreach (LicenseData license in products)
                    {
                        uint activateJobNumber = 0;
                        // The identity argument is always the encoded "computer:user" text, even
                        // for free-tool IDs, whereas PrepareActivationRequest sends the email for
                        // those.
                        this.WrapperResult = (int)this.BrickWrapper.ActCTAddActivateAction(
                            license.ActivationId,
                            UtilityFunctions.Encode(SystemInformation.ComputerName + ":" + SystemInformation.UserName),
                            optIn,
                            reason,
                            activateJobNumber);

                        if (this.WrapperResult != (int)ErrorState.Success)
                        {
                            retValue = ErrorState.BrickFailed;
                            break;
                        }
                    }
                }

                if (this.WrapperResult == (int)ErrorState.Success)
                {
                    this.WrapperResult = (int)this.BrickWrapper.ActCTStoreRequest();
                }

                if (this.WrapperResult == (int)ErrorState.Success)
                {
                    // The save runs only after a successful store, so a failed file write becomes
                    // the last status in WrapperResult.
                    this.WrapperResult = (int)this.BrickWrapper.ActCTSaveRequestToXml(fileName);
                }

                if (this.WrapperResult != (int)ErrorState.Success)
                {
                    retValue = ErrorState.BrickFailed;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Create an online return request file for the selected licenses
        /// </summary>
        /// <param name="products">List of products to be returned</param>
        /// <param name="fileName">Request file path</param>
        /// <returns>True for success</returns>
        public ErrorState CreateReturnRequestFile(LicenseCollection products, string fileName)
        {
            ErrorState retValue = ErrorState.Success;
            if (this.BrickWrapper != null && this.WrapperResult == (int)ErrorState.Success)
            {
                string utilTask = UtilityTask.Return.ToString();
                string storageReference = string.Empty;
                bool isFirstUpdateID = true;
                bool createNew = true;

                products.SortByFulfillmentId();

                if (products.Count > 0)
                {
                    // As in PrepareReturnRequest, a first product that belongs to a stored request
                    // reuses that request. Here the loaded request is saved to the file without
                    // adding actions.
                    if (products[0].IsMemberOfStoredRequest)
                    {
                        storageReference = products[0].StoredReference;
                        createNew = false;
                    }
                    else
                    {
                        // Build the storage reference based on a function of the fulfillment IDs
                        foreach (LicenseData license in products)
                        {
                            if (isFirstUpdateID)
                            {
                                storageReference = string.Format(
                                    CultureInfo.InvariantCulture,
                                    "{0}: {1}",
                                    utilTask.ToUpper(CultureInfo.InvariantCulture),
                                    license.FulfillmentId);

                                isFirstUpdateID = false;
                            }
                            else
                            {
                                storageReference = string.Format(
                                    CultureInfo.InvariantCulture,
                                    "{0},{1}",
                                    storageReference,
                                    license.FulfillmentId);
                            }
                        }
                    }
                }

                this.WrapperResult = (int)this.BrickWrapper.ActCTCreateOrLoadRequest(createNew, storageReference);
                if (this.WrapperResult == (int)ErrorState.Success && createNew)
                {
                    foreach (LicenseData license in products)
                    {
                        uint returnJobNumber = 0;
                        this.WrapperResult = (int)this.BrickWrapper.ActCTAddReturnAction(license.FulfillmentId, EnumReturnReasonType.NotSpecified, returnJobNumber);

                        if (this.WrapperResult != (int)ErrorState.Success)
                        {
                            retValue = ErrorState.BrickFailed;
                            break;
                        }
                    }

                    if (this.WrapperResult == (int)ErrorState.Success)
                    {
                        this.WrapperResult = (int)this.BrickWrapper.ActCTStoreRequest();
                    }
                }

                if (this.WrapperResult == (int)ErrorState.Success)
                {
                    // Runs for both a new and a loaded request whenever the earlier steps
                    // succeeded.
                    this.WrapperResult = (int)this.BrickWrapper.ActCTSaveRequestToXml(fileName);
                }

                if (this.WrapperResult != (int)ErrorState.Success)
                {
                    retValue = ErrorState.BrickFailed;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Create an update request file for the selected license software
        /// </summary>
        /// <param name="products">List of products and their updateIds</param>
        /// <param name="userMail">User email address</param>
        /// <param name="optIn">Opt-in flag</param>
        /// <param name="fileName">Request file path</param>
        /// <returns>True for success</returns>
        public ErrorState CreateUpdateRequestFile(LicenseCollection products, string userMail, bool optIn, string fileName)
        {
            ErrorState retValue = ErrorState.Success;
            if (this.BrickWrapper != null && this.WrapperResult == (int)ErrorState.Success)
            {
                string utilTask = UtilityTask.Activate.ToString();
                string storageReference = string.Empty;
                bool isFirstUpdateID = true;
                bool createNew = true;
                // Uses the same semicolon-joined UpdateId reference and stored-request reuse as
                // PrepareUpdateRequest, then saves to XML.
                products.SortByFulfillmentId();

                if (products.Count > 0)
                {
                    if (products[0].IsMemberOfStoredRequest)
                    {
                        storageReference = products[0].StoredReference;
                        createNew = false;
                    }
                    else
                    {
                        // Build the storage reference based on a function of the fulfillment IDs
                        foreach (LicenseData license in products)
                        {
                            if (isFirstUpdateID)
                            {
                                storageReference = string.Format(
                                    CultureInfo.InvariantCulture,
                                    "{0}: {1}",
                                    utilTask.ToUpper(CultureInfo.InvariantCulture),
                                    license.UpdateId);

                                isFirstUpdateID = false;
                            }
                            else
                            {
                                storageReference = string.Format(
                                    CultureInfo.InvariantCulture,
                                    "{0};{1}",
                                    storageReference,
                                    license.UpdateId);
                            }
                        }
                    }
                }

                this.WrapperResult = (int)this.BrickWrapper.ActCTCreateOrLoadRequest(createNew, storageReference);
                if (this.WrapperResult == (int)ErrorState.Success && createNew)
                {
                    foreach (LicenseData license in products)
                    {
                        uint activateJobNumber = 0;
                        EnumActivationReasonType noAutomaticUpdate = 0;
                        this.WrapperResult = (int)this.BrickWrapper.ActCTAddActivateAction(
                            license.UpdateId,
                            BrickUtilities.IsFreeToolId(license.UpdateId) ? userMail : UtilityFunctions.Encode(SystemInformation.ComputerName + ":" + SystemInformation.UserName),
                            optIn,
                            noAutomaticUpdate,
                            activateJobNumber);

                        if (this.WrapperResult != (int)ErrorState.Success)
                        {
                            retValue = ErrorState.BrickFailed;
                            break;
                        }
                    }

                    if (this.WrapperResult == (int)ErrorState.Success)
                    {
                        this.WrapperResult = (int)this.BrickWrapper.ActCTStoreRequest();
                    }
                }

                if (this.WrapperResult == (int)ErrorState.Success)
                {
                    this.WrapperResult = (int)this.BrickWrapper.ActCTSaveRequestToXml(fileName);
                }

                if (this.WrapperResult != (int)ErrorState.Success)
                {
                    retValue = ErrorState.BrickFailed;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Create an offline request file for the selected licenses
        /// </summary>
        /// <param name="products">List of products to be activated</param>
        /// <param name="fileName">Request file path</param>
        /// <returns>True for success</returns>
        public ErrorState CreateRepairRequestFile(LicenseCollection products, string fileName)
        {
            ErrorState retValue = ErrorState.Success;
            if (this.BrickWrapper != null && this.WrapperResult == (int)ErrorState.Success)
            {
                string utilTask = UtilityTask.Repair.ToString();
                string storageReference = string.Empty;
                bool isFirstUpdateID = true;

                // Builds the same comma-joined REPAIR reference as PrepareRepairRequest, always
                // creating a new request, before saving.
                products.SortByFulfillmentId();

                foreach (LicenseData license in products)
                {
                    if (isFirstUpdateID)
                    {
                        storageReference = string.Format(
                            CultureInfo.InvariantCulture,
                            "{0}: {1}",
                            utilTask.ToUpper(CultureInfo.InvariantCulture),
                            license.FulfillmentId);

                        isFirstUpdateID = false;
                    }
                    else
                    {
                        storageReference = string.Format(
                            CultureInfo.InvariantCulture,
                            "{0},{1}",
                            storageReference,
                            license.FulfillmentId);
                    }
                }

                this.WrapperResult = (int)this.BrickWrapper.ActCTCreateOrLoadRequest(true, storageReference);
                if (this.WrapperResult == (int)ErrorState.Success)
                {
                    foreach (LicenseData license in products)
                    {
                        this.WrapperResult = (int)this.BrickWrapper.ActCTAddRepairAction(license.FulfillmentId);
                        if (this.WrapperResult != (int)ErrorState.Success)
                        {
                            retValue = ErrorState.BrickFailed;
                            break;
                        }
                    }
                }

                if (this.WrapperResult == (int)ErrorState.Success)
                {
                    this.WrapperResult = (int)this.BrickWrapper.ActCTStoreRequest();
                }

                if (this.WrapperResult == (int)ErrorState.Success)
                {
                    this.WrapperResult = (int)this.BrickWrapper.ActCTSaveRequestToXml(fileName);
                }

                if (this.WrapperResult != (int)ErrorState.Success)
                {
                    retValue = ErrorState.BrickFailed;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Create a brick shortcode pending response file
        /// </summary>
        /// <param name="item">License item</param>
        /// <param name="reason">Action type</param>
        /// <returns>Error state value</returns>
        public ErrorState CreateShortCodeRequest(LicenseData item, EnumShortCodeActionType reason)
        {
            ErrorState retValue = ErrorState.Success;
            if (this.BrickWrapper != null && this.WrapperResult == (int)ErrorState.Success)
            {
                string shortCode = string.Empty;
                // The brick returns the short code through ref, and it is copied to the item only
                // on success.
                this.WrapperResult = (int)this.BrickWrapper.ActSCCreateRequest(reason, item.AsrFile, item.FulfillmentId, ref shortCode);
                if (this.WrapperResult != (int)ErrorState.Success)
                {
                    retValue = ErrorState.CreateShortRequestFailed;
                }
                else
                {
                    item.ShortCode = shortCode;
                }
            }

            // This check runs after every failure, so a failed create call is finally reported as
            // BrickFailed.
            if (this.WrapperResult != (int)ErrorState.Success)
            {
                retValue = ErrorState.BrickFailed;
            }

            return retValue;
        }

        /// <summary>
        /// Complete short code exchange
        /// </summary>
        /// <param name="responseCode">Response code</param>
        /// <returns>Error state value</returns>
        public ErrorState CompleteShortCode(string responseCode)
        {
            ErrorState retValue = ErrorState.Success;
            if (this.BrickWrapper != null && this.WrapperResult == (int)ErrorState.Success)
            {
                // The response code is handed to the brick, which completes the pending short-code
                // request.
                this.WrapperResult = (int)this.BrickWrapper.ActSCProcessResponse(responseCode);
                if (this.WrapperResult != (int)ErrorState.Success)
                {
                    retValue = ErrorState.BrickFailed;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Process the given pending response (.dsp) file
        /// </summary>
        /// <param name="fileName">File path</param>
        /// <param name="callback">The Action Transaction callback handler</param>
        /// <returns>Error state value</returns>
        public ErrorState ProcessResponseFile(string fileName, ActTransactionStatusHandler callback)
        {
            ErrorState retValue = ErrorState.Success;
            if (this.BrickWrapper != null && this.WrapperResult == (int)ErrorState.Success)
            {
                // The callback reports transaction progress while the brick processes the response
                // file.
                this.WrapperResult = (int)this.BrickWrapper.ActCTProcessResponseXml(fileName, callback);
            }

            if (this.WrapperResult != (int)ErrorState.Success)
            {
                retValue = ErrorState.BrickFailed;
            }

            return retValue;
        }

        /// <summary>
        /// Get the pending short code request
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <param name="code">short code</param>
        /// <returns>Action type</returns>
        public EnumShortCodeActionType GetPendingRequest(string fileName, ref string code)
        {
            // Returns the action type whose numeric value is 0 when there is no wrapper. The gate
            // is not tested, and the call's status overwrites WrapperResult.
            EnumShortCodeActionType shortCodeActionType = 0;
            if (this.BrickWrapper != null)
            {
                string shortCode = string.Empty;
                this.WrapperResult = (int)this.BrickWrapper.ActSCGetPendingRequest(fileName, ref shortCodeActionType, ref shortCode);
                if (this.wrapperResult == (int)ErrorState.Success)
                {
                    // The caller's code argument is changed only on success, and otherwise keeps
                    // the value passed in.
                    code = shortCode;
                }
            }

            return shortCodeActionType;
        }

        /// <summary>
        /// Detach the selected floating licenses
        /// </summary>
        /// <param name="products">List of products to be detached</param>
        /// <returns>True for success</returns>
        public ErrorState DetachLicenses(LicenseCollection licenses, string expirationDate)
        {
            // A null or empty expirationDate would make DetachOrReturnLicense return the licenses
            // instead of detaching them.
            return this.DetachOrReturnLicense(licenses, expirationDate);
        }

        /// <summary>
        /// Return the selected detached floating licenses
        /// </summary>
        /// <param name="Product">List of products to be detachable</param>
        /// <returns>True for success</returns>
        public ErrorState ReturnDetachedLicenses(LicenseCollection licenses)
        {
            // Leaving out the date selects the return path of DetachOrReturnLicense.
            return this.DetachOrReturnLicense(licenses);
        }

        /// <summary>
        /// Repair the selected detached floating licenses
        /// </summary>
        /// <param name="products">List of products to be repaired</param>
        /// <returns>True for success</returns>
        public ErrorState RepairDetachedLicenses(LicenseCollection licenses)
        {
            ErrorState retValue = ErrorState.Success;
            bool ShowFirstBrickFailedErrorMsg = true;

            // The gate is tested inside the loop. If it is already closed, no brick call is made
            // and the result is BrickFailedOnFirst.
            foreach (LicenseData license in licenses)
            {
                if (this.BrickWrapper != null && this.WrapperResult == (int)ErrorState.Success)
                {
                    this.WrapperResult = (int)this.BrickWrapper.ActSTRepairDetachableLicense(license.ServerName, license.ServerPort, license.FulfillmentId);

                    if (this.WrapperResult != (int)ErrorState.Success)
                    {
                        // Stops at the first failed repair. ShowFirstBrickFailedErrorMsg tells
                        // whether any license succeeded before it.
                        break;
                    }
                    else
                    {
                        ShowFirstBrickFailedErrorMsg = false;
                    }
                }
            }

            if (this.WrapperResult != (int)ErrorState.Success)
            {
                if (ShowFirstBrickFailedErrorMsg)
                {
                    retValue = ErrorState.BrickFailedOnFirst;
                }
                else
                {
                    retValue = ErrorState.BrickFailed;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Is the given userId valid for Activation
        /// </summary>
        /// <param name="userId">User's input</param>
        /// <returns>True for good else false</returns>
        public ErrorState IsValidActivationId(string userId)
        {
            ErrorState error = ErrorState.InvalidId;
            // IDChecker returns a flag value, where 0 means invalid. The ID is accepted only when
            // the activation flag from GetActivation is set. No brick call is involved.
            int retval = IDChecker.idValid(userId);
            if (retval != 0 && ((retval & IDChecker.GetActivation()) != 0))
            {
                error = ErrorState.Success;
            }

            return error;
        }

        /// <summary>
        /// Changes the language of the brick library
        /// </summary>
        /// <param name="toolLang">The tool language</param>
        public void SetLanguage(ToolLanguage toolLang)
        {
            uint language = 0;
            // Transform the Tool Language Enum to an uint value
            language = (uint)TypeDescriptor.GetConverter(language).ConvertTo(toolLang, language.GetType());
            // Goes through BrickWrapper, so the wrapper is created and initialized first if
            // needed. The toolLanguage field is not updated.
            this.BrickWrapper.ActSetLanguage(language);
        }

        /// <summary>
        /// Gets the brick error text based on the error number
        /// </summary>
        /// <param name="number">The error number</param>
        /// <param name="multiline">if its a multi line text</param>
        /// <returns>Returns the brick error text having class and order status</returns>
        public string GetErrorText(int number, bool multiline)
        {
            bool res;
            string text = string.Empty;
            string classString = string.Empty;
            string orderString = string.Empty;

            res = this.BrickWrapper.ActGetErrorMessage((uint)number, out classString, out orderString);
            // A failed lookup or an empty order text falls back to the unknown-error text with the
            // number as eight hex digits. For example, 255 shows as 0x000000FF, and negative
            // values show their 32-bit pattern.
            if (string.IsNullOrEmpty(orderString) || !res)
            {
                text = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0} (0x{1:X8})",
                    Resources.UnknownBrickError,
                    number);
            }
            else if (string.IsNullOrEmpty(classString))
            {
                // With no class text, only the order text is shown, and this check comes before
                // the special-number and multiline branches.
                text = orderString;
            }
            else if (number == -2147480832)
            {
                // This number gets a fixed resource message instead of the brick's text, but only
                // when both the class and order texts are present.
                text = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}",
                    Resources.EnterpriseError);
            }
            else if (multiline)
            {
                // Multiline output puts the class text and the order text on separate lines.
                // Otherwise they are joined by a space.
                text = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}\n{1}",
                    classString,
                    orderString);
            }
            else
            {
                text = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0} {1}",
                    classString,
                    orderString);
            }

            return text;
        }

        /// <summary>
        /// Get the brick error text based on the resource id
        /// </summary>
        /// <param name="number">The error number</param>
        /// <returns>Returns the brick error resource text</returns>
        public string GetResourceText(int number)
        {
            bool res;
            string text = string.Empty;
            res = this.BrickWrapper.ActGetResourceText((uint)number, out text);
            if (string.IsNullOrEmpty(text) || !res)
            {
                // The resource is used as a format string with the number, so it is expected to
                // hold a {0} placeholder.
                text = string.Format(CultureInfo.InvariantCulture, Resources.UnknownBrickResource, number);
            }

            return text;
        }

        /// <summary>
        /// Gets the brick status text of a transaction based on resource id
        /// </summary>
        /// <param name="action">The action string code</param>
        /// <param name="resourceId">The resource id</param>
        /// <param name="names">The names of the license product</param>
        /// <returns>Returns the brick transaction status text</returns>
        public string GetTransactionStatusText(EnumActionType action, int resourceId, string names)
        {
            string text = string.Empty;
            string resource = string.Empty;
            string actionText = this.GetActionText(action, names);

            // Corporate credit transfers use the offset status lookup and always show the action
            // text, the names and the status text.
            if (action == EnumActionType.ActTransferCorporateCredits)
            {
                resource = this.GetStatusText(resourceId, true);
                text = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", actionText, names, resource);
            }
            else
            {
                // The three waiting and export actions show only their action text, with no
                // status.
                if (action != EnumActionType.ActWaitForDeviceClientSubscribe && action != EnumActionType.ActWaitForDeviceCorporateTransfer && action != EnumActionType.ActWaitForXmlFileExport)
                {
                    if (resourceId != 0)
                    {
                        resource = this.GetStatusText(resourceId, false);
                        if (string.IsNullOrEmpty(resource))
                        {
                            resource = string.Format(
                                CultureInfo.InvariantCulture,
                                "{0} ({1})",
                                Resources.UnknownBrickStatus,
                                resourceId);
                        }
                        else if (resource.Contains("%s"))
                        {
                            // A "%s" in the status text is replaced by the names. For example,
                            // "done for %s" with names "A,B" gives the action text followed by
                            // "done for A,B". Without "%s" the names are appended.
                            text = string.Format(CultureInfo.InvariantCulture, "{0} {1}", actionText, resource.Replace("%s", names));
                        }
                        else
                        {
                            text = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", actionText, resource, names);
                        }
                    }
                    else
                    {
                        // A resourceId of 0 means there is no status, so only the action text and
                        // the names are shown.
                        text = string.Format(CultureInfo.InvariantCulture, "{0} {1}", actionText, names);
                    }
                }
                else
                {
                    text = actionText;
                }
            }

            return text;
        }

        /// <summary>
        /// Gets the brick deny reason text based on the resource id
        /// </summary>
        /// <param name="id">The resource id</param>
        /// <returns>Returns the brick deny reason resource text</returns>
        public string GetDenyReason(int id)
        {
            bool res;
            string reason = string.Empty;
            string text = string.Empty;
            // The ID is cast to uint, so a negative input is looked up and shown as a large
            // unsigned number.
            uint resourceId = (uint)id;
            res = this.BrickWrapper.ActGetResourceText(resourceId, out reason);
            if (string.IsNullOrEmpty(reason) || !res)
            {
                // When the ID has no text, a generic resource is fetched instead, and its "%s" is
                // replaced by the ID number.
                res = this.BrickWrapper.ActGetResourceText(36891u, out reason);
                if (res && !string.IsNullOrEmpty(reason) && reason.Contains("%s"))
                {
                    reason = reason.Replace("%s", resourceId.ToString(CultureInfo.InvariantCulture));
                }
            }

            if (string.IsNullOrEmpty(reason) || !res)
            {
                text = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0} ({1})",
                    Resources.UnknownDenyReason,
                    resourceId);
            }
            else if (reason.Contains(resourceId.ToString(CultureInfo.InvariantCulture)))
            {
                text = reason;
            }
            else
            {
                // Otherwise the ID is appended in parentheses. For example, ID 12 with text
                // "Denied" gives "Denied (12)".
                text = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0} ({1})",
                    reason,
                    resourceId);
            }

            return text;
        }

        /// <summary>
        /// Gets the brick action text based on the action string code
        /// </summary>
        /// <param name="action">The action string code</param>
        /// <param name="names">The list(s) of license product names concatenated with ','</param>
        /// <returns>Returns the brick action text</returns>
        private string GetActionText(EnumActionType action, string names)
        {
            bool res;
            string actionReference = string.Empty;
            uint id = 0;

            // The action string resources are offset by 0x9100
            id = (uint)action + 37120u;
            res = this.BrickWrapper.ActGetResourceText(id, out actionReference);

            if (string.IsNullOrEmpty(actionReference) || !res)
            {
                // The fallback shows the offset ID, not the raw action value. An action value of 2
                // shows as 37122.
                actionReference = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0} {1}",
                    Resources.UnknownBrickAction,
                    id);
            }
            else if (actionReference.Contains("%s"))
            {
                // The names are substituted into the action text here, and
                // GetTransactionStatusText may add them again to the full status line.
                actionReference = actionReference.Replace("%s", names);
            }

            return actionReference;
        }

        /// <summary>
        /// Gets the brick status text based on the status string code
        /// </summary>
        /// <param name="resourceId">The resource id</param>
        /// <param name="addOffset">Add offset</param>
        /// <returns>Returns the brick status text</returns>
        private string GetStatusText(int resourceId, bool addOffset)
        {
            bool res;
            string resource = string.Empty;
            uint textId = (uint)resourceId;
            // The offset applies only when addOffset is true. For example, resourceId 3 looks up
            // 40963, and if nothing is found the fallback shows "3+40960".
            if (addOffset)
            {
                textId += 40960u;
            }

            res = this.BrickWrapper.ActGetResourceText(textId, out resource);

            if (addOffset)
            {
                if (string.IsNullOrEmpty(resource) || !res)
                {
                    resource = string.Format(
                        CultureInfo.InvariantCulture,
                        "{0} {1}+{2}",
                        Resources.UnknownBrickStatus,
                        resourceId,
                        40960);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(resource) || !res)
                {
                    // Without the offset, the fallback shows the plain resourceId after the
                    // unknown-status text.
                    resource = string.Format(
                        CultureInfo.InvariantCulture,
                        "{0} {1}",
                        Resources.UnknownBrickStatus,
                        resourceId);
                }
            }

            return resource;
        }

        #region IDisposable Members

        /// <summary>
        /// Called when the object is disposed by the managed code
        /// </summary>
        public void Dispose()
        {
            // Disposes the managed resources and then suppresses finalization for this object.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called when the object to dispose by the GC or the managed code
        /// </summary>
        /// <param name="disposing">Indicates whether the object is disposed by GC or managed code</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        protected virtual void Dispose(bool disposing)
        {
            // The Synchronized attribute locks on the instance during the call. Only the disposing
            // path releases anything.
            if (disposing)
            {
                if (this.brickWrapper != null)
                {
                    this.brickWrapper.Dispose();
                    // The field is cleared, so a later getter call on this instance would create a
                    // new wrapper.
                    this.brickWrapper = null;
                }

                // The kernel is static and shared by every instance, so disposing any instance
                // disposes it. The field is not cleared, so later getters reuse the disposed
                // object.
                if (m_kernel != null)
                    m_kernel.Dispose();
            }
        }

        #endregion
    }
}
