/*
 * Applies an incremental batch by staging it in a temp table and merging that table into the
 * target. Rows are first bulk-written through the full-load materializer, then IncrementalMerge
 * applies them with the given timestamp and excluded columns. The temp table is dropped whether or
 * not these steps succeed.
 */
using System.Collections.Generic;
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;

public interface ITimestampFromDataSourceMaterializer
{
    long Materialize(IWarehouseTableSchema schema, MaterializeInfo materializeInfo, IWarehouseCommandExecutor executor, ITableId tableId,
        IStreamDataTable dataTable, WarehouseTimeStamp timestamp, HashSet<ColumnId> columnsToExcludeFromTimestamp, ILogger logger, CancellationToken cancellationToken);
}

[SingleInstance(As = new[] { typeof(ITimestampFromDataSourceMaterializer) })]
public class TimestampFromDataSourceMaterializer : ITimestampFromDataSourceMaterializer
{
    readonly IFullLoadFromSourceMaterializer fullLoadFromSourceMaterializer;

    public TimestampFromDataSourceMaterializer(IFullLoadFromSourceMaterializer fullLoadFromSourceMaterializer)
    {
        this.fullLoadFromSourceMaterializer = fullLoadFromSourceMaterializer;
    }

    public long Materialize(IWarehouseTableSchema schema, MaterializeInfo materializeInfo, IWarehouseCommandExecutor executor, ITableId tableId, IStreamDataTable dataTable, 
        WarehouseTimeStamp timestamp, HashSet<ColumnId> columnsToExcludeFromTimestamp, ILogger logger, CancellationToken cancellationToken)
    {
        // The temp table is built from the target table id, so the target and its temp table stay
        // paired.
        var incrementalLoadTable = new SourceIncrementalLoadTempTable(tableId);
        
        try
        {
            // The temp table gets the warehouse schema that is later passed to the merge, so both
            // use the same column layout.
            executor.CreateOrRecreateTable(
                incrementalLoadTable, schema, logger, cancellationToken);

            var rowsMaterialized = fullLoadFromSourceMaterializer.Materialize(materializeInfo, executor, incrementalLoadTable, dataTable, logger, cancellationToken);

            logger.Debug("Source incremental load: Rows copied to temp table: {RowsMaterialized}", rowsMaterialized);

            // The merge count is only logged; callers receive rowsMaterialized, the number of rows
            // copied into the temp table.
            var rowsAffected = executor.IncrementalMerge(tableId, incrementalLoadTable, schema, timestamp, logger, columnsToExcludeFromTimestamp, cancellationToken);

            logger.Debug("Source incremental load: Rows added/updated: {RowsAffected}", rowsAffected);

            return rowsMaterialized;
        }
        finally
        {
            // CancellationToken.None lets the drop run even when the caller's token has already
            // been cancelled.
            executor.DropTable(incrementalLoadTable, CancellationToken.None);
        }
    }
}
