/*
 * Non-generic evaluator that checks any condition against an action artifact and returns the
 * result.
 */
namespace GarmeFen.Core.Resources.Events;

public interface IConditionEvaluator
{
	IConditionResult Evaluate(ICondition condition, ActionArtifact artifact);
}
