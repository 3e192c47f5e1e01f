/*
 * Exposes warehouse maintenance actions for one model: taking ownership, initialising and
 * upgrading the warehouse, and downloading the SQL initialisation script. Each action delegates to
 * one injected service and wraps the outcome in a JSON or file result. Only ownership failures are
 * caught here and turned into a result object; initialisation, upgrade and script errors leave
 * their actions as exceptions.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Serilog;
using Pelvazo.Exceptions;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [Lock(LockType = LockType.ResourceEdit)]
    [ResourceController]
    public class ModelWarehouseController : Controller
    {
        private readonly IModelResource _model;
        private readonly IDownloadNotifier _downloadNotifier;
        private readonly IOwnershipTaker _ownershipTaker;
        private readonly IWarehouseInitializer _warehouseInitializer;
        private readonly IWarehouseUpgrader _warehouseUpgrader;
        private readonly IWarehouseConnectionProvider _warehouseConnectionProvider;
        private readonly ILogger _logger;

        public ModelWarehouseController(
            IModelResource model, 
            IDownloadNotifier downloadNotifier, 
            IOwnershipTaker ownershipTaker,
            IWarehouseInitializer warehouseInitializer,
            IWarehouseUpgrader warehouseUpgrader,
            IWarehouseConnectionProvider warehouseConnectionProvider,
            ILogger logger)
        {
            _model = model;
            _downloadNotifier = downloadNotifier;
            _ownershipTaker = ownershipTaker;
            _warehouseInitializer = warehouseInitializer;
            _warehouseUpgrader = warehouseUpgrader;
            _warehouseConnectionProvider = warehouseConnectionProvider;
            _logger = logger;
        }

        public JsonNetResult<TakeOwnershipResult> TakeOwnership()
        {
            try
            {
                _ownershipTaker.TakeOwnership();
            }
            catch (Exception exception) when (!exception.AlwaysThrow())
            {
                // Exceptions for which AlwaysThrow() returns true skip this handler and propagate.
                // All others are logged at Debug level and returned as a failed result carrying
                // the message, so the client gets JSON rather than an error status.
                _logger.Debug(exception, "Failed to take ownership of warehouse/cube");
                return JsonNetResult.Create(TakeOwnershipResult.CreateFailedResult(exception.Message));
            }

            return JsonNetResult.Create(TakeOwnershipResult.CreateSuccessfulResult());
        }

        public async Task<JsonNetResult<WarehouseInitializationResultViewModel>> InitializeWarehouse()
        {
            // Because of CancellationToken.None, an aborted request does not stop initialisation
            // once it has started.
            var initializeResult = await _warehouseInitializer.InitializeWarehouse(CancellationToken.None);
            return JsonNetResult.Create(new WarehouseInitializationResultViewModel(initializeResult));
        }

        public Task<JsonNetResult<WarehouseUpgradeResult>> UpgradeWarehouse()
        {
            var upgradeResult = _warehouseUpgrader.UpgradeWarehouse();
            return JsonNetResult.Create(upgradeResult);
        }

        [HttpGet]
        public FileResult DownloadInitializationScript()
        {
            // The script is produced inside the delegate given to NotifyAfter and encoded as
            // UTF-8. The file name uses the model's default-culture name, so a model named Sales
            // downloads as initialize_Sales.sql.
            var script = _downloadNotifier.NotifyAfter(GetInitializationScript);
            return File(Encoding.UTF8.GetBytes(script), "text/plain", $"initialize_{_model.Name.DefaultCultureValue}.sql");
        }

        private string GetInitializationScript()
        {
            // The using declaration disposes the executor when the method returns, after the
            // script has been read. A null script becomes InvalidOperationException rather than an
            // empty download.
            using var exec = _warehouseConnectionProvider.CreateCommandExecutor();
            return exec.GetWarehouseInitializationScript(_model.Data.LastKnownCollation)
                ?? throw new InvalidOperationException("Warehouse has no initialization script");
        }
    }
}
