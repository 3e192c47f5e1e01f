using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

/// <summary>
/// REST definition of the entity recognition step (language service, as PIIDetectionRestSchema):
/// one text input, and one output per recognised entity the configuration lists, filled with the
/// entities of that category found in the text. Written from RestSchemaProvider and the
/// entity recognition validation rules.
/// </summary>
public static class EntityRecognitionRestSchema
{
    public const string AnalyzeTextAction = "language/:analyze-text";
    public const int BatchSize = 5;
    public const string BatchesLocator = "$.results.documents[*]";
    public const string IdLocator = "$.id";
    public const string EntitiesPath = "$.entities";

    public static readonly RestResultInput TextInputColumn = new("text", StringDataType.Max);

    public static readonly IReadOnlyList<RestResultInput> Inputs = [TextInputColumn];

    /// <summary>
    /// Named by the entity's output column id: the result table is the step's own, and two entities
    /// of one category (with other tags) still get columns of their own.
    /// </summary>
    public static RestResultOutput GetOutput(RecognisedEntity entity)
        => new((string)entity.OutputColumnConfiguration.OutputColumnId, StringDataType.Max);

    public static IReadOnlyList<RestResultOutput> GetOutputs(EntityRecognitionConfiguration configuration)
        => configuration.Entities.Select(GetOutput).ToList();

    public static IReadOnlyList<RestInputMapping> GetMappedInputs(EntityRecognitionConfiguration configuration)
        => [new(TextInputColumn, configuration.TextInputColumn)];

    public static IReadOnlyList<RestOutputMapping> GetMappedOutputs(EntityRecognitionConfiguration configuration)
        => configuration.Entities.Select(e => new RestOutputMapping(GetOutput(e), e.OutputColumnConfiguration)).ToList();
}
