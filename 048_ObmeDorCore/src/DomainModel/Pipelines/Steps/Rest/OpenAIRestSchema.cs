using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

/// <summary>
/// REST definition of the language-model step: a simple query sends one text column with its
/// question, an advanced query sends its parameter columns (parameter_0, parameter_1, ...); the
/// answer comes back in one "response" output (the simple query chooses its data type). Written
/// from RestSchemaProvider, OpenAIColumnsProvider (the older provider: parameter names, response
/// path) and the OpenAI validation rules.
/// </summary>
public static class OpenAIRestSchema
{
    public const string ResponsePath = "$.choices[0].message.content";

    public static readonly DataType OutputDataType = StringDataType.Max;

    public static readonly RestResultInput SimpleInputColumn = new("text", StringDataType.Max);

    public static RestResultInput ParameterInput(int index) => new($"parameter_{index}", StringDataType.Max);

    public static RestResultOutput ResponseOutput(OpenAIConfiguration configuration)
        => new("response", configuration.Query.MatchQuery(advanced => OutputDataType, simple => simple.OutputDataType));

    public static IReadOnlyList<RestResultInput> GetInputs(OpenAIConfiguration configuration)
        => GetMappedInputs(configuration).Select(m => m.ResultInputColumn).ToList();

    public static IReadOnlyList<RestResultOutput> GetOutputs(OpenAIConfiguration configuration)
        => [ResponseOutput(configuration)];

    public static IReadOnlyList<RestInputMapping> GetMappedInputs(OpenAIConfiguration configuration)
        => configuration.Query.MatchQuery<IReadOnlyList<RestInputMapping>>(
            advanced => advanced.ParameterColumns.Select((column, index) => new RestInputMapping(ParameterInput(index), column)).ToList(),
            simple => [new(SimpleInputColumn, simple.Parameter)]);

    public static IReadOnlyList<RestOutputMapping> GetMappedOutputs(OpenAIConfiguration configuration)
        => [new(ResponseOutput(configuration), configuration.ResponseOutputColumn)];
}
