using System;
using System.Collections.Generic;
using GarmeFen.Core.Security;
using NodaTime;

namespace GarmeFen.Core.Resources.Events;

/// <summary>
/// Represents a resource that can notify users based on events in the system.
/// </summary>
public interface IAction
{
	/// <summary>
	/// Gets the organization surrounding this alert.
	/// </summary>
	Organization Organization { get; }

	/// <summary>
	/// Gets the condition for evaluating and then notifying an alert.
	/// </summary>
	ICondition Condition { get; }

	/// <summary>
	/// Gets last known data about a resource related to this alert.
	/// </summary>
	ActionArtifact Artifact { get; }

	/// <summary>
	/// Descriptions of the triggers that have been assigned to this alert.
	/// </summary>
	IEnumerable<string> TriggerCaptions { get; }

	/// <summary>
	/// Gets whether the alert could not be evaluate because it is missing properties.
	/// </summary>
	bool ConditionFailed { get; set; }

	/// <summary>
	/// A disabled alert is expected to be skipped during evaluation.
	/// </summary>
	bool Disabled { get; }

	/// <summary>
	/// A notification to the alert to give the result of evaluating its condition.
	/// </summary>
	void NotifyEvaluationResults(IConditionResult conditionResult, IClock clock, ISystemResourceRepository resourceRepository);

	/// <summary>
	/// A notification to the alert to give the exception that prevented its condition from being evaluated.
	/// </summary>
	void NotifyConditionFailed(Exception exc, ISystemResourceRepository resourceRepository);

	/// <summary>
	/// The user whose permissions apply when the condition is evaluated.
	/// </summary>
	User ContextUser { get; }
}
