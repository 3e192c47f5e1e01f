/*
 * Decides whether a gateway's reported API version can work with this server.
 */
using Autofac.AttributeExtensions;
using NuGet;
using ObmeDor.Core.DataGateways;


namespace ObmeDor.UI.DataGateways {
	[SingleInstance(As = new[] { typeof(IDataGatewayVersionStatusChecker) })]
	public class DataGatewayVersionStatusChecker : IDataGatewayVersionStatusChecker {
		private readonly IDataGatewayPackageInfo gatewayPackageInfo;
		private readonly IDataGatewayPackageConstraints gatewayPackageConstraints;

		public DataGatewayVersionStatusChecker(IDataGatewayPackageInfo gatewayPackageInfo, IDataGatewayPackageConstraints dataGatewayPackageConstraints) {
			this.gatewayPackageInfo = gatewayPackageInfo;
			gatewayPackageConstraints = dataGatewayPackageConstraints;
		}

		// The result has three values. It is false when a reported version is below 8.0, and null
		// when the gateway is not connected. Otherwise it is whether the version lies in the
		// supported API range. A connected gateway with no reported version passes the first
		// check, because null is not false, and is then tested with the fallback version below.
		public bool? IsCompatible(IDataGateway gateway) {
			if (CanVersionConnect(gateway) == false)
				return false;
			if (!gateway.IsConnected)
				return null;

			SemanticVersion gatewayApiVersion = gateway.ApiVersion ?? SemanticVersion.Parse("2.0.172-1-0-ec61a39");
			return CanUpgrade(gatewayApiVersion);

		}

		private bool CanUpgrade(SemanticVersion gatewayApiVersion) =>
			gatewayPackageConstraints.GetSupportedApiVersionConstraint(gatewayPackageInfo).Satisfies(gatewayApiVersion);

		// Returns null when no version is reported, so callers can tell an unknown version apart
		// from one that is too old.
		public bool? CanVersionConnect(IDataGateway gateway)
			=> gateway.ApiVersion == null ? (bool?)null : gateway.ApiVersion >= VersionWhenGatewayTokenAdded;

		private static SemanticVersion VersionWhenGatewayTokenAdded => new SemanticVersion("8.0");
	}
}
