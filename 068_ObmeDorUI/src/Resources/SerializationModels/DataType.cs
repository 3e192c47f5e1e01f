/*
 * Defines the polymorphic data type model that System.Text.Json reads and writes using a "Type"
 * discriminator that names one of eight derived records. Binary and string types carry a length,
 * date-time carries an optional time zone id, and picklist carries a kind and a reference to a
 * pipeline domain object. The base record is also marked ConvertAsTypeValuePair.
 */
#nullable enable
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources.Serialization.JsonConverters;

namespace ObmeDor.UI.Resources.SerializationModels;

[JsonPolymorphic(TypeDiscriminatorPropertyName = "Type")]
[JsonDerivedType(typeof(BinaryDataType), typeDiscriminator: "Binary")]
[JsonDerivedType(typeof(BooleanDataType), typeDiscriminator: "Boolean")]
[JsonDerivedType(typeof(DateDataType), typeDiscriminator: "Date")]
[JsonDerivedType(typeof(DateTimeDataType), typeDiscriminator: "DateTime")]
[JsonDerivedType(typeof(IntegerDataType), typeDiscriminator: "Integer")]
[JsonDerivedType(typeof(NumericDataType), typeDiscriminator: "Numeric")]
[JsonDerivedType(typeof(StringDataType), typeDiscriminator: "String")]
[JsonDerivedType(typeof(PicklistDataType), typeDiscriminator: "Picklist")]
[ConvertAsTypeValuePair]
public abstract record DataType;

public record BinaryDataType(int Length) : DataType;

public record DateTimeDataType(string? TimeZoneId = null) : DataType;

public record StringDataType(int Length) : DataType;

public record PicklistDataType(PicklistKind Kind, DomainObjectReference<PipelineId> Pipeline) : DataType;

/// <summary>
/// TId must derive from TypedGuid, and DomainObjectId is required at construction. Name defaults to
/// an empty string when it is not set.
/// </summary>
public record DomainObjectReference<TId>
	where TId : Pelvazo.Primitives.TypedGuid
{
	public Guid ResourceId { get; init; }
	public required TId DomainObjectId { get; init; }
	public string Name { get; init; } = string.Empty;
}
