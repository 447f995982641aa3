namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Failure of a License Manager operation, e.g. sending the request mail.
    /// </summary>
    [Serializable]
    public class ManagerException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagerException"/> class.
        /// </summary>
        public ManagerException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagerException"/> class.
        /// </summary>
        /// <param name="message">Error message.</param>
        public ManagerException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagerException"/> class.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="innerException">The failure behind it.</param>
        public ManagerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagerException"/> class from serialized data.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Streaming context.</param>
        protected ManagerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
