/*
 * Fetches the text of a concurrent license server's option file over WCF. ReadOptionFileContent
 * first asks GetAvailablePort for the first port in a small fixed range that accepts a TCP
 * connection on the server, then calls ProbeOptionFileReaderPort on the OptFileReaderService
 * address at that port. Each step reports failure through OptionFileReaderResult instead of
 * throwing. Callers should read OptionFileContent only when IsOptionFileReadSuccessful is true,
 * because it is left null when no port answers.
 */
namespace JaldeMex.LicenseManager.Utility
{
    using System;
    using System.Net;
    using System.Net.Security;
    using System.Net.Sockets;
    using System.ServiceModel;
    using WcfOptionfileReaderServiceLibrary;

    /// <summary>
    /// This helper method class is used to read optionFile from the floatingLicenseServer
    /// </summary>
    public static class OptionFileReadHelper
    {
        /// <summary>
        /// Initial port to to find free port
        /// </summary>
        private static int initialPort = 27012;

        /// <summary>
        /// End Port to search free port
        /// </summary>
        private static int endPort = 27016;

        /// <summary>
        /// Reads option File Content from the float License Server
        /// </summary>
        /// <param name="ELSIpAddress">IP Address of concurrent license server</param>
        /// <returns>options file content is returned by value with success in optionFilereader result</returns>
        public static OptionFileReaderResult ReadOptionFileContent(string ELSIpAddress)
        {
            OptionFileReaderResult optionFileReaderResult = new OptionFileReaderResult();

            try
            {
                // The result starts as unsuccessful with null content, and it is returned that way
                // when no port answers.
                optionFileReaderResult.IsOptionFileReadSuccessful = false;

                //Read the option file by parsing the option file reader port in the concurrent server
                int optionsFilereaderPort = GetAvailablePort(initialPort, ELSIpAddress);

                //If a free port is available then read the option file, if not return the result with isSuccess state as false.
                if (optionsFilereaderPort != 0)
                    optionFileReaderResult = ProbeOptionFileReaderPort("http://" + ELSIpAddress + ":" + optionsFilereaderPort + "/OptFileReaderService");

                return optionFileReaderResult;
            }
            catch (Exception)
            {
                // Any exception becomes an unsuccessful result, so this method does not throw to
                // its caller.
                optionFileReaderResult.IsOptionFileReadSuccessful = false;
                return optionFileReaderResult;
            }
        }

        /// <summary>
        /// For a given IP address, gets a free port from the initial port and ends at the given last port
        /// </summary>
        /// <param name="startingPort">the starting port number of the check</param>
        /// <param name="ipAddress">the IP address of the power management server</param>
        /// <returns>the available free port in the server</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "using block is used, Disposing of object will be taken care by .Net Framework")]
        private static int GetAvailablePort(int startingPort, string ipAddress)
        {
            // This one second serves as the send and receive timeouts in milliseconds and as the
            // wait for each connect. Ports run from startingPort up to but excluding endPort,
            // which is 27012 through 27015 with the fields' values, so a server that answers on
            // none of them costs about four seconds.
            int timeout = 1;

            // Loop through all free ports
            for (int port = startingPort; port < endPort; port++)
            {
                // Connect to server and free port and create a new instance of TCPClient to dispose off at the end
                using (TcpClient tcpClient = new TcpClient())
                {
                    try
                    {
                        // Connect to the server, for 1 second
                        tcpClient.ReceiveTimeout = timeout * 1000;
                        tcpClient.SendTimeout = timeout * 1000;
                        IAsyncResult result = tcpClient.BeginConnect(ipAddress, port, null, null);

                        try
                        {
                            // Check for timeout
                            if (result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(timeout), false))
                            {
                                // A refused connection completes too; EndConnect then throws and
                                // the next port is tried.
                                tcpClient.EndConnect(result);
                                // return the continuing free port
                                return port;
                            }
                        }
                        catch
                        {
                            // close the connection, if exception is caught
                            tcpClient.Close();
                        }
                    }
                    catch
                    {
                        // close the connection, if exception is caught
                        tcpClient.Close();
                    }
                }
            }

            // Zero means no port in the range accepted a connection, and ReadOptionFileContent
            // then skips the WCF call.
            return 0;
        }

        /// <summary>
        /// Used to probe the reachOptionFileReader port in a loop
        /// </summary>
        /// <param name="ELSUrl">IPAddress of float License Server</param>
        /// <returns>Reports the success of Reading optionFile from float Server</returns>
        private static OptionFileReaderResult ProbeOptionFileReaderPort(string ELSUrl)
        {
            ChannelFactory<IOptFileReader> channelFactory = null;

            EndpointAddress endpointAddress = null;

            // The factory uses a BasicHttpBinding with default settings and is disposed when the
            // using block ends.
            using (channelFactory = new ChannelFactory<IOptFileReader>(new BasicHttpBinding()))
            {
                OptionFileReaderResult optionFileReaderResult = new OptionFileReaderResult();

                try
                {
                    endpointAddress = new EndpointAddress(ELSUrl);
                    // A single ReadOptFile call returns the whole option file as one string, which
                    // the caller splits into lines.
                    string optionfileContent = channelFactory.CreateChannel(endpointAddress).ReadOptFile();
                    // The factory is closed explicitly on both the success and failure paths
                    // before the using block disposes it.
                    channelFactory.Close();
                    optionFileReaderResult.IsOptionFileReadSuccessful = true;
                    optionFileReaderResult.OptionFileContent = optionfileContent;
                    return optionFileReaderResult;
                }
                catch (Exception)
                {
                    // On any failure of channel creation or the call, the result is unsuccessful
                    // and its content is empty rather than null.
                    channelFactory.Close();
                    optionFileReaderResult.IsOptionFileReadSuccessful = false;
                    optionFileReaderResult.OptionFileContent = string.Empty;
                    return optionFileReaderResult;
                }
            }
        }
    }
}
