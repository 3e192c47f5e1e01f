using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Helper.Dependencies;

/// <summary>
/// A many-to-many relationship of a surviving pipeline that goes with a deletion.
/// </summary>
public record DependentManyToManyRelationship(IManyToManyRelationship Relationship, IPipeline PipelineDependency);
