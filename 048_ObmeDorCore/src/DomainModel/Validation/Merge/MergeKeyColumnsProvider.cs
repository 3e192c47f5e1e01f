/*
 * Resolves a pipeline's key identifiers into columns of the schema produced by its final step,
 * using the injected schema builder with the hydrater passed in by the caller.
 */
namespace ObmeDor.Core.DomainModel.Validation.Merge
{
    using System.Collections.Generic;
    using System.Linq;
    using Pelvazo.Collections;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Steps;
    using ObmeDor.Core.Relational;

    public class MergeKeyColumnsProvider : IMergeKeyColumnsProvider
    {
        private readonly IStepSchemaBuilder _stepSchemaBuilder;

        public MergeKeyColumnsProvider(IStepSchemaBuilder stepSchemaBuilder)
        {
            _stepSchemaBuilder = stepSchemaBuilder;
        }

        public IEnumerable<IColumn> KeyColumns(IPipelineState pipeline, ICommonOutputStepTemplateReferenceHydrater commonOutputStepHydrater)
        {
            // Steps must hold at least one step, since Last throws on an empty sequence. Only the
            // final step's schema is used.
            var schema = _stepSchemaBuilder.GetSchema(pipeline.Steps.Last(), commonOutputStepHydrater);
            // Any key that maps to null is dropped by NotNull, so fewer columns than keys may come
            // back.
            return pipeline.Keys.Select(k => schema[k]).NotNull();
        }
    }
}
