/*
 * Merges several pipeline table schemas into one by flattening all their columns and keying them
 * by column id, so each id appears at most once in the result.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Results
{
    [SingleInstance(As = new[] { typeof(ISchemaAccumulator) })]
    public class SchemaAccumulator : ISchemaAccumulator
    {
        public IPipelineTableSchema GenerateAccumulatedSchema(IReadOnlyList<IPipelineTableSchema> schemas)
        {
            return new PipelineTableSchema(schemas.SelectMany(s => s.Columns).ToDictionarySafe(c => c.Id).Values);
        }
    }
}
