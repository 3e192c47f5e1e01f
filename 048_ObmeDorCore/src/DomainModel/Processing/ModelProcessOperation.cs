/*
 * Tracks a model processing run by holding the warehouse's current timestamp from Start until the
 * handle that Start returns is disposed. Get hands out that timestamp and throws while no run is
 * active.
 */
using System;
using System.Threading;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Processing;

public class ModelProcessOperation : IHasProcessTimestamp, IModelProcessOperation
{
    private readonly IWarehouseOperationContext _warehouseOperationContext;
    private ProcessTimeStamp _timeStamp;

    public ModelProcessOperation(IWarehouseOperationContext warehouseOperationContext)
    {
        _warehouseOperationContext = warehouseOperationContext;
    }

    /// <summary>
    /// Each call queries the warehouse and overwrites the stored timestamp. Disposing any returned
    /// handle clears it, even if a later Start is still in progress.
    /// </summary>
    public IDisposable Start()
    {
        _timeStamp = new ProcessTimeStamp(_warehouseOperationContext.CommandExecutor.GetCurrentTimestamp(CancellationToken.None));

        return new EndProcessOperation(this);
    }

    private class EndProcessOperation : IDisposable
    {
        private readonly ModelProcessOperation _operation;

        public EndProcessOperation(ModelProcessOperation operation)
        {
            _operation = operation;
        }

        public void Dispose()
        {
            _operation.End();
        }
    }

    private void End()
    {
        _timeStamp = null;
    }

    public ProcessTimeStamp Get()
    {
        return _timeStamp ?? throw new InvalidOperationException("Model is not being processed");
    }
}
