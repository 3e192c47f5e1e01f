using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

/// <summary>
/// REST definition of a custom endpoint: each query parameter bound to a column is an input named
/// by its key (sent as text; literal parameters need no input), each configured response column an
/// output (output_0, output_1, ...) of its own data type. Written from RestSchemaProvider and
/// CustomRestColumnsProvider (the older provider: names).
/// </summary>
public static class CustomRestSchema
{
    public static IReadOnlyList<RestResultInput> GetInputs(CustomRestConfiguration configuration)
        => GetMappedInputs(configuration).Select(m => m.ResultInputColumn).ToList();

    public static IReadOnlyList<RestResultOutput> GetOutputs(CustomRestConfiguration configuration)
        => GetMappedOutputs(configuration).Select(m => m.ResultOutputColumn).ToList();

    public static IReadOnlyList<RestInputMapping> GetMappedInputs(CustomRestConfiguration configuration)
        => configuration.QueryParameters
            .Select(parameter => parameter.Value.Match(
                literal => null,
                column => new RestInputMapping(new RestResultInput(parameter.Key, StringDataType.Max), column.Column)))
            .NotNull()
            .ToList();

    public static IReadOnlyList<RestOutputMapping> GetMappedOutputs(CustomRestConfiguration configuration)
        => configuration.ResponseOutputColumns
            .Select((response, index) => new RestOutputMapping(new RestResultOutput($"output_{index}", response.DataType), response.Output))
            .ToList();
}
