/*
 * Pairs each REST result input with the concrete input-table column that feeds it, resolving
 * column references against the step's input schema.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    public record ResolvedRestInputMapping(RestResultInput ResultInputColumn, IColumn StepInputColumn);

    public static class RestSchemaExtensions
    {
        public static IEnumerable<ResolvedRestInputMapping> Resolve(
            this IEnumerable<RestInputMapping> mappings,
            IPipelineTableSchema inputSchema)
        {
            // ToArray forces resolution now, so a missing column throws from this call rather than
            // later during enumeration.
            return mappings.Select(mapping =>
            {
                var resultInput = mapping.ResultInputColumn;
                var stepInputColumn = mapping.StepInputColumn?.Resolve(inputSchema);

                if (stepInputColumn is null)
                {
                    // A mapping with no column reference also lands here, with a null name in the
                    // message.
                    throw new RestUnresolvedInputColumnException((string)mapping.StepInputColumn?.Name);
                }

                return new ResolvedRestInputMapping(resultInput, stepInputColumn);
            }).ToArray();
        }
    }
}
