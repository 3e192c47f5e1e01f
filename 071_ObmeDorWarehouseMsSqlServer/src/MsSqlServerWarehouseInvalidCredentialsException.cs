using System;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// Thrown when the warehouse connection is refused for a wrong user name or password (written from
    /// MsSqlServerWarehouseExceptionHandlingConnectionFactory, like the other warehouse exceptions beside it); reported
    /// as invalid warehouse credentials of the pipeline.
    /// </summary>
    public class MsSqlServerWarehouseInvalidCredentialsException : WarehouseException
    {
        public MsSqlServerWarehouseInvalidCredentialsException(Exception exception)
            : base(exception)
        {
        }

        public override ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure) =>
            new InvalidWarehouseCredentialsContext(pipeline.Name.Display.DefaultCultureValue);
    }
}
