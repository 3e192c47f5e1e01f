/*
 * Serves two GET endpoints for a backup caller on anonymous routes. One lists history tables and
 * the other streams one history table's snapshot as a zip. Both check the Authorization header for
 * a Bearer token accepted by the injected validator, and throw before any other work if it is
 * rejected. Export resolves the model resource, its published pipeline and the pipeline's history
 * step first. Only then does it build a child container scope, from which it resolves the
 * pipeline, warehouse executor and schema generator that write the snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading;
using System.Web.Mvc;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.Backup;
using ObmeDor.UI.Modules;
using ObmeDor.UI.Resources;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;
using Serilog;

namespace ObmeDor.UI.Controllers
{
    [Lock(Pelvazo.Web.Core.Controllers.LockType.AlwaysShared)]
    public class BackupServiceController : Controller
    {
        private readonly IBackupServiceTokenValidator tokenValidator;
        private readonly IHistoryTableInfoProvider historyTableInfoProvider;
        private readonly IHistoryTableSnapshotter historyTableSnapshotter;
        private readonly IHistoryStepProvider historyStepProvider;
        private readonly IResourceOrganizationResolver resourceOrganizationResolver;
        private readonly IInsecureResourceService insecureResourceService;
        private readonly IContainer globalContainer;
        private readonly ILogger logger;

        public BackupServiceController(
            IBackupServiceTokenValidator tokenValidator,
            IHistoryTableInfoProvider historyTableInfoProvider,
            IHistoryTableSnapshotter historyTableSnapshotter,
            IHistoryStepProvider historyStepProvider,
            IResourceOrganizationResolver resourceOrganizationResolver,
            IInsecureResourceService insecureResourceService,
            IContainer globalContainer,
            ILogger logger)
        {
            this.tokenValidator = tokenValidator;
            this.historyTableInfoProvider = historyTableInfoProvider;
            this.historyTableSnapshotter = historyTableSnapshotter;
            this.historyStepProvider = historyStepProvider;
            this.resourceOrganizationResolver = resourceOrganizationResolver;
            this.insecureResourceService = insecureResourceService;
            this.globalContainer = globalContainer;
            this.logger = logger;
        }

        /// <summary>
        /// The token is checked before the feature switch, so a bad token fails even while auto
        /// backups are off. With the switch off, a valid caller gets an empty list, not an error.
        /// </summary>
        [HttpGet]
        [PelvazoRoute("BackupService/ListHistoryTables", AllowAnonymous = true)]
        public JsonNetResult<IReadOnlyList<HistoryTableInfo>> ListHistoryTables(
            CancellationToken cancellationToken)
        {
            ValidateBearerToken();

            if (!ModellerSwitch.HistoryStepDataAutoBackups.Enabled)
            {
                // The cast makes the inferred type argument IReadOnlyList<HistoryTableInfo>,
                // matching the declared return type instead of an array type.
                return JsonNetResult.Create((IReadOnlyList<HistoryTableInfo>)Array.Empty<HistoryTableInfo>());
            }

            using (var _ = new SystemUserContext())
            {
                return JsonNetResult.Create(historyTableInfoProvider.GetAllHistoryTables(cancellationToken));
            }
        }

        [HttpGet]
        [PelvazoRoute("BackupService/ExportHistoryTable", AllowAnonymous = true)]
        public ZipStreamResult ExportHistoryTable(
            Guid modelResourceId,
            Guid pipelineId,
            CancellationToken cancellationToken)
        {
            ValidateBearerToken();

            using (var _ = new SystemUserContext())
            {
                return ExportHistoryTableCore(modelResourceId, pipelineId, cancellationToken);
            }
        }

        /// <summary>
        /// Each of the three lookups throws InvalidOperationException naming the missing id.
        /// Because of the as cast, an id that names a resource of another type is also reported as
        /// not found.
        /// </summary>
        private ZipStreamResult ExportHistoryTableCore(
            Guid modelResourceId,
            Guid pipelineId,
            CancellationToken cancellationToken)
        {
            var modelResource = insecureResourceService.GetResourceForRead(modelResourceId) as ModelResource
                ?? throw new InvalidOperationException($"Model resource {modelResourceId} not found");

            var publishedPipeline = FindPublishedPipeline(modelResource, pipelineId)
                ?? throw new InvalidOperationException($"Pipeline {pipelineId} not found in model {modelResourceId}");

            var historyStep = historyStepProvider.GetHistoryStep(publishedPipeline.Data)
                ?? throw new InvalidOperationException($"Pipeline {pipelineId} does not have a history step");

            // The name is built from the model's database name and the history table's physical
            // name, taken from the published pipeline data.
            var fileName = historyTableSnapshotter.GenerateSnapshotFileName(
                modelResource.Data.Name.Database,
                historyStep.HistoryTableId.PhysicalName);

            return new ZipStreamResult(
                fileName,
                outputStream =>
                {
                    // A fresh child scope is built for each export and disposed when the callback
                    // ends, together with what was resolved from it. The pipeline is resolved from
                    // this scope, where the model and published state are registered.
                    using var scope = globalContainer.BeginLifetimeScope(builder =>
                        RegisterPipelineScope(builder, modelResource, publishedPipeline));

                    var pipeline = scope.Resolve<IPipeline>();
                    var warehouseExecutor = scope.Resolve<IWarehouseCommandExecutor>();
                    var schemaGenerator = scope.Resolve<IHistoryTableSchemaGenerator>();
                    // The step is looked up again on the scoped pipeline, because the snapshotter
                    // receives that pipeline rather than the published data used for the file
                    // name.
                    var currentHistoryStep = historyStepProvider.GetHistoryStep(pipeline)
                        ?? throw new InvalidOperationException($"Pipeline {pipelineId} does not have a history step");

                    historyTableSnapshotter.SnapshotHistoryTable(
                        pipeline,
                        currentHistoryStep,
                        schemaGenerator,
                        warehouseExecutor,
                        outputStream,
                        cancellationToken);
                });
        }

        /// <summary>
        /// Registers the model under both Resource and ModelResource, an organization source fixed
        /// to the model's organization, the model module, and the published pipeline data as
        /// IPipelineState. Anything resolved in the scope that depends on these therefore sees this
        /// model and pipeline.
        /// </summary>
        private void RegisterPipelineScope(
            ContainerBuilder builder,
            ModelResource model,
            PublishedPipelineResource publishedPipelineResource)
        {
            builder.RegisterInstance(model)
                .As<Resource>()
                .As<ModelResource>();

            builder.RegisterInstance(
                    new SpecifiedOrganizationSource(resourceOrganizationResolver.Organization(model.Properties)))
                .As<IOrganizationSource>();

            builder.RegisterModule<ModelModule>();

            builder.RegisterInstance(publishedPipelineResource.Data)
                .As<IPipelineState>();
        }

        /// <summary>
        /// Returns the first published pipeline below the model whose data id equals pipelineId, or
        /// null when none matches; any later matches are ignored.
        /// </summary>
        private PublishedPipelineResource? FindPublishedPipeline(ModelResource modelResource, Guid pipelineId)
        {
            return insecureResourceService
                .SearchDescendantResourcesOfType<PublishedPipelineResource>(modelResource.Id)
                .FirstOrDefault(p => p.Data.Id.Value == pipelineId);
        }

        /// <summary>
        /// Logs the denial, then throws BackupServiceTokenValidationException; both actions call it
        /// before reading any resource.
        /// </summary>
        private void ValidateBearerToken()
        {
            if (!IsValidBearerToken())
            {
                logger.Error("Backup service request denied: Token validation failed");
                throw new BackupServiceTokenValidationException();
            }
        }

        /// <summary>
        /// Only a header that parses with scheme Bearer, in any letter case, reaches the validator.
        /// For example, "bearer abc" passes "abc" to it. Any other scheme returns false without
        /// calling the validator.
        /// </summary>
        private bool IsValidBearerToken()
        {
            if (AuthenticationHeaderValue.TryParse(this.Request.Headers["Authorization"], out var header)
                && header.Scheme.EqualsIgnoreCase(BearerPrefix))
            {
                return tokenValidator.IsValidToken(header.Parameter);
            }

            return false;
        }

        private const string BearerPrefix = "Bearer";
    }
}
