using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    [SingleInstance(As = new[] { typeof(IAccumulatedSchemaGenerator) })]
    public class AccumulatedSchemaGenerator : IAccumulatedSchemaGenerator
    {
        private readonly ISchemaAccumulator _accumulator;

        public AccumulatedSchemaGenerator(ISchemaAccumulator schemaAccumulator)
        {
            _accumulator = schemaAccumulator;
        }

        /// <summary>
        /// Returns the <see cref="IPipelineTableSchema"/> as is expected at the final step of the pipeline.
        /// </summary>
        public IPipelineTableSchema GenerateAccumulatedStepSchema(IPipeline pipeline)
        {
            // The step schemas are reversed so the last step comes first, which is the order the
            // accumulator expects.
            var schemas = GetStepSchemas(pipeline).Reverse().ToArray();
            return _accumulator.GenerateAccumulatedSchema(schemas);
        }

        /// <summary>
        /// Returns the <see cref="IPipelineTableSchema"/> as is expected at the final step of the pipeline.
        /// </summary>
        /// <remarks>
        /// This method is equivalent to calling `GenerateAccumulatedStepSchema` and includes information from
        /// the pipelines staging schema at the beginning of the schema accumulation.
        /// </remarks>
        public IPipelineTableSchema GenerateAccumulatedPipelineSchema(IPipeline pipeline)
        {
            // The staging schema goes in front of the steps before the reversal, so it ends up
            // last, as the oldest schema in the list. With steps A and B the accumulator gets [B,
            // A, staging].
            var schemas = GetStepSchemas(pipeline).Prepend(pipeline.Loader.StagingSchema).Reverse().ToArray();
            return _accumulator.GenerateAccumulatedSchema(schemas);
        }

        // This is lazy: GetSchema runs on each step only when the sequence is enumerated, once per
        // generate call.
        private static IEnumerable<IPipelineTableSchema> GetStepSchemas(IPipeline pipeline)
        {
            return pipeline.Steps.Select(s => s.GetSchema());
        }
    }
}
