/*
 * Defines named values for fulfillment and license kinds, UI languages, dialog steps, help topics
 * and error results. Five enums carry a TypeConverter attribute. Code that converts through
 * System.ComponentModel, such as TypeDescriptor.GetConverter or a property grid, therefore uses
 * the named converter classes instead of the default enum converter. Members without an explicit
 * value take the previous member's value plus one, so inserting or reordering members changes the
 * numbers they are stored or compared as.
 */
using System.ComponentModel;

namespace JaldeMex.LicenseManager.Utility
{
    /// <summary>
    /// Helps to identify the enum type provided for FulfillmentType
    /// </summary>
    [TypeConverter(typeof(FulfillmentTypeConverter))]
    public enum FulfillmentType : int
    {
        /// <summary>
        /// Undefined is -1, so default(FulfillmentType) and a zeroed field read as FreeTool, not
        /// Undefined. The same holds for LicenseState, LicenseType and DongleState, whose zero
        /// members are Enabled, Permanent and Configured.
        /// </summary>
        Undefined = -1,
        FreeTool = 0,
        ShortCode = 1,
        Trial = 2,
        CorporateTrial = 3,
        Any = 4,
        Server = 5,
        Concurrent = 6,
        Hybrid = 7
    }

    /// <summary>
    /// Helps to identify the enum type provided for Language
    /// </summary>
    [TypeConverter(typeof(ToolLanguageConverter))]
    public enum ToolLanguage : int
    {
        /// <summary>
        /// The values other than Undefined are Windows locale identifiers (1033 is en-US, 1031 is
        /// de-DE), so a member cast to int can be passed to new CultureInfo(int). Undefined = 0 is
        /// also the default value.
        /// </summary>
        Undefined = 0,
        German = 1031,
        English = 1033,
        Spanish = 1034,
        French = 1036,
        Italian = 1040,
        Japanese = 1041,
        Portuguese = 1046,
        Chinese = 2052,
        /// <summary>
        /// Korean is declared after Chinese but its value 1042 is smaller, so Enum.GetValues lists
        /// it before Chinese (2052).
        /// </summary>
        Korean = 1042,
        Russian = 1049,
        Turkish = 1055,
    }

    /// <summary>
    /// Helps to identify the enum type provided for LicenseState
    /// </summary>
    [TypeConverter(typeof(LicenseStateConverter))]
    public enum LicenseState : int
    {
        Undefined = -1,
        Enabled = 0,
        Disabled = 1,
        Expired = 2,
        Untrusted = 3,
        Borrowed = 4
    }

    /// <summary>
    /// Helps to identify the enum type provided for LicenseType
    /// </summary>
    [TypeConverter(typeof(LicenseTypeConverter))]
    public enum LicenseType : int
    {
        Undefined = -1,
        Permanent = 0,
        Limited = 1,
        NodeLocked = 2,
        Server = 3
    }

    public enum DongleState
    {
        Undefined = -1,
        Configured = 0,
        FileOnly = 1,
        PluggedIn = 2,
        Added = 3,
        Removed = 4
    }

    public enum ErrorState
    {
        Success = 0,
        BrickFailed = 1,
        BrickFailedOnFirst = 2,
        BrickLoadError = 3,
        InvalidInput = 4,
        NoMailAddress = 5,
        Invalid = 6,
        InvalidId = 7,
        EmptyId = 8,
        InvalidMail = 9,
        NoMatchEntry = 10,
        InsufficientDays = 11,
        InsufficientCount = 12,
        InsufficientAccess = 13,
        NotImplemented = 14,
        InvalidCommandLine = 15,
        CreateShortRequestFailed = 16,
        AlreadyExists = 17,
        ServiceNotRunning = 18,
        ServiceNotAvailable = 19,
        ServiceTimeout = 20,
        UserCancel = 21,
        DaemonMissing = 22,
        OtherDaemon = 23,
        ErrorOnStoredRequest = 24,
        /// <summary>
        /// Implicit numbering continues from ErrorOnStoredRequest = 24: WebLinkEmpty is 25,
        /// AlreadyActivated is 27 and SendByClientFailed is 32.
        /// </summary>
        WebLinkEmpty,
        WebLinkInvalid,
        AlreadyActivated,
        IncompleteReturn,
        WrongActivationId,
        InvalidRequestFilePath,
        SendByServerFailed,
        SendByClientFailed,
        /// <summary>
        /// None shares the value 0 with Success, so the two compare equal and formatting 0 may
        /// print either name.
        /// </summary>
        None = 0,
    }

