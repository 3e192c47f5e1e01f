namespace GarmeFen.Core.Resources.Events;

/// <summary>
/// A handler for a specific alert condition.
/// </summary>
/// <typeparam name="T">The alert condition this handler is for.</typeparam>
public interface IConditionEvaluator<in T> where T : ICondition
{
	/// <summary>
	/// Contravariant, so an evaluator for a base condition type also serves derived ones.
	/// </summary>
	IConditionResult Evaluate(T condition, ActionArtifact artifact);
}
