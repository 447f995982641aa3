namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.ComponentModel;
    using System.Globalization;

    /// <summary>
    /// A class to convert utility task.
    /// </summary>
    public class UtilityTaskConverter : TypeConverter
    {
        /// <summary>
        /// Returns whether this converter can convert an object of the given type to
        /// the type of this converter, using the specified context.
        /// </summary>
        /// <param name="context">Type descriptor value.</param>
        /// <param name="sourceType">Type of the source.</param>
        /// <returns>Source type of the converter.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Accepts a UtilityTask source as well as anything the base converter accepts, which
            // includes strings.
            if (typeof(UtilityTask) == sourceType)
            {
                return true;
            }
            else
            {
                return base.CanConvertFrom(context, sourceType);
            }
        }

        /// <summary>
        /// Converts the given value to the type of this converter.
        /// </summary>
        /// <param name="context">Type descriptor value.</param>
        /// <param name="culture">Culture to be used.</param>
        /// <param name="value">Value to be brought.</param>
        /// <returns>Converted utility task.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Only strings are converted here; any other value goes to the base converter, which
            // throws for types it cannot convert.
            string str = value as string;
            if (str != null)
            {
                // A string that matches no task name returns None rather than throwing.
                UtilityTask task = UtilityTask.None;

                // "Activate License"
                if (str.Equals(UtilityTask.Activate.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    task = UtilityTask.Activate;
                }

                // "Return License"
                if (str.Equals(UtilityTask.Return.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    task = UtilityTask.Return;
                }
                else if (str.Equals(UtilityTask.Update.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    // "Upload Return File"
                    task = UtilityTask.Update;
                }
                else if (str.Equals(UtilityTask.Repair.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    // "Repair Activation File"
                    task = UtilityTask.Repair;
                }
                else if (str.Equals(UtilityTask.Complete.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    // "Complete Return"
                    task = UtilityTask.Complete;
                }

                return task;
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}
