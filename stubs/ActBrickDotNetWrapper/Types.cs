// Stand-in for the licensing engine's managed wrapper (namespace ActBrickDotNetWrapper):
// the data types, enums and the transaction callback the program uses.
namespace ActBrickDotNetWrapper
{
    /// <summary>
    /// Called for every step of a transaction; a non-zero denyReasonId tells the back office's refusal.
    /// </summary>
    public delegate void ActTransactionStatusHandler(EnumActionType action, int statusId, int denyReasonId, string names);

    /// <summary>
    /// Short-code request kind (0 = activation).
    /// </summary>
    public enum EnumShortCodeActionType
    {
        ActivateShortCode = 0,
        ReturnShortCode,
        RepairShortCode
    }

    /// <summary>
    /// Pages of the software licence portal.
    /// </summary>
    public enum EnumSwLicUriType
    {
        UriTypeMyProductPage = 0
    }

    /// <summary>
    /// Resource ids of the engine's texts read by the e-mail page.
    /// </summary>
    public enum EnumSwActStringId : uint
    {
        StLicenseManFreeDialogHeaderState = 0xB000,
        StLicenseManAddFreeExtraInstruction,
        StLicenseManIndividualEnterOrderNumberHeader,
        StLicenseManIndividualEnterOrderNumberSubHeader,
        StLicenseManIndividualEnterOrderNumberHint,
        StLicenseManIndividualEnterOrderNumberInstruction,
        StLicenseManIndividualEnterOrderNumberScreenShotHint,
        StLicenseManIndividualSeWeb
    }

    /// <summary>
    /// Why a licence is activated (0 = no automatic update).
    /// </summary>
    public enum EnumActivationReasonType
    {
        NoAutomaticUpdate = 0,
        UserActivation
    }

    /// <summary>
    /// Steps of a transaction; text ids are 0x9100 + value.
    /// </summary>
    public enum EnumActionType
    {
        ActActivate = 0,
        ActReturn,
        ActRepair,
        ActProcessResponse,
        ActTransferCorporateCredits,
        ActWaitForDeviceClientSubscribe,
        ActWaitForDeviceCorporateTransfer,
        ActWaitForXmlFileExport
    }

    /// <summary>
    /// Why a licence is returned.
    /// </summary>
    public enum EnumReturnReasonType
    {
        NotSpecified = 0
    }

    /// <summary>
    /// Kind of virtual machine the program runs in.
    /// </summary>
    public enum EnumHypervisorType
    {
        None = 0,
        Other
    }

    /// <summary>
    /// One licence held in trusted storage or on a licence server.
    /// </summary>
    public class TSLicenseInfo
    {
        public string FulfillmentId = string.Empty;
        public string ActivationId = string.Empty;
        public string ProductName = string.Empty;
        public string ProductVersion = string.Empty;
        public string FulfillmentType = string.Empty;
        public string ExpirationDate = string.Empty;
        public bool IsDisabledStatus;
        public int TrustedBits;
        public string ActivationServerChain = string.Empty;
        public string ActivationDispreadId = string.Empty;
        public string PartNumber = string.Empty;
        public string CorporateLicenseCompany = string.Empty;
        public int HybridCount;
    }

    /// <summary>
    /// A composite request kept in trusted storage.
    /// </summary>
    public class CTStoredRequestInfo
    {
        public string RequestReference = string.Empty;
    }
}

namespace ActBrickDotNetWrapper.Application
{
    /// <summary>
    /// Placeholder: the program only imports this namespace.
    /// </summary>
    internal static class ApplicationNamespace
    {
    }
}
