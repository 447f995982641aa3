namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.ComponentModel;
    using System.Globalization;

    /// <summary>
    /// A class to convert the licensing engine's fulfillment type texts.
    /// </summary>
    public class FulfillmentTypeConverter : TypeConverter
    {
        /// <summary>
        /// Returns whether this converter can convert from the given type.
        /// </summary>
        /// <param name="context">Type descriptor value.</param>
        /// <param name="sourceType">Type of the source.</param>
        /// <returns>True for strings.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return typeof(string) == sourceType || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converts an engine text to a fulfillment type; an unknown text throws.
        /// </summary>
        /// <param name="context">Type descriptor value.</param>
        /// <param name="culture">Culture to be used.</param>
        /// <param name="value">Value to be brought.</param>
        /// <returns>Converted fulfillment type.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string str = value as string;
            if (str != null)
            {
                switch (str.Trim())
                {
                    case UtilityLiterals.EnumUndefined:
                        return FulfillmentType.Undefined;
                    case UtilityLiterals.FulfillTypeAny:
                        return FulfillmentType.Any;
                    case UtilityLiterals.FulfillTypeFloating:
                        // Detached from a licence server: shown in the floating list.
                        return FulfillmentType.Server;
                    case UtilityLiterals.FulfillTypeFreeTool:
                        return FulfillmentType.FreeTool;
                    case UtilityLiterals.FulfillTypeHybrid:
                        return FulfillmentType.Hybrid;
                    case UtilityLiterals.FulfillTypeOther:
                        // The one type the other texts leave (CorporateTrial is derived from Trial).
                        return FulfillmentType.Concurrent;
                    case UtilityLiterals.FulfillTypeShortCode:
                        return FulfillmentType.ShortCode;
                    case UtilityLiterals.FulfillTypeTrial:
                        return FulfillmentType.Trial;
                    default:
                        throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Unknown fulfillment type '{0}'.", str));
                }
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Converts a fulfillment type to its display text.
        /// </summary>
        /// <param name="context">Type descriptor value.</param>
        /// <param name="culture">Culture to be used.</param>
        /// <param name="value">Value to be converted.</param>
        /// <param name="destinationType">Type of the destination.</param>
        /// <returns>The display text.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is FulfillmentType)
            {
                switch ((FulfillmentType)value)
                {
                    case FulfillmentType.Any:
                        return UtilityLiterals.FulfillTypeAny;
                    case FulfillmentType.Server:
                        return UtilityLiterals.FulfillTypeFloating;
                    case FulfillmentType.FreeTool:
                        return UtilityLiterals.FulfillTypeFreeTool;
                    case FulfillmentType.Hybrid:
                        return UtilityLiterals.FulfillTypeHybrid;
                    case FulfillmentType.Concurrent:
                        return UtilityLiterals.FulfillTypeOther;
                    case FulfillmentType.ShortCode:
                        return UtilityLiterals.FulfillTypeShortCode;
                    case FulfillmentType.Trial:
                        return UtilityLiterals.FulfillTypeTrial;
                    case FulfillmentType.Undefined:
                        return UtilityLiterals.EnumUndefined;
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// A class to convert a tool language name.
    /// </summary>
    public class ToolLanguageConverter : TypeConverter
    {
        /// <summary>
        /// Returns whether this converter can convert from the given type.
        /// </summary>
        /// <param name="context">Type descriptor value.</param>
        /// <param name="sourceType">Type of the source.</param>
        /// <returns>True for strings.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return typeof(string) == sourceType || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converts a language name (any case) to the language; other names throw.
        /// </summary>
        /// <param name="context">Type descriptor value.</param>
        /// <param name="culture">Culture to be used.</param>
        /// <param name="value">Value to be brought.</param>
        /// <returns>Converted language.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string str = value as string;
            if (str != null)
            {
                foreach (string name in Enum.GetNames(typeof(ToolLanguage)))
                {
                    if (name != ToolLanguage.Undefined.ToString() && name.Equals(str.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        return Enum.Parse(typeof(ToolLanguage), name);
                    }
                }

                throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Unknown language '{0}'.", str));
            }

            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// A class to convert a licence state to its display text.
    /// </summary>
    public class LicenseStateConverter : TypeConverter
    {
        /// <summary>
        /// Converts a licence state to its display text.
        /// </summary>
        /// <param name="context">Type descriptor value.</param>
        /// <param name="culture">Culture to be used.</param>
        /// <param name="value">Value to be converted.</param>
        /// <param name="destinationType">Type of the destination.</param>
        /// <returns>The display text.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is LicenseState)
            {
                switch ((LicenseState)value)
                {
                    case LicenseState.Enabled:
                        return UtilityLiterals.StateEnabled;
                    case LicenseState.Disabled:
                        return UtilityLiterals.StateDisabled;
                    case LicenseState.Expired:
                        return UtilityLiterals.StateExpired;
                    case LicenseState.Untrusted:
                        return UtilityLiterals.StateUntrusted;
                    case LicenseState.Borrowed:
                        return UtilityLiterals.StateBorrowed;
                    default:
                        return UtilityLiterals.EnumUndefined;
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// A class to convert a licence type to its display text.
    /// </summary>
    public class LicenseTypeConverter : TypeConverter
    {
        /// <summary>
        /// Converts a licence type to its display text.
        /// </summary>
        /// <param name="context">Type descriptor value.</param>
        /// <param name="culture">Culture to be used.</param>
        /// <param name="value">Value to be converted.</param>
        /// <param name="destinationType">Type of the destination.</param>
        /// <returns>The display text.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is LicenseType)
            {
                switch ((LicenseType)value)
                {
                    case LicenseType.Permanent:
                        return UtilityLiterals.LicenseTypePermanent;
                    case LicenseType.Limited:
                        return UtilityLiterals.LicenseTypeLimited;
                    case LicenseType.Undefined:
                        return UtilityLiterals.EnumUndefined;
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
