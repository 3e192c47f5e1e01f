namespace GarmeFen.Core.Resources.Events;

/// <summary>
/// The result of evaluating a condition.
/// </summary>
public interface IConditionResult
{
	/// <summary>
	/// Gets if the condition has been met.
	/// </summary>
	bool IsConditionMet { get; }

	/// <summary>
	/// Gets the new artifact describing the current state as evaluated.
	/// </summary>
	ActionArtifact NewArtifact { get; }
}
