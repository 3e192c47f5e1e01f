using System;
using ObmeDor.Core.DataGateways;
using ObmeDor.Core.Source;
using Pelvazo.Text;

namespace ObmeDor.UI.DataGateways {
	/// <summary>
	/// Wraps a gateway so that its name is escaped for use as a Windows file name. The setters
	/// write straight through to the wrapped gateway.
	/// </summary>
	public class SanitizedDataGateway {
		private IDataGateway dataGateway;

		public SanitizedDataGateway(IDataGateway dataGateway) {
			this.dataGateway = dataGateway;
		}

		public DataGatewayId Id => dataGateway.Id;
		public string Name {
			// Used for the MSI's FileName entry, which has a very strict set of disallowed characters, including all those disallowed by Windows.
			get => dataGateway.Name.EscapeForWindowsFileName();
			// The raw value is stored unescaped, and escaping happens only when the name is read.
			set => dataGateway.Name = value;
		}
		public string Token => dataGateway.Token;
		public Guid UpgradeCode => dataGateway.UpgradeCode;
		public string MachineName => dataGateway.LastConnectedMachineName;
		public bool IsConnected {
			get => dataGateway.IsConnected;
			set => dataGateway.IsConnected = value;
		}
		public DateTime? LastConnected {
			get => dataGateway.LastConnected;
			set => dataGateway.LastConnected = value;
		}
	}
}
