using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Settings.New;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
	/// <summary>
	/// Provides access to the ProvisionedMsSqlWarehouseServerController information.
	/// </summary>
	[TypeScriptService]
	[Pelvazo.Web.Core.Lock(Pelvazo.Web.Core.Controllers.LockType.None)]
	public class ProvisionedMsSqlWarehouseServerController : Controller
	{
		/// <summary>
		/// This controller takes no lock, so requests do not wait on or block model reads and
		/// writes.
		/// </summary>
		private readonly ProvisionedMsSqlServerWarehouseConnectionInfoSetting _connectionInfoSetting;
		/// <summary>
		/// Initializes a new instance of the <see cref="ProvisionedMsSqlWarehouseServerController"/> class.
		/// </summary>
		/// <param name="connectionInfoSetting">The ProvisionedWarehouseDatabaseConnectionInfo setting.</param>
		public ProvisionedMsSqlWarehouseServerController(
			ProvisionedMsSqlServerWarehouseConnectionInfoSetting connectionInfoSetting)
		{
			_connectionInfoSetting = connectionInfoSetting;
		}
		/// <summary>
		/// Gets the connection settings.
		/// </summary>
		public JsonNetResult<ProvisionedMsSqlWarehouseConnectionInfoViewModel> GetConnectionSettings()
		{
			// Safe applies the factory only when a value is present, so a warehouse that is not
			// provisioned leaves the result without a view model instead of failing.
			return JsonNetResult.CreateForTypeScript(_connectionInfoSetting.Value
				.Safe(CreateConnectionSettingsViewModel));
		}
		private static ProvisionedMsSqlWarehouseConnectionInfoViewModel CreateConnectionSettingsViewModel(
			GarmeFen.Core.Settings.ProvisionedWarehouseConnectionInfo connectionInfo)
		{
			return new ProvisionedMsSqlWarehouseConnectionInfoViewModel(connectionInfo);
		}
	}
}
