/*
 * Chains several schema transforms into one by feeding each transform's output schema into the
 * next, in the order given to the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    public class CompositeStreamSchemaTransform : IStreamSchemaTransform
    {
        private readonly IReadOnlyList<IStreamSchemaTransform> _streamTransforms;

        public CompositeStreamSchemaTransform(params IStreamSchemaTransform[] streamTransforms)
        {
            _streamTransforms = streamTransforms;
        }

        public IPipelineTableSchema StreamGenerateSchema(IPipelineTableSchema input)
        {
            // For transforms A then B this returns B(A(input)); with no transforms it returns
            // input unchanged.
            return _streamTransforms
                .Aggregate(input, (schema, streamTransform) => streamTransform.StreamGenerateSchema(schema));
        }
    }
}
