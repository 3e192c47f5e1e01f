using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Settings.New;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
	/// <summary>
	/// Provides access to the ProvisionedCubeServerController information.
	/// </summary>
	[TypeScriptService]
	[Pelvazo.Web.Core.Lock(Pelvazo.Web.Core.Controllers.LockType.None)]
	public class ProvisionedCubeServerController : Controller
	{
		/// <summary>
		/// Takes no lock, so reading the cube connection setting neither waits on nor blocks model
		/// operations.
		/// </summary>
		private readonly ProvisionedCubeConnectionInfoSetting _connectionInfoSetting;
		/// <summary>
		/// Initializes a new instance of the <see cref="ProvisionedCubeServerController"/> class.
		/// </summary>
		/// <param name="connectionInfoSetting">The ProvisionedCubeDatabaseConnectionInfo setting.</param>
		public ProvisionedCubeServerController(
			ProvisionedCubeConnectionInfoSetting connectionInfoSetting)
		{
			_connectionInfoSetting = connectionInfoSetting;
		}
		/// <summary>
		/// Gets the connection settings.
		/// </summary>
		public JsonNetResult<ProvisionedCubeConnectionInfoViewModel> GetConnectionSettings()
		{
			// When no cube connection is provisioned, Safe skips the factory and the result holds
			// no view model.
			return JsonNetResult.CreateForTypeScript(_connectionInfoSetting.Value
				.Safe(CreateConnectionSettingsViewModel));
		}
		private static ProvisionedCubeConnectionInfoViewModel CreateConnectionSettingsViewModel(
			GarmeFen.Core.Settings.ProvisionedCubeConnectionInfo connectionInfo)
		{
			return new ProvisionedCubeConnectionInfoViewModel(connectionInfo);
		}
	}
}
