/*
 * Carries the same members as IStep but does not derive from it, so a type that implements only
 * this interface cannot be used where an IStep is expected. The members cover transforms, schemas,
 * name and id, per-kind settings, notes, data info and dependencies.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface ICommonStepImplementation
    {
        IEnumerable<IPipeline> Dependencies { get; }
        IStepDataInfo DataInfo { get; }
        IReadOnlyList<IWarehouseTransformSettings> TransformSettings { get; }
        IEnumerable<ITransform> Transforms { get; }
        IEnumerable<ITransform> PreCalculationTransforms { get; }
        CalculationTransform CalculationTransform { get; }
        /// <summary>
        /// The input schema is changed only through a callback that receives a mutable schema,
        /// while InputSchema gives the read-only view.
        /// </summary>
        void UpdateInputSchema(Action<IMutablePipelineTableSchema> updateSchemaAction);
        IPipelineTableSchema InputSchema { get; }
        IPipelineTableSchema GetSchema();
        /// <summary>
        /// Besides GetSchema, the schemas before lookup and before calculation can be read
        /// separately.
        /// </summary>
        IPipelineTableSchema GetPreLookupSchema();
        IPipelineTableSchema GetPreCalculationSchema();
        string Name { get; set; }
        Guid Id { get; }
        /// <summary>
        /// Calculation and lookup settings come in hydrated form, while unmap and filter settings
        /// use plain settings types.
        /// </summary>
        IHydratedCalculationTransformSettings CalculationTransformSettings { get; }
        IHydratedLookupTransformSettings LookupTransformSettings { get; }
        UnmapTransformSettings UnmapTransformSettings { get; }
        FilterSettings FilterSettings { get; }
        IColumnNotes ColumnNotes { get; }
    }
}
