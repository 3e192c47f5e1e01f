using Autofac.AttributeExtensions;
using NuGet;
using ObmeDor.NuGet;

namespace ObmeDor.UI.DataGateways {
	/// <summary>
	/// Builds the NuGet version ranges that decide which gateway and installer packages and API
	/// versions work together.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IDataGatewayPackageConstraints) })]
	internal class DataGatewayPackageConstraints : IDataGatewayPackageConstraints {
		private DataSource.DataSourceProcess.IDataSourceProcessApiPackages dataSourceProcessApiPackages;

		public DataGatewayPackageConstraints(DataSource.DataSourceProcess.IDataSourceProcessApiPackages dataSourceProcessApiPackages) {
			this.dataSourceProcessApiPackages = dataSourceProcessApiPackages;
		}

		// The range runs from the earliest supported API version up to the pinned version, both
		// inclusive. With the switch on, the upper bound widens to the pinned version's next-major
		// limit, so newer minor versions also count as compatible.
		public IVersionSpec GetSupportedApiVersionConstraint(IDataGatewayPackageInfo versionInfo) {
			return new VersionSpec {
				MinVersion = versionInfo.EarliestSupportedApiVersion,
				IsMinInclusive = true,
				MaxVersion = ModellerSwitch.SupportNewerDataGatewayMinorVersions.Enabled
					? versionInfo.PinnedApiPackage.Version.AsRangeFromMinorToNextMajor().MaxVersion
					: versionInfo.PinnedApiPackage.Version,
				IsMaxInclusive = true
			};
		}

		// A gateway package qualifies only if its API dependency falls within the pinned version's
		// minor-to-specific range and it can also run package startup.
		public IPackageConstraint GetDataGatewayPackageConstraint(IDataGatewayPackageInfo versionInfo) {
			return PackageConstraint.SatisfiesAll(
				PackageConstraint.IsPackage(versionInfo.DataGatewayPackageId),
				PackageConstraint.HasDependency(versionInfo.PinnedApiPackage.Id,
					versionInfo.PinnedApiPackage.Version.AsRangeFromMinorToSpecificVersion()),
				// Must have a dependency on an API package capable of running Package Startup
				ProcessStartupApiConstraint()
			);
		}

		// All four conditions must hold, so a single mismatched dependency rejects the installer
		// package.
		public IPackageConstraint GetDataGatewayInstallerConstraint(IDataGatewayPackageInfo versionInfo) {
			return PackageConstraint.SatisfiesAll(
				PackageConstraint.IsPackage(versionInfo.InstallerPackageId),
				// Api dependency of installer has the earliest-supported floored minor version and maximum version range on the nuget one.
				// e.g. when a gateway v2.0.228-2 is being created, the installer API dependency may be 2.0.228-2.
				// This allows us to keep the installer version in lock-step with the gateway version but also to use the installer with earlier gateway versions which it was known to be compatible with.
				PackageConstraint.HasDependency(
					versionInfo.PinnedApiPackage.Id,
					GetGatewayInstallerApiVersionConstraint(versionInfo)),
				PackageConstraint.HasDependency(
					versionInfo.PinnedInstallerCustomizationApiPackage.Id,
					versionInfo.PinnedInstallerCustomizationApiPackage.Version.AsRangeFromMinorToNextMajor()),
				// Must have a dependency on an API package capable of running Package Startup
				ProcessStartupApiConstraint()
			);
		}

		// Only the major version has to match the startup API version known to this process.
		private IPackageConstraint ProcessStartupApiConstraint()
			=> PackageConstraint.HasDependency(
				dataSourceProcessApiPackages.DataSourceProcessStartupApi.Name,
				new SemanticVersion(dataSourceProcessApiPackages.DataSourceProcessStartupApi.Version).AsRangeSameMajor());

		// Unlike GetSupportedApiVersionConstraint, the upper bound here always stays at the pinned
		// version, whatever the switch says.
		private static IVersionSpec GetGatewayInstallerApiVersionConstraint(IDataGatewayPackageInfo versionInfo)
			=> new VersionSpec {
				MinVersion = versionInfo.EarliestSupportedApiVersion,
				IsMinInclusive = true,
				MaxVersion = versionInfo.PinnedApiPackage.Version,
				IsMaxInclusive = true
			};
	}
}
