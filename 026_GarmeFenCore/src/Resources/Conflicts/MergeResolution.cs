namespace GarmeFen.Core.Resources.Conflicts;

/// <summary>
/// How to handle a single resource during a merge operation.
/// </summary>
public enum MergeResolution
{
	/// <summary>Rename the existing resource and add the incoming one.</summary>
	RenameExisting,

	/// <summary>Keep the existing resource, discard the incoming one.</summary>
	KeepExisting,

	/// <summary>Skip the incoming resource.</summary>
	SkipIncoming,

	/// <summary>Delete the existing resource and add the incoming one.</summary>
	TakeIncoming,

	/// <summary>Delete the existing resource.</summary>
	DeleteExisting,

	/// <summary>Conflict resolution is required.</summary>
	Conflict,

	/// <summary>Both resources exist — recurse into children.</summary>
	GoDeeper
}
