/*
 * Records what created a checkpoint: a user, or a solution upgrade.
 */
namespace GarmeFen.Core.Resources.History;

public enum CheckpointSource
{
	/// <summary>
	/// Explicit numbers keep each member's integer value fixed.
	/// </summary>
	UserGenerated = 0,
	PreSolutionUpgrade = 1,
	PostSolutionUpgrade = 2
}
