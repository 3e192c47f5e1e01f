namespace GarmeFen.Core.Resources.Events;

/// <summary>
/// How an alert requests it be next evaluated.
/// </summary>
public enum ConditionBehavior
{
	/// <summary>
	/// Use the transition mode of evaluation.
	/// </summary>
	Transition,

	/// <summary>
	/// Use the state mode of evaluation.
	/// </summary>
	State,

	/// <summary>
	/// Use the time mode of evaluation.
	/// </summary>
	Time
}
