// Stand-in for the licensing engine's result codes and English text tables (error messages and
// resource texts) for the codes and ids the program asks for.
namespace ActBrickDotNetWrapper
{
    using System.Collections.Generic;

    /// <summary>
    /// Result codes of the stand-in (0 = success).
    /// </summary>
    internal static class Result
    {
        internal const uint Success = 0;
        internal const uint StorageFailed = 0x80000A01;
        internal const uint InvalidArgument = 0x80000A02;
        internal const uint NoRequest = 0x80000A03;
        internal const uint FulfillmentNotFound = 0x80000A04;
        internal const uint RequestNotFound = 0x80000A05;
        internal const uint PendingNotFound = 0x80000A06;
        internal const uint AsrInvalid = 0x80000A07;
        internal const uint FileFailed = 0x80000A08;
        internal const uint Denied = 0x80000A10;
        internal const uint ServerRefused = 0x80000A11;
        internal const uint ResponseRejected = 0x80000A12;
        internal const uint LicenseBufferTooSmall = 0x80000C03;
        internal const uint RequestBufferTooSmall = 0x80000E00;
    }

    /// <summary>
    /// Deny reasons the back office gives (resource ids).
    /// </summary>
    internal static class DenyReason
    {
        internal const uint Generic = 0x901B;
        internal const uint Activation = 0x9011;
        internal const uint Return = 0x9012;
        internal const uint Repair = 0x9013;
        internal const uint Response = 0x9014;
        internal const uint ResponseUnreadable = 0x9015;
    }

    /// <summary>
    /// Transaction status ids (resource ids).
    /// </summary>
    internal static class Status
    {
        internal const uint Sent = 0x9201;
        internal const uint Denied = 0x9202;
        internal const uint Refused = 0x9203;
    }

    /// <summary>
    /// The engine's English texts.
    /// </summary>
    internal static class Texts
    {
        /// <summary>
        /// Error class and order text of each result code.
        /// </summary>
        internal static readonly Dictionary<uint, string[]> Errors = new Dictionary<uint, string[]>
        {
            { Result.StorageFailed, new[] { "Trusted storage:", "the storage file cannot be read or written, or holds a damaged record." } },
            { Result.InvalidArgument, new[] { "Request:", "a required value is missing or malformed." } },
            { Result.NoRequest, new[] { "Composite request:", "no request has been created or loaded." } },
            { Result.FulfillmentNotFound, new[] { "Trusted storage:", "the fulfillment was not found." } },
            { Result.RequestNotFound, new[] { "Composite request:", "the stored request was not found." } },
            { Result.PendingNotFound, new[] { "Short code:", "no request is pending for this product." } },
            { Result.AsrInvalid, new[] { "Short code:", "the product's ASR file is missing or does not name the fulfillment." } },
            { Result.FileFailed, new[] { "File:", "the request file cannot be written." } },
            { Result.Denied, new[] { "Activation server:", "the request was denied." } },
            { Result.ServerRefused, new[] { "License server:", "the server refused the request." } },
            { Result.ResponseRejected, new[] { "Short code:", "the response code was not accepted." } },
            { Result.LicenseBufferTooSmall, new[] { "Trusted storage:", "the licence buffer is too small." } },
            { Result.RequestBufferTooSmall, new[] { "Composite request:", "the stored request buffer is too small." } }
        };

        /// <summary>
        /// Resource texts by id; "%s" is filled in by the caller.
        /// </summary>
        internal static readonly Dictionary<uint, string> Resources = new Dictionary<uint, string>
        {
            { DenyReason.Generic, "The activation server denied the request (reason %s)." },
            { DenyReason.Activation, "The activation server denied the activation." },
            { DenyReason.Return, "The activation server denied the return." },
            { DenyReason.Repair, "The activation server denied the repair." },
            { DenyReason.Response, "The response was not issued by the activation server for this computer." },
            { DenyReason.ResponseUnreadable, "The response file cannot be read." },
            { 0x9100 + (uint)EnumActionType.ActActivate, "Activation" },
            { 0x9100 + (uint)EnumActionType.ActReturn, "Return" },
            { 0x9100 + (uint)EnumActionType.ActRepair, "Repair" },
            { 0x9100 + (uint)EnumActionType.ActProcessResponse, "Processing of the response" },
            { 0x9100 + (uint)EnumActionType.ActTransferCorporateCredits, "Transfer of corporate credits" },
            { 0x9100 + (uint)EnumActionType.ActWaitForDeviceClientSubscribe, "Waiting for the device client to subscribe" },
            { 0x9100 + (uint)EnumActionType.ActWaitForDeviceCorporateTransfer, "Waiting for the corporate transfer" },
            { 0x9100 + (uint)EnumActionType.ActWaitForXmlFileExport, "Waiting for the XML file export" },
            { Status.Sent, "of %s was sent." },
            { Status.Denied, "of %s was denied." },
            { Status.Refused, "of %s was refused." },
            { (uint)EnumSwActStringId.StLicenseManFreeDialogHeaderState, "Activate a free tool" },
            { (uint)EnumSwActStringId.StLicenseManAddFreeExtraInstruction, "A free tool is activated with the order number of its free order." },
            { (uint)EnumSwActStringId.StLicenseManIndividualEnterOrderNumberHeader, "Enter your order number" },
            { (uint)EnumSwActStringId.StLicenseManIndividualEnterOrderNumberSubHeader, "The order number identifies your free tool order." },
            { (uint)EnumSwActStringId.StLicenseManIndividualEnterOrderNumberHint, "You find it in the confirmation e-mail of the order." },
            { (uint)EnumSwActStringId.StLicenseManIndividualEnterOrderNumberInstruction, "Type the order number exactly as the e-mail shows it." },
            { (uint)EnumSwActStringId.StLicenseManIndividualEnterOrderNumberScreenShotHint, "The e-mail shows it beside \"Order number\"." },
            { (uint)EnumSwActStringId.StLicenseManIndividualSeWeb, "Open My Products on the web portal" }
        };
    }
}
