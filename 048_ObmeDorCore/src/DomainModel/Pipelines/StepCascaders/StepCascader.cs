/*
 * Walks the steps chosen by an iterator in order and calls an update action with each step and the
 * schema of the step before it. The first step gets the iterator's seed schema, and each later
 * step gets its predecessor's schema. That schema is read only when the step is visited, so it
 * reflects any change the action made to the predecessor.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.Iterators;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders;

public class StepCascader : IStepCascader
{
    private IStepIterator _stepIterator;
    private Action<IStep, IPipelineTableSchema> _stepUpdateFunc;

    public StepCascader(
        IStepIterator stepIterator,
        Action<IStep, IPipelineTableSchema> stepUpdateFunc)
    {
        _stepIterator = stepIterator;
        _stepUpdateFunc = stepUpdateFunc;
    }

    public void Update()
    {
        // The seed schema is read once, before any step is updated.
        var previousStepSchema = new PreviousStepSchema(_stepIterator.PreviousStepSchema);

        foreach (var step in _stepIterator.Steps)
        {
            // Nothing is invoked when the iterator yields no steps.
            _stepUpdateFunc.Invoke(step, previousStepSchema.GetSchema());
            // The step is stored rather than its schema, so GetSchema runs on the next visit,
            // after this step has been updated.
            previousStepSchema = new PreviousStepSchema(step);
        }
    }

    /// <summary>
    /// Holds either a step or a fixed schema; each constructor sets only one of them.
    /// </summary>
    private class PreviousStepSchema
    {
        private readonly IStep? _previousStep;
        private readonly IPipelineTableSchema? _initialSchema;

        public PreviousStepSchema(IStep previousStep)
        {
            _previousStep = previousStep;
        }

        public PreviousStepSchema(IPipelineTableSchema initialSchema)
        {
            _initialSchema = initialSchema;
        }

        /// <summary>
        /// A stored step wins. A step-based instance whose step returns null yields null, because
        /// _initialSchema is unset.
        /// </summary>
        public IPipelineTableSchema? GetSchema() => _previousStep?.GetSchema() ?? _initialSchema;
    }
}
