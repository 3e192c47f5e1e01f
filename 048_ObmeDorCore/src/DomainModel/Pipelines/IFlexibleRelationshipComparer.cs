namespace ObmeDor.Core.DomainModel.Pipelines;

/// <summary>
/// Judges whether two relationships should be considered the same.
/// </summary>
public interface IFlexibleRelationshipComparer
{
    /// <summary>
    /// Finds an equivalent flexible relationship already on the pipeline.
    /// </summary>
    IFlexibleRelationshipState FindEquivalent(IPipeline pipeline, IFlexibleRelationship relationship);
    /// <summary>
    /// Builds a live relationship from state within the pipeline.
    /// </summary>
    IFlexibleRelationship HydrateRelationship(IPipeline pipeline, IFlexibleRelationshipState relationshipState);
}
