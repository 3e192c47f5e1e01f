/*
 * Warehouse exception that wraps a disk-space error; its failure context is always the same
 * parameterless disk-space context, whatever the pipeline or failure origin.
 */
using System;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Processing
{
    public class InsufficientDiskSpaceException : WarehouseException
    {
        public InsufficientDiskSpaceException(Exception exception) : base(exception) { }

        public override ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure)
        {
            return new InsufficientDiskSpaceFailureContext();
        }
    }
}
