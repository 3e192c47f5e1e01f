/*
 * Collation options read and written as JSON, where a "Type" property of "Binary" or "Dictionary"
 * picks the record to build.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ObmeDor.UI.Resources.SerializationModels;

[JsonPolymorphic(TypeDiscriminatorPropertyName = "Type")]
[JsonDerivedType(typeof(BinaryCollation), typeDiscriminator: "Binary")]
[JsonDerivedType(typeof(DictionaryCollation), typeDiscriminator: "Dictionary")]
public abstract record ModelCollationOptions;

public record DictionaryCollation : ModelCollationOptions
{
	/// <summary>
	/// Both flags default to false, so JSON that omits them gives case- and accent-insensitive
	/// collation.
	/// </summary>
	public bool CaseSensitive { get; init; } = false;
	public bool AccentSensitive { get; init; } = false;
}
