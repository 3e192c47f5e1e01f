/*
 * Carries a validation message and turns itself into a task failure context when a pipeline task
 * fails.
 */
using System;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    /// <summary>
    /// An exception thrown when data gets replaced in a validating pipeline.
    /// </summary>
    public class DataValidationException : Exception, IExceptionToFailureContext
    {
        public DataValidationException(string message, Exception innerException) : base(message, innerException) { }

        public DataValidationException(string message) : base(message) { }

        /// <summary>
        /// Builds the context from the pipeline's display name in the default culture and this
        /// exception's message; originOfFailure is not used.
        /// </summary>
        public ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure)
        {
            return new DataValidationFailureContext(pipeline.Name.Display.DefaultCultureValue,
                    this.Message);
        }
    }
}
