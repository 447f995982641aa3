/*
 * Holds compile-time constants only: names of rich-text documents, registry and event-log names,
 * column and node names for reading license data, and numeric limits. None of it has state or
 * behavior. Because public const values are copied into each calling assembly at compile time, a
 * change reaches other assemblies only when they are rebuilt.
 */
using System;

namespace JaldeMex.LicenseManager.Utility
{
    public static class RtfFiles
    {
        public const String Support = "Support.rtf";

        public const String AssignLicense = "AssignLicense.rtf";

        public const String AssignReminder = "AssignReminder.rtf";

        public const String ReturnReminder = "ReturnReminder.rtf";

        public const String InstructionWebToPC = "InstructionWeboPC.rtf";

        public const String InstructionPhone = "InstructionPhone.rtf";

        public const String MethodWebToPC = "MethodWeboPC.rtf";

        public const String MethodByWeb = "MethodByWeb.rtf";

        public const String MethodPhone = "MethodPhone.rtf";

        public const String MethodMail = "MethodMail.rtf";

        public const String MethodMobile = "MethodMobile.rtf";

    }

    internal static class CommonBrickLiterals
    {
        /// <summary>
        /// Relative registry path in a verbatim string, so each backslash stays literal. It has no
        /// hive prefix, so it must be opened under a root key chosen by the caller.
        /// </summary>
        internal const String RegistryEventLogPath = @"SYSTEM\CurrentControlSet\services\eventlog";

        internal const String RegistryEventLogKey = "EventMessageFile";

        internal const String EventLogSourceName = "Application";

        internal const String EventLogBrickSource = "LM_UI";
    }

    public static class CommonLiterals
    {
        public const String ColumnProductName = "ProductName";

        public const String ColumnProductVersion = "ProductVersion";

        public const String AsrNodeFulfillmentId = "FulfillmentId";

        public const String AsrNodeFulfillmentDictionary = "FulfillmentDictionary";

        public const String AsrNodeKey = "key";

        public const String AsrNodeFeatures = "features";

        public const String AsrNodeValue = "Value";

        public const String AsrNodeShortCode = "ShortCode";

        public const String AsrNodeProductId = "ProductId";

        public const String AsrNodeExpiry = "Expiry";

        public const String AsrNodeName = "Name";

        public const String AsrNodeFulfillmentType = "FulfillmentType";

        public const String AsrNodePublisherDuration = "PUBLISHER_DEFINED_DURATION";

        public const String AsrNodeDataDictionary = "DataDictionary";

        /// <summary>
        /// Both feature-line prefixes include the '=' separator itself.
        /// </summary>
        public const String AsrFeatureLineSerialId = "SN=";

        public const String AsrFeatureLinePartId = "PN=";

        public const String ColumnExpirationDate = "ExpirationDate";
    }

    public static class UtilityConstants
    {
        public const Int32 FullyTrustedBits = 7;

        /// <summary>
        /// 65535 is the largest 16-bit unsigned value, which is the highest valid TCP or UDP port
        /// number.
        /// </summary>
        public const Int32 MaxPortAllowed = 65535;

        public const Int32 MinIdLength = 16;

        /// <summary>
        /// 5 × 1024 × 1024 = 5242880, so the limit is five binary megabytes expressed in bytes.
        /// </summary>
        public const int FileSizeLimit = 5242880; // 5 MB (Megabytes)
    }
}
