using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using Serilog;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.IncrementalLoad;

/// <inheritdoc cref="IWarehouseIncrementalLoadTimestampRepository"/>
[PublicAPI]
public class WarehouseIncrementalLoadTimestampRepository : IWarehouseIncrementalLoadTimestampRepository
{
    private readonly ILogger _logger;
    private const string CreatedTimestampValueColumn = "CreatedTime";
    private const string ModifiedTimestampValueColumn = "ModifiedTime";
    private const string PipelineSettingsColumn = "PipelineSettings";
    private const string FullLoadReasonColumn = "FullLoadReason";

    private readonly TableStateRepository<WarehouseIncrementalLoadTimestampRepository.WarehouseIncrementalLoadTimestamp> _repository;

    /// <summary>
    /// Creates a new WarehouseIncrementalLoadTimestampRepository instance
    /// </summary>
    /// <param name="executor">The SQL executor used to issue commands for interacting with the warehouse store for keeping track of source high watermarks</param>
    /// <param name="fullLoadReasonConverter">IFullLoadReasonConverter instance to convert from persisted strings to IFullLoadReason and back</param>
    public WarehouseIncrementalLoadTimestampRepository(IWarehouseCommandExecutor executor, IFullLoadReasonConverter fullLoadReasonConverter, ILogger logger)
    {
        _logger = logger;
        _repository = new TableStateRepository<WarehouseIncrementalLoadTimestampRepository.WarehouseIncrementalLoadTimestamp>(
            WarehouseIncrementalLoadTimestampRepositorySchema.TableId,
            WarehouseIncrementalLoadTimestampRepositorySchema.TableSchema,
            new WarehouseIncrementalLoadTimestampRepositoryActions(fullLoadReasonConverter), executor);
    }

