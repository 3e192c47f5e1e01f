/*
 * Refers to a resource by its id and name; the name defaults to empty.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

#nullable enable
namespace GarmeFen.Core.Resources.SerializationModels;

public record ResourceReference
{
    public Guid ResourceId { get; init; }

    public string Name { get; init; } = string.Empty;
}
