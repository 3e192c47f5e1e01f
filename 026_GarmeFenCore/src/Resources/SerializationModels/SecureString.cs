/*
 * Wraps a sensitive string whose Value both System.Text.Json and Newtonsoft skip; ToString throws
 * NotSupportedException, so formatting the record fails instead of showing it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

#nullable enable
namespace GarmeFen.Core.Resources.SerializationModels;

using NewtonSoft = Newtonsoft.Json;

public record SecureString
{
    public static readonly SecureString Empty = new SecureString { Value = string.Empty };

    [JsonIgnore, NewtonSoft.JsonIgnore]
    public required string Value { get; init; }

    public override string ToString() => throw new NotSupportedException();
}
