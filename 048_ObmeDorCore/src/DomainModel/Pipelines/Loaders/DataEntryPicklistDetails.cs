using GarmeFen.Core.Persistence;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// The pipeline a data entry picklist column takes its values from, and the kind of those values.
/// </summary>
public record DataEntryPicklistDetails(IPipelineReferenceState PicklistPipeline, PicklistKind PicklistKind);
