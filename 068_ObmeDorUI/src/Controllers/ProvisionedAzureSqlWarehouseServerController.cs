/*
 * Returns the connection details of the provisioned Azure SQL warehouse server to the TypeScript
 * client, without taking a lock. The setting's value goes through Safe with
 * CreateConnectionSettingsViewModel as the mapping, and the result is serialized with the
 * TypeScript settings.
 */
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [TypeScriptService]
    [Lock(LockType.None)]
    public class ProvisionedAzureSqlWarehouseServerController : Controller
    {
        private readonly ProvisionedAzureSqlWarehouseConnectionInfoSetting connectionInfoSetting;

        public ProvisionedAzureSqlWarehouseServerController(
            ProvisionedAzureSqlWarehouseConnectionInfoSetting connectionInfoSetting)
        {
            this.connectionInfoSetting = connectionInfoSetting;
        }

        public JsonNetResult<ProvisionedAzureSqlWarehouseConnectionInfoViewModel> GetConnectionSettings()

        {
            return JsonNetResult.CreateForTypeScript(
                connectionInfoSetting.Value.Safe(CreateConnectionSettingsViewModel));
        }

        /// <summary>
        /// Static mapping used as the Safe callback; it wraps the connection info unchanged in the
        /// view model.
        /// </summary>
        private static ProvisionedAzureSqlWarehouseConnectionInfoViewModel CreateConnectionSettingsViewModel(
            ProvisionedWarehouseConnectionInfo connectionInfo)
        {
            return new ProvisionedAzureSqlWarehouseConnectionInfoViewModel(connectionInfo);
        }
    }
}
