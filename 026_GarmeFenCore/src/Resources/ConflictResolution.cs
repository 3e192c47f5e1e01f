/*
 * Conflict handling choices for paste, copy and import, marked TypeScriptEnum under Pelvazo.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Core.Resources
{
	[TypeScriptEnum("Pelvazo")]
	public enum ConflictResolution
	{
		MergeAndOverwrite,
		MergeWithConflicts,
		MergeAndSkip,
		MergeAndRename,
		RenameRoot,
		Abort
	}
}
