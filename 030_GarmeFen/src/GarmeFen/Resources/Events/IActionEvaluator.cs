/*
 * Evaluates a single IAction and returns its ActionResult.
 */
using GarmeFen.Core.Resources.Events;

namespace GarmeFen.Resources.Events
{
    public interface IActionEvaluator
    {
        ActionResult EvaluateAction(IAction action);
    }
}
