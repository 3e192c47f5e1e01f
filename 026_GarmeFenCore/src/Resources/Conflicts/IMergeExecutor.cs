using System.Collections.Generic;

namespace GarmeFen.Core.Resources.Conflicts;

/// <summary>
/// Applies a set of merge operations beneath an existing parent resource.
/// </summary>
public interface IMergeExecutor
{
	/// <summary>
	/// Applies the operations in list order beneath existingParent.
	/// </summary>
	void ApplyMergeOperations(IReadOnlyList<MergeOperation> resources, Resource existingParent);
}
