/*
 * Lists a pipeline's semantic and flexible relationships for Copilot, reducing each one to the
 * domain id of its primary-key resource. Both kinds are mapped the same way, in source order, into
 * two separate arrays.
 */
using ObmeDor.SerializationModel;
using ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes;
using System.Linq;

namespace ObmeDor.UI.Controllers.Copilot.Tools
{
    public static class RelationshipSerializer
    {
        public static CRelationships SerializedRelationships(SPipeline pipeline) => new
        (
            RelationshipsSemantic: pipeline.Relationships.Select(SerializedSemanticRelationship).ToArray(),
            RelationshipsFlexible: pipeline.FlexibleRelationships.Select(SerializedFlexibleRelationship).ToArray()
        );

        private static CSemanticRelationship SerializedSemanticRelationship(SPipelineRelationship relationship) => new(relationship.PrimaryKeyResourceId.DomainId);
        private static CFlexibleRelationship SerializedFlexibleRelationship(SFlexibleRelationship relationship) => new(relationship.PrimaryKeyResourceId.DomainId);
    }
}
