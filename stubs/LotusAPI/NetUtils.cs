// Stand-in for LotusAPI's network helpers: a real ICMP ping.
using System.Net.NetworkInformation;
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
            catch (PingException)
            {
                return false;
            }
        }
    }
}
