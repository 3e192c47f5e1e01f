using Serilog;
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    /// <summary>
    /// Transforms data from a data entry to a temporal data table, to faciliate an elegant temporal load.
    /// </summary>
    public interface IIncrementalFromDataEntryMaterializer
    {
        /// <summary>
        /// Materialize a data entry into a parquet file.
        /// </summary>
        void Materialize(
            ITableId tableId, 
            IStreamDataTable dataTable,
            IWarehouseTableSchema stagingSchema, 
            MaterializeDataEntryInfo materializeInfo,
            WarehouseTimeStamp timestamp,
            IWarehouseCommandExecutor executor,
            ILogger logger,
            CancellationToken cancellationToken);
    }
}
