/*
 * Recomputes which measure groups and pipelines support on-demand refresh, and stores the result
 * on the published model resource. It runs under a system user context and returns early when the
 * feature switch is off or no published model resource exists. Otherwise it reads optional
 * solution metadata and evaluates support against the model. It then replaces the resource's
 * analysis info and saves it as an amended revision. The evaluator's result maps each measure
 * group to its dependent pipelines' support records. The job turns that into one pipeline-id list
 * per measure group and one summary per distinct pipeline.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Processing.OnDemandRefresh;
using ObmeDor.UI.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core;
using Pelvazo.Primitives;
using Pelvazo.Query.ModelLinking;

namespace ObmeDor.UI.Processing.OnDemandRefresh
{
    /// <summary>
    /// Excluded from automatic registration, so the factory below constructs each instance with its
    /// dependencies.
    /// </summary>
    [NoAutomaticRegistration]
    internal class UpdateOnDemandRefreshAnalysisInfoJob : Job, IUpdateOnDemandRefreshAnalysisInfoJob
    {
        private readonly IReadOnlyModel _model;
        private readonly IResourceRepository _resourceRepository;
        private readonly IPublishedModelResourceProvider _publishedModelResourceProvider;
        private readonly OnDemandRefreshSupportEvaluator _onDemandRefreshSupportEvaluator;
        private readonly ICubeIdentifiersGenerator _cubeIdentifiersGenerator;

        public UpdateOnDemandRefreshAnalysisInfoJob(
            IReadOnlyModel model,
            IResourceRepository resourceRepository,
            IPublishedModelResourceProvider publishedModelResourceProvider,
            OnDemandRefreshSupportEvaluator onDemandRefreshSupportEvaluator,
            ICubeIdentifiersGenerator cubeIdentifiersGenerator)
        {
            _model = model;
            _resourceRepository = resourceRepository;
            _publishedModelResourceProvider = publishedModelResourceProvider;
            _onDemandRefreshSupportEvaluator = onDemandRefreshSupportEvaluator;
            _cubeIdentifiersGenerator = cubeIdentifiersGenerator;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
            // The using declaration keeps the system user context in place until the method
            // returns, so the resource read and the save both run under it.
            using var _ = new SystemUserContext();
            if (CoreSwitch.OnDemandAnalyticsRefresh.Enabled == false)
            {
                return;
            }

            var publishedModelResource = _publishedModelResourceProvider.GetPublishedModelResource();
            if (publishedModelResource == null)
            {
                return;
            }

            // The extended properties may hold no ModelResourceProperties or no solution metadata,
            // and then null reaches the evaluator, which accepts a nullable value.
            var solutionInfo = publishedModelResource.Properties.ExtendedProperties
                .OfTypeOrDefault<ModelResourceProperties>()
                .SolutionMetadata.OrNull();

            // Setting the property changes only the in-memory resource. The following save is what
            // persists it.
            publishedModelResource.OnDemandRefreshAnalysisInfo = CalculateOnDemandRefreshSupport(solutionInfo);
            _resourceRepository.SystemSave(publishedModelResource, ResourceRevision.Amend);
        }

        private OnDemandRefreshAnalysisInfo CalculateOnDemandRefreshSupport(SolutionMetadata? solutionMetadata)
        {
            // The result's keys are measure groups and its values are lists of per-pipeline
            // support records, as the mapping methods below expect.
            var (modelDataflowCount, result) = _onDemandRefreshSupportEvaluator.EvaluateSupportForOnDemandRefresh(_model, solutionMetadata);

            // For example, if measure group A depends on pipelines 1 and 2 and B depends on 2, the
            // groups become A:[1,2] and B:[2]. The pipeline summaries cover 1 and 2 once each.
            // DistinctBy keeps the first record seen for a pipeline id.
            return new OnDemandRefreshAnalysisInfo(modelDataflowCount,
                result.Select(rts => OnDemandRefreshAnalysisMeasureGroupInfo(rts.Key, rts.Value)),
                result.SelectMany(rts => rts.Value).DistinctBy(result => result.PipelineId).Select(SummarizeOnDemandRefreshSupportForPipeline));
        }

        /// <summary>
        /// The measure group name is passed through the cube identifiers generator's sanitizer
        /// before it is stored, alongside the dependent pipeline id values.
        /// </summary>
        private OnDemandRefreshAnalysisMeasureGroupInfo OnDemandRefreshAnalysisMeasureGroupInfo(
            MeasureGroup measureGroup,
            IReadOnlyList<PipelineOnDemandRefreshSupport> dependentPipelines)
            => new(_cubeIdentifiersGenerator.SanitizeMeasureGroupName(measureGroup.Name), dependentPipelines.Select(dep => dep.PipelineId.Value));

        /// <summary>
        /// Spreads the three-way support outcome over three fields: the outcome kind and a reason
        /// for each failing case, with None in whichever field does not apply. For example, an
        /// unsupported outcome with reason R gives (Unsupported, R,
        /// SkipOnDemandRefreshReason.None). The null-forgiving operator assumes every record here
        /// has a pipeline id.
        /// </summary>
        private static OnDemandRefreshAnalysisPipelineInfo SummarizeOnDemandRefreshSupportForPipeline(PipelineOnDemandRefreshSupport result)
        {
            return new OnDemandRefreshAnalysisPipelineInfo(
                result.PipelineId!.Value,
                result.DisplayName,
                result.OnDemandRefreshSupport.Match(supported => OnDemandRefreshSupportResult.Supported, unsupported => OnDemandRefreshSupportResult.Unsupported, skipped => OnDemandRefreshSupportResult.Skipped),
                result.OnDemandRefreshSupport.Match(supported => UnsupportedOnDemandRefreshReason.None, unsupported => unsupported.Reason, skipped => UnsupportedOnDemandRefreshReason.None),
                result.OnDemandRefreshSupport.Match(supported => SkipOnDemandRefreshReason.None, unsupported => SkipOnDemandRefreshReason.None, skipped => skipped.Reason));
        }
    }
}
