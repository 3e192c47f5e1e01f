/*
 * Stores and reads resource history. It covers snapshots of a resource, its past properties and
 * those of its descendants, recorded deletions, the last known properties, and named checkpoints
 * from which a resource or its subtree can be read back. Point-in-time reads take a
 * DateTimeOffset, and checkpoint reads take an integer checkpoint id.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Resources.History;

public interface IResourceHistoryPersistence
{
	void SnapshotResource(Guid resourceId);

	void UpdateResourceSnapshot(Guid resourceId);

	IReadOnlyCollection<ResourceProperties> ResourceHistory(Guid resourceId);

	Resource GetResourceAt(Guid resourceId, DateTimeOffset asAt);

	IReadOnlyCollection<ResourceProperties> GetResourceAndDescendantPropertiesAt(Guid resourceId, DateTimeOffset asAt);

	IReadOnlyCollection<ResourceProperties> ResourceAndDescendantsHistory(Guid resourceId);

	IReadOnlyCollection<DeletedResourceHistoryInfo> ResourceAndDescendantDeletions(Guid resourceId);

	ResourceProperties GetLastKnownResourceProperties(Guid resourceId);

	void RecordResourceDeletion(Guid resourceId, string userId);

	/// <summary>
	/// The checkpoint is rooted at rootResourceId, covers the ids in resourceIds, and is tagged
	/// with the CheckpointSource that created it.
	/// </summary>
	CheckpointDetails CreateCheckpoint(
		Guid rootResourceId,
		string name,
		string description,
		string createdBy,
		DateTimeOffset createdTime,
		IEnumerable<Guid> resourceIds,
		CheckpointSource source);

	IReadOnlyCollection<CheckpointDetails> GetCheckpoints(ResourceProperties resource);

	Resource GetResourceFromCheckpoint(int checkpointId, Guid resourceId);

	IReadOnlyCollection<Resource> GetResourceAndDescendantsFromCheckpoint(int checkpointId, Guid resourceId);
}
