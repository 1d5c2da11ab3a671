// Stand-in for LotusAPI's network helpers: a real ICMP ping.
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace LotusAPI
{
    public static class NetUtils
    {
        public static async Task<bool> PingHost(string host)
        {
            // Mono answers a ping of "" as a success, so the empty host is refused here.
            if (string.IsNullOrWhiteSpace(host))
                return false;
            try
            {
                using (var ping = new Ping())
                    return (await ping.SendPingAsync(host, 1000)).Status == IPStatus.Success;
            }
            // Mono throws a SocketException, not a PingException, for a host name that does not resolve.
            catch (Exception ex) when (ex is PingException || ex is SocketException)
            {
                return false;
            }
        }
    }
}
