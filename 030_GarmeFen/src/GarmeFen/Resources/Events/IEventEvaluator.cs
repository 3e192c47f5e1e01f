/*
 * Exposes one call that evaluates all actions, taking no arguments and returning nothing.
 */
namespace GarmeFen.Resources.Events
{
    public interface IEventEvaluator
    {
        void EvaluateAllActions();
    }
}
