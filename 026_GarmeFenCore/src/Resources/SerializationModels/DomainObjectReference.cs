/*
 * Points to a domain object by resource and object IDs, with an empty-name default.
 */
using System;

namespace GarmeFen.Core.Resources.SerializationModels;

public record DomainObjectReference
{
    public Guid ResourceId { get; init; }
    public Guid DomainObjectId { get; init; }
    public string Name { get; init; } = string.Empty;
}