    public enum HelpId
    {
        /// <summary>
        /// ZeroDummy gives a name to 0, the default of any HelpId field; the topic values start at
        /// 10.
        /// </summary>
        ZeroDummy = 0,
        Basics = 10,
        LicenseManager = 50,
        MainScreen = 60,
        LocalTab = 70,
        FloatingTab = 80,
        DongleTab = 90,
        GeneralMethods = 100,
        ActivateMethods = 110,
        ActivateByWeb = 120,
        ActivateByPortal = 130,
        ActivateByPhone = 140,
        ActivateByMail = 150,
        UpdateMethods = 160,
        UpdateByWeb = 170,
        UpdateByPortal = 180,
        UpdateByPhone = 190,
        UpdateByMail = 200,
        ReturnMethods = 210,
        ReturnByWeb = 220,
        ReturnByPortal = 230,
        ReturnByPhone = 240,
        ReturnByMail = 250,
        RepairMethods = 260,
        RepairByWeb = 270,
        RepairByPortal = 280,
        RepairByPhone = 290,
        RepairByMail = 300,
        CompleteMethods = 310,
        CompleteActivate = 320,
        CompleteUpdate = 330,
        CompleteReturn = 340,
        CompleteRepair = 350,
        DetachFloating = 360,
        DongleLicenses = 370,
        /// <summary>
        /// OptionSettings reuses 60, the value of MainScreen, so the two members cannot be told
        /// apart once converted to a number.
        /// </summary>
        OptionSettings = 60,
        ActivateByMobile = 380,
        UpdateByMobile = 390,
        ReturnByMobile = 400,
        RepairByMobile = 410
    }

    [TypeConverter(typeof(UtilityTaskConverter))]
    public enum UtilityTask
    {
        /// <summary>
        /// None = -1 makes the implicit members start at 0: Activate is 0, Return 1, Repair 2,
        /// Update 3 and Complete 4.
        /// </summary>
        None = -1,
        Activate,
        Return,
        Repair,
        Update,
        Complete
    }

    public enum DialogPosition
    {
        First,
        Centered,
        LastWeb,
        Last,
        LastPhone,
        LastReturnPhone
    }

    public enum DialogId
    {
        Task,
        Method,
        ActivationId,
        IdPhone,
        IdAny,
        ProductList,
        Email,
        XmlLocation,
        Server,
        Instruction,
        InstructionMail,
        Complete,
        CompleteUpdate,
        Process,
        Finish
    }

    public enum ProgressType
    {
        Initializing,
        Loading,
        ConnectingOnLoad,
        Connecting,
        Delaying,
        Processing,
        ServerLicenses,
        ReadingOptionFile,
        RestartingService
    }

    public enum FormType
    {
        RegisterLicenseDialog,
        AssignLicenseReminder,
        ReturnReminder
    }

    public enum ActivationMethod
    {
        /// <summary>
        /// Undefined = -1 makes ByWeb 0 and ByMail 4, so a zeroed ActivationMethod reads as ByWeb.
        /// </summary>
        Undefined = -1,
        ByWeb,
        ByPortal,
        ByPhone,
        ByMobile,
        ByMail
    }

    public enum ButtonTag
    {
        Back,
        Next,
        Cancel,
        Finish,
        FinishPhone,
        Continue,
        ContinueMaintenance,
        Print
    }

    public enum CommandLineError
    {
        None = 0,
        UnknownOption,
        InvalidEmail,
        TooManyLicensesToActivate,
        VersionMissing,
        NameMissing,
        ImpossibleActivation
    }

    public enum MailOption
    {
        Server,
        Client,
        Manual
    }

    public enum ImageButtonType
    {
        Add,
        Remove
    }
}