    /// <inheritdoc />
    public void SetTimestamp(ITableId tableId, IncrementalLoadTimestampType incrementalLoadTimestampType, WarehouseTimestampEntry timestampEntryValue)
    {
        // AddAndUpdate resets both timestamps to the new value. AddOnly advances Created but keeps
        // the existing Modified low-water mark while the row is still valid.
        switch (incrementalLoadTimestampType)
        {
            case IncrementalLoadTimestampType.AddAndUpdate:
                // Writing a row always clears FullLoadReason, so a completed load re-validates an
                // invalidated table.
                _repository.Set(tableId, new WarehouseIncrementalLoadTimestamp(timestampEntryValue.TimestampValue, timestampEntryValue.TimestampValue, timestampEntryValue.PipelineSettingSummary.PelvazoToPersistedJson(), null));
                break;
            case IncrementalLoadTimestampType.AddOnly:
                // The first factory is used when no row exists. The second replaces an existing
                // row, and if that row was invalidated its Modified restarts from the new value.
                _repository.CreateOrUpdate(tableId, () => new WarehouseIncrementalLoadTimestamp(timestampEntryValue.TimestampValue, timestampEntryValue.TimestampValue, timestampEntryValue.PipelineSettingSummary.PelvazoToPersistedJson(), null),
                    existing => new WarehouseIncrementalLoadTimestamp(timestampEntryValue.TimestampValue, GetCurrentModifiedTime(existing, timestampEntryValue), timestampEntryValue.PipelineSettingSummary.PelvazoToPersistedJson(), null));
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(incrementalLoadTimestampType), incrementalLoadTimestampType, null);
        }
    }

    /// <inheritdoc />
    public IWarehousePipelineTimestamp RetrieveTimestamp(ITableId tableId, CancellationToken cancellationToken)
    {
        // The checks run in order: a missing row, then a recorded full load reason, then missing
        // timestamps. A reason on the row always wins, even when its timestamps would still parse.
        var timestampRecord = _repository.Get(tableId, cancellationToken);
        if (timestampRecord == null)
        {
            return new InvalidWarehousePipelineTimestamp(new FullLoadReason(FullLoadReasonCode.NoTimestampsRecorded));
        }

        if (timestampRecord.FullLoadReason != null)
        {
            return new InvalidWarehousePipelineTimestamp(timestampRecord.FullLoadReason);
        }

        // Both timestamps must be present. If either is empty, the row is reported as corrupt and
        // forces a full load.
        return (timestampRecord.Modified, timestampRecord.Created)
            .WhenAll((modified, created) => (IWarehousePipelineTimestamp)new ValidWarehousePipelineTimestamp(modified, created))
            .Or(new InvalidWarehousePipelineTimestamp(new FullLoadReason(FullLoadReasonCode.CorruptTimestampsRecorded)));
    }

    /// <inheritdoc />
    public void InvalidateTimestamp(ITableId tableId, IFullLoadReason fullLoadReason)
    {
        // Only the reason is replaced. The timestamps and settings JSON stay on the row, but reads
        // ignore them until a later SetTimestamp clears the reason.
        _repository
            .Update(tableId, existing => existing with { FullLoadReason = fullLoadReason });
    }

    public void ClearTimestamp(ITableId tableId)
    {
        _repository.Remove(tableId);
    }

    public SummaryStatus GetPipelineSettingSummaryStatus(ITableId tableId, PipelineSettingSummary lastPipelineSettingSummary, CancellationToken cancellationToken)
    {
        var tableStateRecord = _repository.Get(tableId, cancellationToken);

        // An invalidated row reports NoSummaryRecorded, the same as a missing row, so a full load
        // is not mistaken for a settings change.
        if (!IsEntryValid(tableStateRecord))
        {
            return SummaryStatus.NoSummaryRecorded;
        }

        var resourceJson = lastPipelineSettingSummary.PelvazoToPersistedJson();

        // The new summary is serialized the same persisted way as in SetTimestamp, so equal
        // settings compare equal.
        if (JsonComparer.JsonEqual(resourceJson, tableStateRecord.PipelineSettingsSummary))
        {
            return SummaryStatus.SummaryIsCurrent;
        }

        // Both JSON documents are logged at debug level, only when stale, to show what differs.
        _logger.ForContext("ResourceJson", resourceJson).ForContext("WarehouseJson", tableStateRecord.PipelineSettingsSummary)
            .Debug("Pipeline status is {SummaryStatus}", SummaryStatus.SummaryIsStale);

        return SummaryStatus.SummaryIsStale;
    }

    public void MoveTimestamp(ITableId fromTable, ITableId toTable)
    {
        // A source table with no row is a no-op. Nothing is written for the target.
        var exists = _repository.Get(fromTable, CancellationToken.None);
        if (exists == null)
        {
            return;
        }

        // The copy is written before the source row is removed, so a failure between the two calls
        // leaves the row in both places rather than in neither.
        _repository.Set(toTable, exists);
        _repository.Remove(fromTable);
    }

    private static WarehouseTimeStamp GetCurrentModifiedTime(WarehouseIncrementalLoadTimestamp existing, WarehouseTimestampEntry warehouseTimestampEntry)
    {
        // An invalidated entry's Modified is not trusted, so the new value becomes the starting
        // watermark.
        if (!IsEntryValid(existing))
        {
            return warehouseTimestampEntry.TimestampValue;
        }

        // A valid row must carry a Modified value. An empty one throws instead of silently moving
        // the watermark.
        return existing.Modified.OrThrow(new InvalidOperationException("A valid timestamp entry can't have a NULL ModifiedTime"));
    }

    private static bool IsEntryValid([NotNullWhen(true)]WarehouseIncrementalLoadTimestamp? entry)
    {
        // A null entry is invalid, as is any entry with a full load reason.
        return entry is { FullLoadReason: null };
    }

    /// <summary>
    /// <see cref="WarehouseIncrementalLoadTimestampRepository"/> uses a table to persist timestamps for a pipeline, keyed by table id.
    /// If there is no timestamp recorded for a source then that means no data has been pulled from the source yet, so
    /// the very first action we take is a full load of the source data immediately after import and in response to a "clear table data" request.
    ///
    /// If you get a full load reason back, the timestamps should be ignored.  When an incremental import completes data from the source, then the timestamps are
    /// updated.
    ///
    /// A more detailed description of what constitutes a full load reason is available in <see cref="FullLoadReason" />. Various methods in this warehouse store repository set
    /// and clear the full pipeline load reason on the timestamp record, invalidating the timestamp. <see cref="InvalidateTimestamp" />
    /// </summary>
    /// <param name="Created">As a DateTime this stores when the timestamp value became valid. As a MultiRowVersion it stores the value that was considered the high water mark.</param>
    /// <param name="Modified">As a DateTime this stores to be the same as <see cref="Created" />. As a MultiRowVersion it stores the value that is considered the highest(low) water mark</param>
    /// <param name="PipelineSettingsSummary">The JSON of PipelineSettingSummary describing the PipelineSetting that created this timestamp row</param>
    private record WarehouseIncrementalLoadTimestamp(Maybe<WarehouseTimeStamp> Created, Maybe<WarehouseTimeStamp> Modified, string PipelineSettingsSummary, IFullLoadReason? FullLoadReason);

    private class WarehouseIncrementalLoadTimestampRepositoryActions : ITableStateRepositoryActions<WarehouseIncrementalLoadTimestamp>
    {
        private readonly IFullLoadReasonConverter _fullLoadReasonConverter;
        private readonly IWarehouseTimeStampConverter _timestampValueConverter;

        public WarehouseIncrementalLoadTimestampRepositoryActions(IFullLoadReasonConverter fullLoadReasonConverter)
        {
            _fullLoadReasonConverter = fullLoadReasonConverter;
            // The timestamp converter is built here, while the full load reason converter is
            // injected.
            _timestampValueConverter = new WarehouseTimeStampConverter();
        }

        public WarehouseIncrementalLoadTimestampRepository.WarehouseIncrementalLoadTimestamp GetValueFromRow(IDataRow row, IDataTableSchema schema)
        {
            // Every column is read as a string and converted. The column names must match those in
            // the table schema.
            var fullLoadReasonString = (string)row[schema.Ordinal(FullLoadReasonColumn)];

            var fullLoadReason = _fullLoadReasonConverter.ToDomainValue(fullLoadReasonString);
            var modifiedTime = _timestampValueConverter.ToDomainValue((string)row[schema.Ordinal(ModifiedTimestampValueColumn)]);
            var createdTime = _timestampValueConverter.ToDomainValue((string)row[schema.Ordinal(CreatedTimestampValueColumn)]);
            var pipelineSettingsSummary = (string)row[schema.Ordinal(PipelineSettingsColumn)];
            return new WarehouseIncrementalLoadTimestampRepository.WarehouseIncrementalLoadTimestamp(createdTime, modifiedTime, pipelineSettingsSummary, fullLoadReason);
        }

        public IEnumerable<(QColumn, QLiteral)> CreateValueColumns(WarehouseIncrementalLoadTimestampRepository.WarehouseIncrementalLoadTimestamp value)
        {
            // An empty Maybe is written as null and reads back as empty, which RetrieveTimestamp
            // reports as corrupt.
            yield return (new QColumn(CreatedTimestampValueColumn), new QLiteral(TableStateRepositorySchema.PropertyValueFormattingDataType, _timestampValueConverter.ToSerializedValue(value.Created.OrNull())));
            yield return (new QColumn(ModifiedTimestampValueColumn), new QLiteral(TableStateRepositorySchema.PropertyValueFormattingDataType, _timestampValueConverter.ToSerializedValue(value.Modified.OrNull())));
            yield return (new QColumn(PipelineSettingsColumn), new QLiteral(TableStateRepositorySchema.PropertyValueFormattingDataType, value.PipelineSettingsSummary));
            yield return (new QColumn(FullLoadReasonColumn), new QLiteral(TableStateRepositorySchema.PropertyValueFormattingDataType, _fullLoadReasonConverter.ToPersistedValue(value.FullLoadReason)));
        }
    }
}
