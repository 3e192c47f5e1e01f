/*
 * Sends a condition to its typed evaluator. It closes IConditionEvaluator<> over the condition's
 * runtime type, resolves that type from the Autofac scope, and calls its Evaluate by reflection.
 * An exception thrown inside the evaluator surfaces as itself rather than wrapped in
 * TargetInvocationException.
 */
using System.Reflection;
using System.Runtime.ExceptionServices;
using Autofac;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Resources.Events;

/// <summary>
/// Evaluates a condition with the <see cref="IConditionEvaluator{T}"/> registered for the condition's type
/// (scheduled, cube changed, resource changed, conditional...).
/// </summary>
[SingleInstance(As = new[] { typeof(IConditionEvaluator) })]
public class ConditionEvaluator : IConditionEvaluator
{
    private readonly ILifetimeScope _scope;

    public ConditionEvaluator(ILifetimeScope scope)
    {
        _scope = scope;
    }

    public IConditionResult Evaluate(ICondition condition, ActionArtifact artifact)
    {
        // This uses the runtime type, not ICondition, so a condition of type X needs an
        // IConditionEvaluator<X>; Resolve throws when none is registered.
        var evaluatorType = typeof(IConditionEvaluator<>).MakeGenericType(condition.GetType());
        var evaluator = _scope.Resolve(evaluatorType);
        try
        {
            return (IConditionResult)evaluatorType.GetMethod(nameof(Evaluate)).Invoke(evaluator, new object[] { condition, artifact });
        }
        catch (TargetInvocationException e) when (e.InnerException != null)
        {
            // This rethrows the evaluator's own exception with its original stack trace; Throw
            // never returns, so the throw after it is never reached.
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            throw;
        }
    }
}
