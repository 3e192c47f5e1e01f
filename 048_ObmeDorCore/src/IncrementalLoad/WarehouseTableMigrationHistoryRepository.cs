/*
 * Keeps two timestamps per warehouse table, the last process time and the last full-load process
 * time, in one state table through a generic TableStateRepository. Each setter creates or updates
 * the table's record but changes only one field, so the other timestamp stays as it was. Readers
 * return None when the table has no record. The nested actions class maps the record to and from
 * two string columns, serializing each timestamp with WarehouseTimeStampConverter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad;

public class WarehouseTableMigrationHistoryRepository : IWarehouseTableMigrationHistoryRepository
{
    private readonly TableStateRepository<WarehouseTableMigrationTimestamps> _repository;

    public WarehouseTableMigrationHistoryRepository(IWarehouseCommandExecutor executor)
    {
        if (executor is null)
        {
            throw new ArgumentNullException(nameof(executor));
        }

        // The repository is bound to the history table's id and schema, and the actions object
        // supplies the mapping between rows and records.
        this._repository = new TableStateRepository<WarehouseTableMigrationTimestamps>(
            WarehouseTableMigrationHistorySchema.TableId,
            WarehouseTableMigrationHistorySchema.TableSchema,
            new WarehouseTableMigrationStateRepositoryActions(),
            executor);
    }

    #region Values in Warehouse Table Schema

    private const string LastFullLoadTime = "LastFullLoadTime";

    /// <summary>
    /// Column name under which LastProcessTime is stored, as CreateValueColumns and GetValueFromRow
    /// pair them.
    /// </summary>
    private const string LastMigrationTime = "LastMigrationTime";

    #endregion

    public void SetLastProcessTime(WarehouseTimeStamp timestamp, ITableId tableId)
    {
        // The create delegate starts from Empty, so a new record has LastFullLoadProcessTime set
        // to None. The update delegate copies the existing record and replaces only
        // LastProcessTime.
        this._repository.CreateOrUpdate(
            tableId,
            create: () => WarehouseTableMigrationTimestamps.Empty with { LastProcessTime = timestamp },
            update: existing => existing with { LastProcessTime = timestamp });
    }

    public void SetLastFullLoadProcessTime(WarehouseTimeStamp timestamp, ITableId tableId)
    {
        this._repository.CreateOrUpdate(
            tableId,
            create: () => WarehouseTableMigrationTimestamps.Empty with { LastFullLoadProcessTime = timestamp },
            update: existing => existing with { LastFullLoadProcessTime = timestamp });
    }

    public Maybe<WarehouseTimeStamp> RetrieveLastFullLoadProcessTime(ITableId tableId, CancellationToken cancellationToken)
    {
        var timestamps = this._repository.Get(tableId, cancellationToken);
        // When no record exists, the null-conditional access and the fallback give None rather
        // than failing.
        return timestamps?.LastFullLoadProcessTime ?? Maybe.None<WarehouseTimeStamp>();
    }

    public Maybe<WarehouseTimeStamp> RetrieveLastProcessTime(ITableId tableId, CancellationToken cancellationToken)
    {
        var timestamps = this._repository.Get(tableId, cancellationToken);
        return timestamps?.LastProcessTime ?? Maybe.None<WarehouseTimeStamp>();
    }

    /// <summary>
    /// Builds one entry per table that GetAll returns, and a null value becomes None.
    /// </summary>
    public IReadOnlyDictionary<NamedTableId, Maybe<WarehouseTimeStamp>> RetrieveLastProcessTimes(CancellationToken cancellationToken)
        => this._repository
            .GetAll(cancellationToken)
            .ToDictionary(
                kvp => kvp.Key,
                kvp => kvp.Value?.LastProcessTime ?? Maybe.None<WarehouseTimeStamp>());

    /// <summary>
    /// An immutable pair, so each update builds a new instance with `with` and never changes a
    /// stored one.
    /// </summary>
    private record WarehouseTableMigrationTimestamps(
        Maybe<WarehouseTimeStamp> LastFullLoadProcessTime,
        Maybe<WarehouseTimeStamp> LastProcessTime)
    {
        public static WarehouseTableMigrationTimestamps Empty => new(
            Maybe.None<WarehouseTimeStamp>(),
            Maybe.None<WarehouseTimeStamp>());
    }

    private class WarehouseTableMigrationStateRepositoryActions : ITableStateRepositoryActions<WarehouseTableMigrationTimestamps>
    {
        private readonly IWarehouseTimeStampConverter _timestampValueConverter = new WarehouseTimeStampConverter();

        /// <summary>
        /// Columns are looked up by name through the schema's ordinals, so the result does not
        /// depend on column order. Each cell is cast to string before it is converted.
        /// </summary>
        public WarehouseTableMigrationTimestamps GetValueFromRow(IDataRow row, IDataTableSchema schema)
            => new(
                this._timestampValueConverter.ToDomainValue((string)row[schema.Ordinal(LastFullLoadTime)]),
                this._timestampValueConverter.ToDomainValue((string)row[schema.Ordinal(LastMigrationTime)]));

        /// <summary>
        /// Yields the full-load column first and the process-time column second. OrNull hands null
        /// to the serializer for a None value.
        /// </summary>
        public IEnumerable<(QColumn, QLiteral)> CreateValueColumns(WarehouseTableMigrationTimestamps value)
        {
            yield return (
                new QColumn(LastFullLoadTime),
                new QLiteral(
                    TableStateRepositorySchema.PropertyValueFormattingDataType,
                    this._timestampValueConverter.ToSerializedValue(value.LastFullLoadProcessTime.OrNull())));

            yield return (
                new QColumn(LastMigrationTime),
                new QLiteral(
                    TableStateRepositorySchema.PropertyValueFormattingDataType,
                    this._timestampValueConverter.ToSerializedValue(value.LastProcessTime.OrNull())));
        }
    }
}
