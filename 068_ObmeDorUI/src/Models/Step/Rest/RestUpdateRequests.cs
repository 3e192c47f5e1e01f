using Pelvazo.Attributes;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Models.Step.Rest;

// Written from their callers, the custom REST commands that receive them from the client
// (UpdateRestQueryParametersCommand, UpdateCustomRestResponseOutputCommand).

/// <summary>
/// A custom query parameter as the client sends it: a literal value, or (ValueType Column) the id
/// of an input column.
/// </summary>
[UsedInTypeScript]
public record RestQueryParameterUpdateRequest(string Key, QueryValueType ValueType, string Literal, string? ColumnId);

/// <summary>
/// A response output column as the client sends it: its id and name, the JSON path read from the
/// response and the column's data type.
/// </summary>
[UsedInTypeScript]
public record RestResponseUpdateRequest(string ColumnId, string ColumnName, string JsonPath, DataTypeViewModel DataType);
