// Stand-in for the licence server's option-file reader service library: the WCF service
// contract only (the client reaches the service with ChannelFactory<IOptFileReader>).
namespace WcfOptionfileReaderServiceLibrary
{
    using System.ServiceModel;

    /// <summary>
    /// Service contract of the option-file reader service on a licence server.
    /// </summary>
    [ServiceContract]
    public interface IOptFileReader
    {
        /// <summary>
        /// Returns the text of the licence server's option file.
        /// </summary>
        /// <returns>The option file content.</returns>
        [OperationContract]
        string ReadOptFile();
    }
}
