using JetBrains.Annotations;

namespace GarmeFen.Core.Resources.History;

/// <summary>
/// The index of each version to compare, in order. Used by all merges.
/// </summary>
[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public enum VersionIndex
{
	/// <summary>
	/// Last version in our own repo (or backups)
	/// </summary>
	Base,

	/// <summary>
	/// New version from import (this version becomes the Base if merged)
	/// </summary>
	Previous,

	/// <summary>
	/// Final version, merged into both Previous and Exported
	/// </summary>
	Updated,

	/// <summary>
	/// The version that will be exported (and become the Base if exported unmerged)
	/// </summary>
	Final,

	/// <summary>
	/// The resource's own history line, outside any conflict (summaries of a saved revision)
	/// </summary>
	Head
}
