/*
 * Exposes the provisioned cube connection info by returning the injected setting's value, so
 * callers depend on the provider interface rather than on the setting itself.
 */
using Serilog;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.UI.ModelServers {
	[InstancePerDependency]
	public class ProvisionedCubeConnectionInfoProvider : IProvisionedCubeConnectionInfoProvider {
		readonly ProvisionedCubeConnectionInfoSetting _provisionedCubeConnectionInfoSetting;

		public ProvisionedCubeConnectionInfoProvider(ProvisionedCubeConnectionInfoSetting provisionedCubeConnectionInfoSetting) {
			_provisionedCubeConnectionInfoSetting = provisionedCubeConnectionInfoSetting;
		}

		public ProvisionedCubeConnectionInfo ProvisionedCubeConnectionInfo {
			get {
				Log.Debug("Reading provisioned cube connection info setting");
				// Reads Value on every get and logs each read at debug level; the provider keeps
				// no copy of its own.
				return _provisionedCubeConnectionInfoSetting.Value;
			}
		}
	}
}
