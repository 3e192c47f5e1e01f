/*
 * Models where a column sits in a union: on both inputs, only on the host input, or only on the
 * other input. The three cases are sibling records under an abstract base and are serialized
 * polymorphically with System.Text.Json.
 */
using System.Text.Json.Serialization;

namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// The "unionType" JSON property carries "both", "host" or "other" to choose the derived record.
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "unionType", IgnoreUnrecognizedTypeDiscriminators = true)]
[JsonDerivedType(typeof(CBothSideUnionMapping), "both")]
[JsonDerivedType(typeof(CHostSideOnlyUnionMapping), "host")]
[JsonDerivedType(typeof(CUnionSideOnlyUnionMapping), "other")]
public abstract record CUnionMapping;

/// <summary>
/// Pairs a host input column with a union column and carries that union column's data type.
/// </summary>
public record CBothSideUnionMapping : CUnionMapping
{
    public string InColumnId { get; init; } = string.Empty;
    public string UnionColumnId { get; init; } = string.Empty;
    public CDataType UnionColumnDataType { get; init; }
    public CColumnUpdateOptions Options { get; init; } = new();
}

public record CHostSideOnlyUnionMapping : CUnionMapping
{
    public string InColumnId { get; init; } = string.Empty;
    public CColumnUpdateOptions Options { get; init; } = new();
}

/// <summary>
/// The only variant with a name and data type of its own, because there is no host column to take
/// them from.
/// </summary>
public record CUnionSideOnlyUnionMapping : CUnionMapping
{
    public string UnionColumnId { get; init; } = string.Empty;
    public CDatabaseObjectName Name { get; init; } = new();
    public CDataType DataType { get; init; }
}
