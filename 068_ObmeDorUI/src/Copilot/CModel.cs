/*
 * Immutable record of a model's resource id, name and description, all required when created.
 */
using System;

namespace ObmeDor.UI.Copilot
{
    public record CModel
    {
        public required Guid ResourceId { get; init; }
        public required string Name { get; init; }
        public required string Description { get; init; }
    }
}
