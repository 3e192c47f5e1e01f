namespace GarmeFen.Core.Resources.Events;

/// <summary>
/// Describes a condition which must be met before an alert should be triggered.
/// </summary>
public interface ICondition
{
	/// <summary>
	/// False when required properties are missing, in which case ConditionFailed is expected to be
	/// set.
	/// </summary>
	bool CanEvaluate { get; }
}
