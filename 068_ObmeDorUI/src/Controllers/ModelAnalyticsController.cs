/*
 * Exposes model analytics operations: deploying the model's analytics, reading its deployment
 * state, and listing analytics resources that reference the model. It also deploys analytics for a
 * single pipeline, resolving the pipeline by id, deploying it, and then sending a session event
 * with the same id. A pipeline counts as deployed only when two things hold. First, a calculation
 * folder named after it must exist. Second, the pipeline, rebuilt from its stored resource with
 * the injected reference factories, must be one the calculations generator can generate for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Web.Mvc;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Processing;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.ClientMessaging;
using Pelvazo.Web.Core.Mvc;
using ObmeDor.UI.Controllers.Events;
using ObmeDor.UI.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Resources.Repository;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controllers;

namespace ObmeDor.UI.Controllers
{
    [Lock(LockType.None)]
    [ResourceController]
    public class ModelAnalyticsController : Controller
    {
        /// <summary>
        /// Supplies the model's pipeline resource properties that DeployedAnalyticsPipelineIds
        /// scans.
        /// </summary>
        private readonly IModelSubResourcePropertiesProvider _modelSubResourcePropertiesProvider;
        private readonly IModelAnalyticsDeployer _modelAnalyticsDeployer;
        private readonly IModelReferencingAnalyticsProvider _referencingAnalyticsProvider;
        private readonly CalculationFolderDeployer _calculationFolderDeployer;
        private readonly IPipelineProvider _pipelineProvider;
        private readonly IPipelineSumMemberDeployer _pipelineDeployer;
        private readonly ISessionMessageSender _messageSender;
        private readonly IRepository _repository;
        private readonly IPipelinePelvazoCalculationsGenerator _pipelinePelvazoCalculationsGenerator;
        /// <summary>
        /// This hydrater and the five fields after it are used together, with the repository, only
        /// to rebuild a pipeline from stored data in AnalyticsDeployedForPipeline.
        /// </summary>
        private readonly IPipelineHydrater _pipelineHydrater;
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory;
        private readonly IDataSourceReferenceFactory _dataSourceReferenceFactory;
        private readonly IMutableProcessScriptReferenceFactory _processScriptReferenceFactory;
        private readonly ICommonOutputStepTemplateReferenceHydrater _templateReferenceHydrater;
        private readonly IOptimizeForWarehouseReportingProvider _optimizeForWarehouseReportingProvider;

        public ModelAnalyticsController(
            IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider,
            IModelAnalyticsDeployer modelAnalyticsDeployer,
            IModelReferencingAnalyticsProvider referencingAnalyticsProvider,
            CalculationFolderDeployer calculationFolderDeployer,
            IPipelineProvider pipelineProvider,
            IPipelineSumMemberDeployer pipelineDeployer,
            ISessionMessageSender messageSender,
            IRepository repository,
            IPipelinePelvazoCalculationsGenerator pipelinePelvazoCalculationsGenerator,
            IPipelineHydrater pipelineHydrater,
            IPipelineReferenceFactory pipelineReferenceFactory,
            IDataSourceReferenceFactory dataSourceReferenceFactory,
            IMutableProcessScriptReferenceFactory processScriptReferenceFactory,
            ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater,
            IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
        {
            _modelSubResourcePropertiesProvider = modelSubResourcePropertiesProvider;
            _modelAnalyticsDeployer = modelAnalyticsDeployer;
            _referencingAnalyticsProvider = referencingAnalyticsProvider;
            _calculationFolderDeployer = calculationFolderDeployer;
            _pipelineProvider = pipelineProvider;
            _pipelineDeployer = pipelineDeployer;
            _messageSender = messageSender;
            _repository = repository;
            _pipelinePelvazoCalculationsGenerator = pipelinePelvazoCalculationsGenerator;
            _pipelineHydrater = pipelineHydrater;
            _pipelineReferenceFactory = pipelineReferenceFactory;
            _dataSourceReferenceFactory = dataSourceReferenceFactory;
            _processScriptReferenceFactory = processScriptReferenceFactory;
            _templateReferenceHydrater = templateReferenceHydrater;
            _optimizeForWarehouseReportingProvider = optimizeForWarehouseReportingProvider;
        }

        /// <summary>
        /// Returns nothing. The deployer's state is read by the separate AnalyticsDeploymentState
        /// action.
        /// </summary>
        public void DeployAnalytics()
        {
            _modelAnalyticsDeployer.Deploy();
        }

        public JsonNetResult<AnalyticsDeploymentState> AnalyticsDeploymentState() =>
            JsonNetResult.Create(_modelAnalyticsDeployer.DeploymentState);

        /// <summary>
        /// Returns only the resource ids of referencing analytics, not their properties.
        /// </summary>
        public JsonNetResult<IEnumerable<Guid>> SearchAllReferencingAnalytics() =>
            JsonNetResult.Create(
                _referencingAnalyticsProvider
                    .SearchAllReferencingAnalyticsResourceProperties()
                    .Select(r => r.Id));

        /// <summary>
        /// pipelineId is the pipeline's domain id, the same kind of id that
        /// DeployedAnalyticsPipelineIds returns.
        /// </summary>
        public void DeployPipelineAnalytics(Guid pipelineId)
        {
            IPipeline pipeline = _pipelineProvider.FindPipelineById(new DomainObjectId(pipelineId)).Resolve();
            // Runs with CancellationToken.None, so a client abort does not stop deployment. If
            // Deploy throws, the event below is not sent.
            _pipelineDeployer.Deploy(pipeline, CancellationToken.None);

            _messageSender.SendEvent(new PipelineAnalyticsDeployedEvent(pipelineId));
        }

        /// <summary>
        /// Ids come from each pipeline's extended properties (PipelineId), not from its resource
        /// id, which matches the ids DeployPipelineAnalytics accepts.
        /// </summary>
        public JsonNetResult<IEnumerable<Guid>> DeployedAnalyticsPipelineIds() =>
            JsonNetResult.Create(
                _modelSubResourcePropertiesProvider.Pipelines
                    .Where(AnalyticsDeployedForPipeline)
                    .Select(p => p.ExtendedProperties.OfTypeOrDefault<PipelineResourceProperties>().PipelineId));

        private bool AnalyticsDeployedForPipeline(GarmeFen.Core.Resources.ResourceProperties pipelineProperties)
        {
            // Cheap check first: a pipeline with no folder under its default-culture name returns
            // false without loading or hydrating its resource.
            if (!_calculationFolderDeployer.FolderExists(new DisplayName(pipelineProperties.Name.DefaultCultureValue)))
            {
                return false;
            }

            // Each pipeline that has a folder is loaded from the repository and fully hydrated,
            // once per call for every such pipeline.
            IPipeline pipeline = _pipelineHydrater.Hydrate(
                _repository.LoadResource<PipelineResource>(pipelineProperties.Id).Data,
                _pipelineReferenceFactory,
                _dataSourceReferenceFactory,
                _processScriptReferenceFactory,
                _templateReferenceHydrater,
                _optimizeForWarehouseReportingProvider);

            // A folder alone is not enough; the hydrated pipeline must also be one the generator
            // can produce calculations for.
            return _pipelinePelvazoCalculationsGenerator.CanGenerate(pipeline);
        }
    }
}
