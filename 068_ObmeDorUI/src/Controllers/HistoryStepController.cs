/*
 * Lets a user export the history step data of a model's pipeline as a zip and import such a
 * snapshot back. The model resource and pipeline are injected with the controller, not looked up
 * from request ids, so both actions work on whatever the container supplies. Both actions find the
 * pipeline's history step first and throw when there is none. Each then opens its own warehouse
 * command executor from the connection provider and disposes it when the snapshot work ends.
 */
using System;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Serilog;

namespace ObmeDor.UI.Controllers
{
    [Lock(Pelvazo.Web.Core.Controllers.LockType.AlwaysShared)]
    [TypeScriptService]
    [ResourceController]
    public class HistoryStepController : Controller
    {
        private readonly IModelResource modelResource;
        private readonly IPipeline pipeline;
        private readonly IHistoryStepProvider historyStepProvider;
        private readonly IDownloadNotifier downloadNotifier;
        private readonly IHistoryTableSnapshotter historySnapshotter;
        private readonly HistoryTableSnapshotImporter historySnapshotImporter;
        private readonly IHistoryTableSchemaGenerator historyTableSchemaGenerator;
        private readonly IWarehouseConnectionProvider warehouseConnectionProvider;
        private readonly IWarehouseTableSchemaComparer warehouseTableSchemaComparer;
        private readonly ILogger logger;

        public HistoryStepController(
            IModelResource modelResource, 
            IPipeline pipeline, 
            IHistoryStepProvider historyStepProvider,
            IDownloadNotifier downloadNotifier,
            IHistoryTableSnapshotter historySnapshotter,
            HistoryTableSnapshotImporter historySnapshotImporter,
            IHistoryTableSchemaGenerator historyTableSchemaGenerator,
            IWarehouseConnectionProvider warehouseConnectionProvider,
            IWarehouseTableSchemaComparer warehouseTableSchemaComparer,
            ILogger logger)
        {
            this.modelResource = modelResource;
            this.pipeline = pipeline;
            this.historyStepProvider = historyStepProvider;
            this.downloadNotifier = downloadNotifier;
            this.historySnapshotter = historySnapshotter;
            this.historySnapshotImporter = historySnapshotImporter;
            this.historyTableSchemaGenerator = historyTableSchemaGenerator;
            this.warehouseConnectionProvider = warehouseConnectionProvider;
            this.warehouseTableSchemaComparer = warehouseTableSchemaComparer;
            this.logger = logger;
        }

        /// <summary>
        /// The file name comes from the model's database name and the history table's physical
        /// name. Creation of the zip result is wrapped by the download notifier.
        /// </summary>
        [HttpGet]
        public ZipStreamResult ExportHistoryStepData(CancellationToken cancellationToken)
        {
            var historyStep = historyStepProvider.GetHistoryStep(pipeline)
                ?? throw new InvalidOperationException("History step not found");

            var fileName = historySnapshotter.GenerateSnapshotFileName(
                modelResource.Data.Name.Database, historyStep.HistoryTableId.PhysicalName);

            return downloadNotifier.NotifyAfter(() =>
                new ZipStreamResult(fileName, output =>
                {
                    // The snapshot is written only when the zip result invokes this callback, and
                    // the warehouse executor is opened there.
                    ExportSnapshot(historyStep, cancellationToken, output);
                }));
        }

        /// <summary>
        /// Returns nothing. Success is logged, and a failure is logged and then rethrown, so the
        /// caller sees the original exception.
        /// </summary>
        [HttpPost]
        public void ImportHistoryStepData(
            HttpPostedFileBase file,
            CancellationToken cancellationToken)
        {
            var historyStep = historyStepProvider.GetHistoryStep(pipeline)
                ?? throw new InvalidOperationException("History step not found");

            ImportSnapshot(file, historyStep, cancellationToken);
        }

        private void ExportSnapshot(
            IHistoryStep historyStep,
            CancellationToken cancellationToken,
            Stream output)
        {
            // Each export gets its own executor, disposed once SnapshotHistoryTable returns or
            // throws.
            using var warehouseExecutor = warehouseConnectionProvider.CreateCommandExecutor();

            historySnapshotter.SnapshotHistoryTable(
                pipeline,
                historyStep,
                historyTableSchemaGenerator,
                warehouseExecutor,
                output,
                cancellationToken);
        }

        /// <summary>
        /// The executor is disposed before the success message is logged, so that message means
        /// both the import and its cleanup finished. The bare throw keeps the original stack trace.
        /// </summary>
        private void ImportSnapshot(
            HttpPostedFileBase file,
            IHistoryStep historyStep,
            CancellationToken cancellationToken)
        {
            try
            {
                using (var warehouseExecutor = warehouseConnectionProvider.CreateCommandExecutor())
                {
                    historySnapshotImporter.ImportSnapshot(
                        historyStep,
                        warehouseExecutor,
                        warehouseTableSchemaComparer,
                        file.InputStream,
                        cancellationToken);
                }

                logger.Information("History step snapshot imported successfully.");
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to import history step snapshot.");
                throw;
            }
        }
    }
}
