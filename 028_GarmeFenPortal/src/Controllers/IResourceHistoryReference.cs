namespace GarmeFen.Portal.Controllers;

/// <summary>
/// A point in a resource's history: a RevisionReference (by saved time) or a CheckpointReference (by checkpoint
/// id); ResourceHistoryReferenceExtensions.Match dispatches over the two (written from its callers).
/// </summary>
public interface IResourceHistoryReference
{
}
