/*
 * The state side of a step. Unlike on IStep, its input schema is mutable and its calculation and
 * lookup settings are plain rather than hydrated.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
     [CannotApplyEqualityOperator]
    public interface IStepState
    {
        /// <summary>
        /// The schema is exposed as mutable, so it can be changed in place.
        /// </summary>
        IMutablePipelineTableSchema InputSchema { get; }
        string Name { get; set; }
        /// <summary>
        /// Name can be reassigned, but Id has only a getter.
        /// </summary>
        Guid Id { get; }
        CalculationTransformSettings CalculationTransformSettings { get; }
        LookupTransformSettings LookupTransformSettings { get; }
        UnmapTransformSettings UnmapTransformSettings { get; }
        FilterSettings FilterSettings { get; }
        IColumnNotes ColumnNotes { get; }
        /// <summary>
        /// Notes and data info use the same interfaces as on IStep.
        /// </summary>
        IStepDataInfo DataInfo { get; }
    }
}
