/*
 * Stores one timestamp as a single-row, single-column warehouse table. PerformAction asks the
 * subclass for the value through GetTimestamp, builds a select over a one-row inline values set,
 * and has the command executor materialize it under the process timestamp table id. Any failure
 * other than cancellation is logged and kept in Exception, which turns IsInError true.
 */
using System;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public abstract class InitializeWarehouseTimestampJob : Job, IInitializeWarehouseTimestampJob
{
    private readonly IWarehouseOperationContext warehouseOperationContext;
    private readonly ITableIdGenerator tableIdGenerator;

    protected InitializeWarehouseTimestampJob(IWarehouseOperationContext warehouseOperationContext, ITableIdGenerator tableIdGenerator)
    {
        this.warehouseOperationContext = warehouseOperationContext;
        this.tableIdGenerator = tableIdGenerator;
    }

    public override JobErrorBehavior ErrorBehavior
    {
        get
        {
            return JobErrorBehavior.Fail;
        }
    }

    /// <summary>
    /// Stays null after a successful run and is set only by the catch in PerformAction.
    /// </summary>
    public Exception Exception { get; private set; }

    protected override bool IsInError
    {
        get
        {
            return Exception != null;
        }
    }

    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
    {
        try
        {
            logger.Debug("Initializing warehouse timestamp store");

            // Called inside the try, so an exception thrown by a subclass's timestamp source is
            // recorded like a write failure.
            DateTime timestamp = GetTimestamp(); 

            // The timestamp is inlined as a UTC literal in a VALUES select, and the table schema
            // declares one matching column with no unique constraints.
            warehouseOperationContext.CommandExecutor.MaterializeTable(tableIdGenerator.CreateProcessTimestampTableId(),
                new QSelect(new QValues("DummyView",
                    new[] { new QValue("Pelvazo_Timestamp", new QLiteral(SqlDateTimeDataType.Utc, timestamp)) }),
                    new[] { new QColumn("Pelvazo_Timestamp") }),
                new WarehouseTableSchema(new[] { new WarehouseTableColumn("Pelvazo_Timestamp", SqlDateTimeDataType.Utc, null) }, Array.Empty<WarehouseTableUniqueConstraint>(), false, false), logger, cancellationToken);
        }
        catch (Exception e) when (!(e is OperationCanceledException))
        {
            // The filter lets OperationCanceledException propagate to the caller instead of being
            // stored as a job error.
            logger.Warning(e, "An error occurred whilst initializing the warehouse timestamp store");

            Exception = e;
        }
    }

    /// <summary>
    /// Implementations must return a UTC value, because the literal and the column are both typed
    /// as UTC.
    /// </summary>
    protected abstract DateTime GetTimestamp();
}
