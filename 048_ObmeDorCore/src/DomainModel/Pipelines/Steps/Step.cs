/*
 * Gives every kind of pipeline step the members all steps share by forwarding each one to a single
 * common step implementation passed in at construction. The step keeps no copy of that state, so
 * each read goes to the common object and returns whatever it holds at that moment. Derived kinds
 * add only their own settings on top of these forwarded members.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    /// <summary>
    /// Base of the pipeline steps: what every step has (schemas, transforms, name, settings shared by
    /// all kinds) comes from the common step implementation; each kind adds its own settings.
    /// </summary>
    public abstract class Step : IStep
    {
        /// <summary>
        /// Sole holder of the shared state; every member below dereferences it, so it must be
        /// non-null.
        /// </summary>
        private readonly ICommonStepImplementation _common;

        protected Step(ICommonStepImplementation commonStepImplementation)
        {
            _common = commonStepImplementation;
        }

        public IReadOnlyList<IWarehouseTransformSettings> TransformSettings => _common.TransformSettings;
        public IEnumerable<ITransform> Transforms => _common.Transforms;
        public IEnumerable<ITransform> PreCalculationTransforms => _common.PreCalculationTransforms;
        public CalculationTransform CalculationTransform => _common.CalculationTransform;
        /// <summary>
        /// The caller's action edits a schema owned by the common implementation, not by this step;
        /// InputSchema and the Get...Schema methods are also read from that same object.
        /// </summary>
        public void UpdateInputSchema(Action<IMutablePipelineTableSchema> updateSchemaAction) => _common.UpdateInputSchema(updateSchemaAction);
        public IPipelineTableSchema InputSchema => _common.InputSchema;
        public IPipelineTableSchema GetSchema() => _common.GetSchema();
        public IPipelineTableSchema GetPreLookupSchema() => _common.GetPreLookupSchema();
        public IPipelineTableSchema GetPreCalculationSchema() => _common.GetPreCalculationSchema();

        public string Name
        {
            get => _common.Name;
            // Writes through to the common implementation, so the name is stored there and a later
            // read returns whatever it holds then.
            set => _common.Name = value;
        }

        public Guid Id => _common.Id;
        public IHydratedCalculationTransformSettings CalculationTransformSettings => _common.CalculationTransformSettings;
        public IHydratedLookupTransformSettings LookupTransformSettings => _common.LookupTransformSettings;
        public UnmapTransformSettings UnmapTransformSettings => _common.UnmapTransformSettings;
        public FilterSettings FilterSettings => _common.FilterSettings;
        public IColumnNotes ColumnNotes => _common.ColumnNotes;
        public IStepDataInfo DataInfo => _common.DataInfo;
        public IEnumerable<IPipeline> Dependencies => _common.Dependencies;
    }
}
