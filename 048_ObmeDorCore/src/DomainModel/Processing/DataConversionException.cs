/*
 * Warehouse exception for data that fails conversion during insert. It folds a caller-supplied
 * data summary and the inner error's message into its own message. It reports a data failure
 * context that names the pipeline.
 */
using System;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Processing
{
    public class DataConversionException : WarehouseException
    {
        public DataConversionException(string dataSummary, Exception exception)
            : base($"Conversion error when inserting data: ({dataSummary}). Error: {exception.Message}", exception) { }

        /// <summary>
        /// Only the pipeline's default-culture display name is used; the failure origin is ignored.
        /// </summary>
        public override ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure)
        {
            return new WarehouseDataFailureContext(pipeline.Name.Display.DefaultCultureValue);
        }
    }
}
