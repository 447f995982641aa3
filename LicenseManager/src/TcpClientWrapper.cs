/*
 * Uses a session's license fetch from a server as a reachability check and stores the outcome in
 * IsPingSucessful.
 */
using System.Globalization;

namespace JaldeMex.LicenseManager.Utility
{
    public class TcpClientWrapper
    {
        public bool IsPingSucessful { get; set; }

        /// <summary>
        /// Any exception from FetchLicensesFromServer counts as a failed ping instead of propagating.
        /// </summary>
        public void Connect(string ip, int port, SessionData session)
        {
            try
            {
                IsPingSucessful = session.FetchLicensesFromServer(ip, port);
            }
            catch
            {
                IsPingSucessful = false;
            }
        }

        public bool CheckServerConnection(string ip, string port, SessionData session)
        {
            // int.Parse throws on a non-numeric port before Connect runs, so that error reaches
            // the caller and is not counted as a failed ping.
            Connect(ip, int.Parse(port, CultureInfo.InvariantCulture), session);
            return IsPingSucessful;
        }
    }
}
