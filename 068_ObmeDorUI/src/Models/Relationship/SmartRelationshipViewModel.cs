namespace ObmeDor.UI.Models.Relationship
{
    /// <summary>
    /// Represents the View-Model of a Smart Relationship of type <see cref="RelationshipType.ForReporting"/>.
    /// </summary>
    public record SmartRegularRelationshipViewModel(
        string? Name,
        string? Description,
        bool IsActive,
        string? InactiveReason,
        string? DimensionPipelineId,
        string? DimensionPipelineName) : ISemanticRelationshipViewModel
    {
        /// <summary>
        /// Kind is fixed by the record type, so regular and reference smart relationships differ
        /// only here.
        /// </summary>
        public RelationshipType Kind => RelationshipType.ForReporting;
    }

    /// <summary>
    /// Represents the View-Model of a Smart Relationship of type <see cref="RelationshipType.Reference"/>.
    /// </summary>
    public record SmartReferenceRelationshipViewModel(
        string? Name,
        string? Description,
        bool IsActive,
        string? InactiveReason,
        string? DimensionPipelineId,
        string? DimensionPipelineName) : ISemanticRelationshipViewModel
    {
        /// <summary>
        /// Same fields as the regular record; only the reported kind differs.
        /// </summary>
        public RelationshipType Kind => RelationshipType.Reference;
    }
}
