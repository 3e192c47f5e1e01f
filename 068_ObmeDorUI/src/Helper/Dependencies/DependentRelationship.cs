using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Helper.Dependencies;

/// <summary>
/// A relationship of a surviving pipeline that goes with a deletion.
/// </summary>
public record DependentRelationship(IRelationship Relationship, IPipeline PipelineDependency);
