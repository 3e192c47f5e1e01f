namespace ObmeDor.Core.DomainModel.Pipelines;

/// <summary>
/// Judges whether two relationships should be considered the same.
/// </summary>
public interface ICubeRelationshipComparer
{
    /// <summary>
    /// Decides whether two relationships count as the same.
    /// </summary>
    bool AreEquivalent(ICubeRelationshipState left, ICubeRelationshipState right);
    /// <summary>
    /// Finds a relationship in the pipeline equivalent to the given one.
    /// </summary>
    ICubeRelationshipState FindEquivalent(IPipeline pipeline, ICubeRelationshipState relationship);
}
