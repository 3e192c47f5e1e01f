/*
 * Reports that a warehouse could not grow because the owner's licensed storage is used up,
 * carrying a fixed message and a licensing-specific failure context.
 */
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;

namespace ObmeDor.Warehouse.AzureSql
{
  // This exception is not meant to be used beyond Database Command Executors

  internal class StorageLimitExcessivelyExceededException : WarehouseException
  {
    public StorageLimitExcessivelyExceededException()
      : base(AzureSqlWarehouseText.Message_WarehouseStorageLimitExceededAndCurrentModelProcessPrevented) { }

    public override ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure)
    {
      // A new licensing failure context is returned every time, whatever the pipeline or failure
      // origin.
      return new LicensedStorageLimitExcessivelyExceededFailureContext();
    }
  }
}
