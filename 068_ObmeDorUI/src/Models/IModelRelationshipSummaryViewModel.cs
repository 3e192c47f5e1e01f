/*
 * Relationship summary that adds an id, RelationshipType kind, and source pipeline name and id to
 * the inherited Name.
 */
using System;
using ObmeDor.UI.Models.Relationship;

namespace ObmeDor.UI.Models
{
    public interface IModelRelationshipSummaryViewModel : IRelationshipSummaryViewModel
    {
        Guid Id { get; }
        RelationshipType Kind { get; }
        string FromPipelineName { get; }
        Guid FromPipelineId { get; }
    }
}
