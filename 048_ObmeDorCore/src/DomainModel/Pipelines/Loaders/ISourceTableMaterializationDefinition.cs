/*
 * Extends the staging materialization definition with what a source-table load works with: its
 * schemas, stream transforms for rows and for deletes, readers for rows and for deletes, and
 * handling of the temporary incremental load and deletes tables. Each temporary table kind has a
 * rename-if-required method and a record method, both acting through a warehouse command executor.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using JetBrains.Annotations;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.DataSource.Filter;
using ObmeDor.DataSource.Schema;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public interface ISourceTableMaterializationDefinition : IStagingTableMaterializationDefinition
    {
        [NotNull] ISourceTableMaterializationSchemas Schemas { get; }

        /// <summary>
        /// Builds a non-null stream transform for the given logger.
        /// </summary>
        [NotNull]
        IStreamProcessTransform StreamProcessTransform(ILogger logger);

        /// <summary>
        /// Both asynchronous queries take only a cancellation token and return a flag and a
        /// tracking type respectively.
        /// </summary>
        Task<bool> CanCaptureSourceDeletes(CancellationToken cancellationToken);
        Task<TimestampTrackingType> GetTimestampTrackingType(CancellationToken cancellationToken);

        /// <summary>
        /// Delete-side counterparts of the schema generation and stream transform used for regular
        /// rows.
        /// </summary>
        IPipelineTableSchema StreamGenerateSchemaForDeletes(IReadOnlyList<SourceSchemaColumn> sourceColumns);
        IStreamProcessTransform StreamProcessTransformDeletes(ILogger logger);

        /// <summary>
        /// Reads rows for the requested columns, narrowed by a clause group filter, as a sequence
        /// of data rows.
        /// </summary>
        IEnumerable<IDataRow> GetData(IReadOnlyList<IRowRequestColumn> columns, ClauseGroup<IClause> filter,
            ILogger logger, CancellationToken cancellationToken);
        /// <summary>
        /// Reads deleted rows for the requested columns, starting from the given warehouse
        /// timestamp.
        /// </summary>
        IEnumerable<IDataRow> GetDeletes(WarehouseTimeStamp start, IReadOnlyList<IRowRequestColumn> columns,
            ILogger logger, CancellationToken cancellationToken);

        /// <summary>
        /// Only the rename calls take a logger and a cancellation token; the record calls take the
        /// table and the executor alone.
        /// </summary>
        void RenameIncrementalLoadTableIfRequired(SourceIncrementalLoadTempTable incrementalLoadTable,
            IWarehouseCommandExecutor commandExecutor, ILogger logger, CancellationToken cancellationToken);
        void RecordIncrementalLoadTable(SourceIncrementalLoadTempTable incrementalLoadTable,
            IWarehouseCommandExecutor commandExecutor);

        /// <summary>
        /// Deletes-table counterparts of the incremental load table pair above.
        /// </summary>
        void RenameIncrementalDeletesTableIfRequired(SourceDeletesTempTable deletesTable,
            IWarehouseCommandExecutor commandExecutor, ILogger logger, CancellationToken cancellationToken);
        void RecordIncrementalDeletesTable(SourceDeletesTempTable deletesTable,
            IWarehouseCommandExecutor commandExecutor);
    }
}
