using System.Net;
using System.Net.Sockets;

namespace GameCore
{
	/// <summary>
	/// Turns host and port into the address string to use, IPv6 in brackets. It never connects.
	/// </summary>
	public class IPV6Proxy
	{
		public string GetIPType(string host, int port, out string newHost, out AddressFamily family)
		{
			IPAddress address;
			family = AddressFamily.InterNetwork;
			newHost = host;
			if (IPAddress.TryParse(host, out address) && address.AddressFamily == AddressFamily.InterNetworkV6)
			{
				family = AddressFamily.InterNetworkV6;
				newHost = "[" + address + "]";
			}
			return newHost + ":" + port;
		}
	}
}
