/*
 * Replays a pipeline upgrade patch onto an incoming pipeline revision. The public ApplyChanges
 * first hydrates the revision state into an IPipeline using the injected reference factories,
 * hydraters and reporting provider. The private overload then adds the patch's hierarchies to the
 * pipeline's analytics and adds each relationship as either a cube or a flexible relationship.
 * Last, it adds each step's lookups and calculations. PipelineUpgradePatchGenerator produces
 * patches of this type, keeping only the changes that do not conflict with the updated revision.
 */
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.Patching
{
    public class PipelineUpgradePatchApplier
    {
        /// <summary>
        /// The two updaters are used once per patched step; the other six fields are only passed
        /// through to the hydrater.
        /// </summary>
        private readonly IAddLookupUpdater addLookupUpdater;
        private readonly IAddCalculationUpdater addCalculationUpdater;
        private readonly IPipelineReferenceFactory pipelineReferenceFactory;
        private readonly IDataSourceReferenceFactory dataSourceReferenceFactory;
        private readonly IPipelineHydrater pipelineHydrater;
        private readonly IMutableProcessScriptReferenceFactory processScriptReferenceFactory;
        private readonly ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater;
        private readonly IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider;

        public PipelineUpgradePatchApplier(
            IAddLookupUpdater addLookupUpdater,
            IAddCalculationUpdater addCalculationUpdater,
            IPipelineReferenceFactory pipelineReferenceFactory,
            IDataSourceReferenceFactory dataSourceReferenceFactory,
            IPipelineHydrater pipelineHydrater,
            IMutableProcessScriptReferenceFactory processScriptReferenceFactory,
            ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater,
            IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
        {
            this.addLookupUpdater = addLookupUpdater;
            this.addCalculationUpdater = addCalculationUpdater;
            this.pipelineReferenceFactory = pipelineReferenceFactory;
            this.dataSourceReferenceFactory = dataSourceReferenceFactory;
            this.pipelineHydrater = pipelineHydrater;
            this.processScriptReferenceFactory = processScriptReferenceFactory;
            this.templateReferenceHydrater = templateReferenceHydrater;
            this.optimizeForWarehouseReportingProvider = optimizeForWarehouseReportingProvider;
        }

        public void ApplyChanges(PipelineUpgradePatch patch, IPipelineState incomingRevision)
        {
            // Hydrate receives the revision state together with every reference factory and
            // hydrater this class holds, and produces the IPipeline that the patch is applied to.
            IPipeline incomingPipeline = pipelineHydrater.Hydrate(
                incomingRevision,
                pipelineReferenceFactory,
                dataSourceReferenceFactory,
                processScriptReferenceFactory,
                templateReferenceHydrater,
                optimizeForWarehouseReportingProvider);

            ApplyChanges(patch, incomingPipeline);
        }

        private void ApplyChanges(PipelineUpgradePatch patch, IPipeline incomingPipeline)
        {
            // Hierarchies are added first, then relationships, then per-step changes, so the step
            // updaters run against a pipeline that already contains them.
            foreach (var hierarchy in patch.Hierarchies)
            {
                incomingPipeline.Analytics.AddHierarchy(hierarchy);
            }

            foreach (var relationship in patch.Relationships)
            {
                // Switch passes each relationship to exactly one of the two handlers:
                // AddCubeRelationship or AddFlexibleRelationship.
                relationship.Switch(
                    incomingPipeline.AddCubeRelationship,
                    incomingPipeline.AddFlexibleRelationship);
            }

            foreach (var step in patch.Steps)
            {
                ApplyStepChanges(incomingPipeline, step);
            }
        }

        private void ApplyStepChanges(IPipeline target, StepUpgradePatch stepUpgradePatch)
        {
            // Lookups are added by step id before the calculations. The calculation updater
            // receives the step itself, fetched by indexing the pipeline with the same id.
            addLookupUpdater.AddLookups(target, stepUpgradePatch.StepId, stepUpgradePatch.Lookups);
            addCalculationUpdater.AddCalculations(target, target[stepUpgradePatch.StepId], stepUpgradePatch.Calculations);
        }
    }
}
