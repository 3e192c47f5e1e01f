/*
 * The common contract of a pipeline step: its transform settings and transforms, its input schema
 * and derived schemas, a settable name and fixed id, per-kind transform settings, column notes,
 * data info and Dependencies pipelines.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    [CannotApplyEqualityOperator]
    public interface IStep
    {
        IReadOnlyList<IWarehouseTransformSettings> TransformSettings { get; }
        /// <summary>
        /// Transforms and the pre-calculation transforms are exposed separately from the single
        /// CalculationTransform.
        /// </summary>
        IEnumerable<ITransform> Transforms { get; }
        IEnumerable<ITransform> PreCalculationTransforms { get; }
        CalculationTransform CalculationTransform { get; }
        /// <summary>
        /// The input schema changes only through a callback that receives a mutable schema, and
        /// InputSchema itself stays read-only.
        /// </summary>
        void UpdateInputSchema(Action<IMutablePipelineTableSchema> updateSchemaAction);
        IPipelineTableSchema InputSchema { get; }
        /// <summary>
        /// Besides GetSchema, schemas taken before lookup and before calculation can be read.
        /// </summary>
        IPipelineTableSchema GetSchema();
        IPipelineTableSchema GetPreLookupSchema();
        IPipelineTableSchema GetPreCalculationSchema();
        string Name { get; set; }
        Guid Id { get; }
        /// <summary>
        /// Calculation and lookup settings come hydrated, while unmap and filter settings are plain
        /// settings types.
        /// </summary>
        IHydratedCalculationTransformSettings CalculationTransformSettings { get; }
        IHydratedLookupTransformSettings LookupTransformSettings { get; }
        UnmapTransformSettings UnmapTransformSettings { get; }
        FilterSettings FilterSettings { get; }
        IColumnNotes ColumnNotes { get; }
        /// <summary>
        /// DataInfo is indexed by column id, and Dependencies lists pipelines.
        /// </summary>
        IStepDataInfo DataInfo { get; }
        IEnumerable<IPipeline> Dependencies { get; }
    }
}
