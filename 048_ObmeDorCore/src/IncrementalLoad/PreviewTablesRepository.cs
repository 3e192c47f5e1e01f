/*
 * Stores one preview summary per table id in the PreviewTables state table, through a generic
 * table state repository. A nested actions class maps between rows and StoredTablePreviewSummary.
 * Summaries are serialized to JSON before they are stored. The preview size is stored as text,
 * with an empty string for null, and is parsed back on read. The two setters differ only in the
 * type of summary they accept.
 */
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;
using Pelvazo.Text;

using QLiteral = ObmeDor.SqlGraph.QLiteral;

namespace ObmeDor.Core.IncrementalLoad;

[NoAutomaticRegistration]
public class PreviewTablesRepository : IPreviewTablesRepository
{
    /// <summary>
    /// These names equal the column names declared in PreviewTablesRepositorySchema, because rows
    /// are read and written by name.
    /// </summary>
    private const string LoaderSettingsColumn = "LoaderSettings";
    private const string PreviewSizeColumn = "PreviewSize";

    private readonly TableStateRepository<StoredTablePreviewSummary> _repository;

    public PreviewTablesRepository(IWarehouseCommandExecutor executor)
    {
        // The executor is checked here because the state repository built below depends on it.
        if (executor == null) throw new ArgumentNullException(nameof(executor));

        _repository = new TableStateRepository<StoredTablePreviewSummary>(
            PreviewTablesRepositorySchema.TableId,
            PreviewTablesRepositorySchema.TableSchema,
            new TablePreviewSummaryRepositoryActions(),
            executor);
    }

    public void SetPipelineSettingSummary(ITableId tableId, PipelineSettingSummary settingSummary, int? previewSize)
    {
        if (settingSummary == null) throw new ArgumentNullException(nameof(settingSummary));
        // Set is keyed by table id, so storing again for the same table replaces the summary that
        // was stored earlier.
        _repository.Set(tableId, new StoredTablePreviewSummary(Summary: settingSummary.PelvazoToCleanJson(), previewSize));
    }

    public void SetStagingTableMaterializationSettingSummary(ITableId tableId, IStagingTableMaterializationSettingSummary settingSummary, int? previewSize)
    {
        if (settingSummary is null)
        {
            throw new ArgumentNullException(nameof(settingSummary));
        }

        _repository.Set(tableId, new StoredTablePreviewSummary(settingSummary.PelvazoToCleanJson(), previewSize));
    }

    public StoredTablePreviewSummary GetSummary(ITableId tableId, CancellationToken cancellationToken)
    {
        return _repository.Get(tableId, cancellationToken);
    }

    public IDictionary<NamedTableId, StoredTablePreviewSummary> GetAllSummaries(CancellationToken cancellationToken)
    {
        return _repository.GetAll(cancellationToken);
    }

    public void ClearSummary(ITableId tableId)
    {
        _repository.Remove(tableId);
    }

    private class TablePreviewSummaryRepositoryActions : ITableStateRepositoryActions<StoredTablePreviewSummary>
    {
        public StoredTablePreviewSummary GetValueFromRow(IDataRow row, IDataTableSchema schema)
        {
            // Both cells are read as strings. The preview size text is converted back by
            // ToInteger.
            return new StoredTablePreviewSummary(
                Summary: (string)row[schema.Ordinal(LoaderSettingsColumn)],
                PreviewSize: ToInteger((string)row[schema.Ordinal(PreviewSizeColumn)]));
        }

        public IEnumerable<(QColumn, QLiteral)> CreateValueColumns(StoredTablePreviewSummary value)
        {
            yield return (new QColumn(LoaderSettingsColumn), new QLiteral(TableStateRepositorySchema.PropertyValueFormattingDataType, value.Summary));
            yield return (
                new QColumn(PreviewSizeColumn),
                new QLiteral(TableStateRepositorySchema.PropertyValueFormattingDataType, value.PreviewSize.Maybe().Select(s => s.ToPlainString()).Or(string.Empty)));
        }

        private static int? ToInteger(string value)
        {
            if (value.IsNullOrEmpty())
                return null;

            // For example, "500" reads back as 500, while "abc" or empty text reads back as null.
            return int.TryParse(value, out var result) ? result : null;
        }
    }
}
