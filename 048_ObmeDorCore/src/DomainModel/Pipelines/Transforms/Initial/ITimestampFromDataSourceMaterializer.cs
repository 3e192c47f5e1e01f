using Serilog;
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    /// <summary>
    /// Transforms a readable data table from a data source into a temporal materialization with declared timestamp and holds all timegrain facts for a given row id. For temporal dimensional
    /// facts historical values from the primary staging will be used to ensure that updated facts will not overwrite historical facts when deriving the temporal staging materialization.
    /// </summary>
    public interface ITimestampFromDataSourceMaterializer
    {
        /// <summary>
        /// Materializes into temporal staging with duplicates removed.
        /// </summary>
        long Materialize(
            IWarehouseTableSchema schema,
            MaterializeInfo materializeInfo,
            IWarehouseCommandExecutor executor,
            ITableId tableId,
            IStreamDataTable dataTable,
            WarehouseTimeStamp timestamp,
            HashSet<ColumnId> columnsToExcludeFromTimestamp,
            ILogger logger,
            CancellationToken cancellationToken);
    }
}
