/*
 * Derives from REST settings the result table schema plus read-only lists of input mappings and
 * output mappings.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    public interface IRestSchemaProvider
    {
        RestResultSchema GetResultTableSchema(RestSettings restSettings);

        IReadOnlyList<RestInputMapping> GetMappedInputs(RestSettings restSettings);

        IReadOnlyList<RestOutputMapping> GetMappedOutputs(RestSettings restSettings);
    }
}
