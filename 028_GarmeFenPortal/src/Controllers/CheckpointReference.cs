/*
 * Identifies a resource history entry by its integer checkpoint id.
 */
namespace GarmeFen.Portal.Controllers;

public record CheckpointReference(int CheckpointId) : IResourceHistoryReference;
