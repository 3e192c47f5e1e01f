using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Pelvazo.SystemInfo
{
	/// <summary>
	/// Hardware facts that identify this machine.
	/// </summary>
	public static class MachineFingerprint
	{
		/// <summary>
		/// The physical addresses of the network adapters, as hex digits without separators
		/// (loopback and adapters without an address are left out), in adapter order.
		/// </summary>
		public static IEnumerable<string> GetMacAddressList()
		{
			return NetworkInterface.GetAllNetworkInterfaces()
				.Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
				.Select(n => n.GetPhysicalAddress().ToString())
				.Where(address => address.Length > 0)
				.Distinct();
		}
	}
}
