using System;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Warehouse;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// The error which gets thrown where an assembly does not have permission to be loaded in to the warehouse.
    /// </summary>
    public class ClrAssemblyLoadPermissionErrorException : WarehouseException
    {
        public ClrAssemblyLoadPermissionErrorException(Exception exception)
            : base(MsSqlServerWarehouseText.ClrAssemblyLoadPermissionError.FormatWith(exception.Message), exception)
        {
        }

        public override ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure)
        {
            // This context carries no pipeline detail; the same failure context is returned for
            // every pipeline and origin.
            return new ClrAssemblyLoadPermissionFailureContext();
        }
    }
}
