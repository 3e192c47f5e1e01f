using System.Collections.Generic;
using JetBrains.Annotations;

namespace GarmeFen.Core.Resources.Conflicts;

/// <summary>
/// Builds merge operations by comparing existing and incoming children.
/// </summary>
public interface IMergeOperationBuilder
{
	/// <summary>
	/// Compares existing and incoming children under destinationRoot, which must not be null, and
	/// returns one operation per pairing.
	/// </summary>
	List<MergeOperation> BuildMergeOperations([NotNull] Resource destinationRoot, IEnumerable<Resource> existingChildren, IEnumerable<Resource> incomingChildren);
}
