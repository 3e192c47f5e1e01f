/*
 * Adds or refreshes an aggregate step named Pivot at the end of a pipeline whose loader reads a
 * source table that has optional fields. Update first fetches the optional field names for the
 * loader's primary source table, and when there are none nothing changes. Otherwise it looks up
 * the step with a fixed id and creates it after the current last step if it is missing.
 * Sage300OptionalFieldsLookupPipelineStepUpdater then rewrites that step's aggregate settings and
 * the pipeline keys. New steps come from a nested factory that hydrates the step and applies the
 * default template without cascading column changes.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Aggregations;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;

namespace ObmeDor.DataSource.Sage300.Smart.OptionalFields;

internal class Sage300OptionalFieldsLookupPipelineUpdater(
    IOptionalFieldsProvider availableOptionalFieldsProvider,
    IAggregateStepHydrater stepHydrater,
    IPipelineReferenceFactory pipelineReferenceFactory,
    TimestampColumnAggregationProvider timestampColumnAggregationProvider,
    ISetAggregateStepTemplateUpdater setAggregateStepTemplateUpdater,
    IStepAdder stepAdder) : ISage300OptionalFieldsLookupPipelineUpdater
{
    private readonly IOptionalFieldsProvider _availableOptionalFieldsProvider = availableOptionalFieldsProvider;
    private readonly IAggregateStepHydrater _stepHydrater = stepHydrater;
    private readonly IPipelineReferenceFactory _pipelineReferenceFactory = pipelineReferenceFactory;
    private readonly TimestampColumnAggregationProvider _timestampColumnAggregationProvider = timestampColumnAggregationProvider;
    private readonly ISetAggregateStepTemplateUpdater _setAggregateStepTemplateUpdater = setAggregateStepTemplateUpdater;
    private readonly IStepAdder _stepAdder = stepAdder;

    /// <summary>
    /// Fixed id that marks the Pivot step, so repeated updates find and reuse one step instead of
    /// adding another each time.
    /// </summary>
    private readonly Guid _pivotStepId = new("85E50C16-B7E0-45BF-A532-56F6E62B8F23");

    public async Task Update(IPipeline pipeline, CancellationToken cancellationToken)
    {
        var optionalFields = await GetOptionalFields(pipeline, cancellationToken).ConfigureAwait(false);

        // An empty list also results for pipelines not loaded from a source table, so those
        // pipelines are left untouched.
        if (optionalFields.Any())
        {
            // Switch takes one handler per step kind, and only the aggregate case does any work.
            // If a step with the pivot id exists but is of another kind, nothing is changed.
            GetOrCreatePivotStep(pipeline).Switch(
                initialMapping => { },
                initialPassThrough => { },
                mapping => { },
                sql => { },
                union => { },
                aggregate =>
                {
                    new Sage300OptionalFieldsLookupPipelineStepUpdater(pipeline, optionalFields, _timestampColumnAggregationProvider)
                        .Update(aggregate);
                },
                unpivot => { },
                history => { },
                commonOutputStep => { },
                classification => { },
                rest => { },
                forecasting => { });
        }
    }

    private async Task<IReadOnlyList<string>> GetOptionalFields(IPipeline pipeline, CancellationToken cancellationToken)
    {
        // Only a data source table loader yields a loader here; every other loader kind maps to
        // null and ends in an empty list.
        var fromSourceLoader = pipeline.Loader.Match(
            dataSourceTableLoader => (IFromDataSourceTableLoader)dataSourceTableLoader,
            dataSourceQueryLoader => null,
            dateSettingsLoader => null,
            dataEntryLoader => null,
            pipelineLoader => null,
            warehouseQueryLoader => null);

        // A default VirtualTableId means no primary table is set, so the source is never queried
        // for it.
        if (fromSourceLoader is null || fromSourceLoader.PrimarySourceTable == default(VirtualTableId))
        {
            return new List<string>();
        }

        return (await _availableOptionalFieldsProvider.GetOptionalFields(fromSourceLoader.DataSource.Resolve(), fromSourceLoader.PrimarySourceTable, cancellationToken).ConfigureAwait(false)).ToList();
    }

    private IStep GetOrCreatePivotStep(IPipeline pipeline)
    {
        if (pipeline.Steps.None(s => s.Id == _pivotStepId))
        {
            var stepFactory = new ConfiguredAggregateStepFactory(
                new AggregateStepFactory(),
                _setAggregateStepTemplateUpdater,
                _stepHydrater,
                new InstanceRelationshipProviderReference(pipeline.State),
                new IsParentPipelineJudge(pipeline.Id),
                _pipelineReferenceFactory,
                pipeline);

            // The new step goes after the current last step, named Pivot and given the fixed id;
            // Last throws if the pipeline has no steps.
            _stepAdder.AddStep(pipeline, pipeline.Steps.Last().Id, stepFactory, _pivotStepId, "Pivot");
        }

        // The indexer returns the step whether it already existed or was just added above.
        return pipeline[_pivotStepId];
    }

    /// <summary>
    /// Step factory handed to the step adder. It builds the aggregate step state, hydrates a step
    /// over it so the default template can be set, and returns the state.
    /// </summary>
    private class ConfiguredAggregateStepFactory(
        IAggregateStepFactory stepFactory,
        ISetAggregateStepTemplateUpdater setAggregateStepTemplateUpdater,
        IAggregateStepHydrater stepHydrater,
        IRelationshipProviderReference relationshipProviderReference,
        IIsParentPipelineJudge isParentPipelineJudge,
        IPipelineReferenceFactory pipelineReferenceFactory,
        IPipeline pipeline) : IStepFactory
    {
        private readonly IAggregateStepFactory _stepFactory = stepFactory;
        private readonly ISetAggregateStepTemplateUpdater _setAggregateStepTemplateUpdater = setAggregateStepTemplateUpdater;
        private readonly IAggregateStepHydrater _stepHydrater = stepHydrater;
        private readonly IRelationshipProviderReference _relationshipProviderReference = relationshipProviderReference;
        private readonly IIsParentPipelineJudge _isParentPipelineJudge = isParentPipelineJudge;
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory = pipelineReferenceFactory;
        private readonly IPipeline _pipeline = pipeline;

        public IStepState CreateStep(Guid newStepId, string name, IStep? previousStep)
        {
            var stepState = _stepFactory.CreateAggregateStep(
                newStepId,
                name,
                previousStep);
            // SetTemplate works on an IStep, so the bare state is hydrated first with the
            // pipeline's relationship provider, parent judge and reference factory.
            var hydratedStep = _stepHydrater.Hydrate(stepState, _relationshipProviderReference, _isParentPipelineJudge, _pipelineReferenceFactory);

            _setAggregateStepTemplateUpdater.SetTemplate(_pipeline, hydratedStep, AggregationTemplate.Default, new NullAddAndUpdateColumnStepCascader());

            // The state, not the hydrated step, is returned, as IStepFactory.CreateStep's return
            // type requires.
            return stepState;
        }

        /// <summary>
        /// Cascader whose methods all do nothing, so setting the template on the new step pushes no
        /// column additions or updates to other steps.
        /// </summary>
        private class NullAddAndUpdateColumnStepCascader : IAddAndUpdateColumnsStepCascader
        {
            public void CascadeAddAndUpdateColumn(ColumnId columnId, IStep step, IPipeline pipeline)
            {
                
            }

            public void CascadeAddAndUpdateColumns(IReadOnlyList<ColumnId> columnIds, IStep step, IPipeline pipeline)
            {

            }

            public void CascadeAddAndUpdateColumnsForAllSteps(IReadOnlyList<ColumnId> columnIds, IPipeline pipeline)
            {

            }
        }
    }
}
