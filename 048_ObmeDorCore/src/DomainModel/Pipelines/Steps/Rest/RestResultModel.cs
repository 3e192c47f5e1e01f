/*
 * Records describing a REST step's result schema, its named, typed input and output columns, and
 * how each result input binds to a local step column.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

using System.Collections.Generic;
using Relational;

public record RestResultInput(string Name, DataType DataType)
{
    /// <summary>
    /// True only for string types whose Length is at least 450 (450 gives true, 449 false); every
    /// other data type gives false.
    /// </summary>
    public bool UseHashedWarehouseColumn =>
        DataType.Match(
            integer => false,
            @string => @string.Length >= 450,
            dateTime => false,
            numeric => false,
            binary => false,
            boolean => false,
            date => false,
            picklist => false
        );
}

public record RestResultOutput(string Name, DataType DataType);

public record RestResultSchema(IReadOnlyList<RestResultInput> Inputs, IReadOnlyList<RestResultOutput> Outputs);

public record RestInputMapping(RestResultInput ResultInputColumn, ILocalColumnReference StepInputColumn);
