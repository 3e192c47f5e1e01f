namespace GarmeFen.Core.Resources.Conflicts;

/// <summary>
/// Resolves conflicted resources by picking either the existing or incoming version.
/// </summary>
public interface IConflictResolver
{
	/// <summary>
	/// Keeps the version already in the repository for this conflicted resource.
	/// </summary>
	void UseExisting(ConflictResource conflictResource);
	/// <summary>
	/// Replaces the existing version with the incoming one for this conflicted resource.
	/// </summary>
	void UseIncoming(ConflictResource conflictResource);
}
