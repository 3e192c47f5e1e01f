/*
 * Holds the three MSI identity codes written into a gateway installer.
 */
using System;

namespace ObmeDor.UI.DataGateways {
	public class DataGatewayMsiInfo {
		public Guid PackageCode { get; set; }
		public Guid UpgradeCode { get; set; }
		public Guid ProductCode { get; set; }
	}
}
