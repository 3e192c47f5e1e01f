/*
 * Runs an async update function over each step from the iterator in order, handing every step the
 * schema of the step before it. The first step gets the iterator's PreviousStepSchema. Later steps
 * get their predecessor's own schema, read only after that predecessor's update has been awaited.
 * Updates therefore run one at a time, and each step sees the schema changes its predecessor just
 * made. An exception from the update function ends the loop, and the remaining steps are not
 * updated.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.Iterators;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders
{
    public class AsyncStepCascader : IAsyncStepCascader
    {
        private IStepIterator _stepIterator;
        private Func<IStep, IPipelineTableSchema, CancellationToken, Task> _stepUpdateFunc;

        public AsyncStepCascader(IStepIterator stepIterator, Func<IStep, IPipelineTableSchema, CancellationToken, Task> stepUpdateFunc)
        {
            _stepIterator = stepIterator;
            _stepUpdateFunc = stepUpdateFunc;
        }

        public async Task Update(CancellationToken cancellationToken)
        {
            var previousStepSchema = new PreviousStepSchema(_stepIterator.PreviousStepSchema);

            foreach (var step in _stepIterator.Steps)
            {
                await _stepUpdateFunc(step, previousStepSchema.GetSchema(), cancellationToken).ConfigureAwait(false);
                // The step itself is kept, not its current schema, so GetSchema is read at the
                // next iteration and reflects the update that was just awaited.
                previousStepSchema = new PreviousStepSchema(step);
            }
        }

        [SuppressMessage("csharpsquid", "S1106:Override \"Equals\" on this class, or modify it to implement \"System.IEquatable<T>\"", Justification = "Generated consructor does not need equality checks")]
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

            public IPipelineTableSchema GetSchema()
            {
                // A wrapped step whose GetSchema returns null falls back to _initialSchema. That
                // field is unset in that case, so the result is null.
                return _previousStep?.GetSchema() ?? _initialSchema;
            }
        }
    }
}
