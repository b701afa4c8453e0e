using System.Net;
using System.Net.Sockets;

namespace Framework.UI
{
    /// <summary>
    /// Static wrapper over the host name lookup; holds no state, so callers never need an instance.
    /// </summary>
    public class NetworkUtilities
    {
        #region Computer / Network
        /// <summary>
        /// Retrieves the name of the local computer.
        /// </summary>
        /// <returns></returns>
        public static string GetComputerName()
        {
            return Dns.GetHostName();
        }

        #endregion
    }
}
