/*
 * Read-only semantic relationship view model: name, description, active flag, an inactive reason
 * string, the dimension pipeline id and name, and the relationship kind.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Relationship
{
    [UsedInTypeScript]
    public interface ISemanticRelationshipViewModel
    {
        string Name { get; }
        string Description { get; }
        bool IsActive { get; }

        string InactiveReason { get; }

        string DimensionPipelineId { get; }

        string DimensionPipelineName { get; }

        RelationshipType Kind { get; }
    }
}
