/*
 * Holds the saved state of an aggregate step, which is the shared step state plus an
 * AggregateSettings value. One constructor starts a new step from just an id, name and input
 * schema, with new default aggregate settings. The other restores a step from every setting,
 * passing all but the aggregate settings on to StepState.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public record AggregateStepState : StepState
    {
        public AggregateStepState(Guid id, string name, IPipelineTableSchema inputSchema) : base(id, name, inputSchema)
        {
            AggregateSettings = new AggregateSettings();
        }

        public AggregateStepState(Guid id, string name, AggregateSettings aggregateSettings, 
            CalculationTransformSettings calculationTransformSettings, LookupTransformSettings lookupTransformSettings, UnmapTransformSettings unmapTransformSettings, 
            FilterSettings filterSettings, IMutablePipelineTableSchema inputSchema, IStepDataInfo dataInfo, IColumnNotes columnNotes) : 
            base(id, name, calculationTransformSettings, lookupTransformSettings, unmapTransformSettings, filterSettings, inputSchema, dataInfo, columnNotes)
        {
            AggregateSettings = aggregateSettings;
        }

        /// <summary>
        /// Init-only, so changing it means building a new record with a with expression.
        /// </summary>
        public AggregateSettings AggregateSettings { get; init; }
    }
}
