using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Helper.Dependencies;

/// <summary>
/// A reference relationship of a surviving pipeline that goes with a deletion.
/// </summary>
public record DependentReferenceRelationship(IReferenceRelationship Relationship, IPipeline PipelineDependency);
