/*
 * Holds the state common to pipeline steps: an id, a name, settings for the calculation, lookup,
 * unmap and filter transforms, the step's input schema, data info and column notes.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public abstract record StepState(
        Guid Id,
        string Name,
        CalculationTransformSettings CalculationTransformSettings,
        LookupTransformSettings LookupTransformSettings,
        UnmapTransformSettings UnmapTransformSettings,
        FilterSettings FilterSettings,
        IMutablePipelineTableSchema InputSchema,
        IStepDataInfo DataInfo,
        IColumnNotes ColumnNotes)
        : IStepState
    {
        /// <summary>
        /// Starting constructor for a new step: every settings slot and the notes and data info get
        /// fresh defaults, and the input schema becomes a new PipelineTableSchema built from
        /// inputSchema.Columns.
        /// </summary>
        protected StepState(
            Guid id,
            string name,
            IPipelineTableSchema inputSchema)
            : this(
                id,
                name,
                new CalculationTransformSettings(),
                new LookupTransformSettings(),
                new UnmapTransformSettings(),
                new FilterSettings(),
                new PipelineTableSchema(inputSchema.Columns),
                new StepDataInfo(),
                new ColumnNotes())

        {
        }

        /// <summary>
        /// Redeclared with a setter so a step can be renamed after construction; the other
        /// positional properties stay init-only.
        /// </summary>
        public string Name { get; set; } = Name;
    }
}
