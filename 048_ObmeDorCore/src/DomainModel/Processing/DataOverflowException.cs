/*
 * Warehouse exception for an overflow while inserting data, whose failure context names only the
 * pipeline, whatever the failure origin.
 */
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Processing;

public class DataOverflowException : WarehouseException
{
    /// <summary>
    /// The inner exception is dereferenced for its Message while the base message is built, so it
    /// must not be null.
    /// </summary>
    public DataOverflowException(string dataSummary, System.Exception exception)
        : base($"Overflow error when inserting data: ({dataSummary}). Error: {exception.Message}", exception)
    {
    }

    public override ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure)
    {
        return new WarehouseDataFailureContext(pipeline.Name.Display.DefaultCultureValue);
    }
}
