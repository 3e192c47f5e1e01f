/*
 * Keeps per-table incremental-load state in one warehouse state table. That state is the loader
 * and incremental settings summaries as persisted JSON, a pending full-load reason, the
 * materialized range, and how far deletes were captured. Every public method goes through a
 * TableStateRepository keyed by ITableId, which stores one SourceLoadInformation record per table.
 * The nested actions class turns records into column literals and rows back into records. Writers
 * either replace the whole record or derive a new one from the current row with a with-expression.
 * Readers turn a missing or flagged row into a status that calls for a full load.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SummaryModel;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;

namespace ObmeDor.Core.IncrementalLoad
{
	public class SourceLoadRepository : ISourceLoadRepository
	{
		/// <summary>
		/// Column names shared by the row reader and the column writer below; each must match a
		/// column of the state table schema.
		/// </summary>
		private const string MaterializedFromColumn = "MaterializedFrom";
		private const string MaterializedToColumn = "MaterializedTo";
		private const string DeletesCapturedToColumn = "DeletesCapturedTo";
		private const string LoaderSettingsColumn = "LoaderSettings";
		private const string IncrementalSettingsColumn = "IncrementalSettings";
		private const string FullLoadReasonColumn = "FullLoadReason";

		private static readonly SqlDataType MaterializedFromColumnDataType = SourceLoadRepositoryTableSchema.MaterializedFromDataType;
		private static readonly SqlDataType MaterializedToColumnDataType = SourceLoadRepositoryTableSchema.MaterializedToDataType;
		private static readonly SqlDataType DeletesCapturedToDataType = SourceLoadRepositoryTableSchema.DeletesCapturedToDataType;

		private readonly TableStateRepository<SourceLoadInformation> _repository;

		public SourceLoadRepository(IWarehouseCommandExecutor executor, IFullLoadReasonConverter fullLoadReasonConverter, IWarehouseTimeStampConverter timestampValueConverter)
		{
			_repository = new TableStateRepository<SourceLoadInformation>(
				SourceLoadRepositorySchema.TableId,
				SourceLoadRepositorySchema.TableSchema,
				new SourceLoadRepositoryActions(fullLoadReasonConverter, timestampValueConverter),
				executor);
		}

		public void SetMaterializationSummary(ITableId tableId,
			IStagingTableMaterializationSettingSummary dataSupplierMaterializationSettingSummary,
			ProcessTimeStamp processTimestamp)
		{
			// Set replaces the whole record, so any full-load reason and incremental settings
			// summary are cleared; Start stays null while End and DeletesCapturedTo both become
			// the process timestamp.
			_repository.Set(tableId,
				new SourceLoadInformation(dataSupplierMaterializationSettingSummary.PelvazoToPersistedJson(), null, null, null, processTimestamp, processTimestamp));
		}

		public void SetIncrementalMaterializationSummary(ITableId tableId,
			IStagingTableMaterializationSettingSummary dataSupplierMaterializationSettingSummary,
			IncrementalLoadTimestampColumnSettings incrementalLoadTimestampColumnSettings,
			ProcessTimeStamp processTimestamp)
		{
			// A new row gets End and DeletesCapturedTo equal to the process timestamp; an existing
			// row keeps its own DeletesCapturedTo, so an earlier delete capture is not reported as
			// newer than it was. Both paths drop any full-load reason and leave Start null.
			_repository.CreateOrUpdate(tableId, 
				() => new SourceLoadInformation(dataSupplierMaterializationSettingSummary.PelvazoToPersistedJson(), incrementalLoadTimestampColumnSettings.PelvazoToPersistedJson(), null, null, processTimestamp, processTimestamp),
				existing => new SourceLoadInformation(dataSupplierMaterializationSettingSummary.PelvazoToPersistedJson(), incrementalLoadTimestampColumnSettings.PelvazoToPersistedJson(), null, null, processTimestamp, existing.DeletesCapturedTo));
		}

		public void SetDeletesCaptured(ITableId tableId, ProcessTimeStamp processTimestamp)
		{
			// Only DeletesCapturedTo moves; when no row exists the new one has no End, so
			// GetMaterializedRange still reports the table as not materialized.
			_repository.CreateOrUpdate(tableId,
				() => new SourceLoadInformation(null, null, null, null, null, processTimestamp),
				existing => existing with { DeletesCapturedTo = processTimestamp });
		}

		public void SetFullLoadRequired(ITableId tableId, IFullLoadReason fullLoadReason)
		{
			// Keeps the rest of an existing row; the stored reason alone makes both summary-status
			// checks return NoSummaryRecorded until a later write stores a null reason.
			_repository.CreateOrUpdate(tableId,
				() => new SourceLoadInformation(null, null, fullLoadReason, null, null, null),
				existing => existing with { FullLoadReason = fullLoadReason });
		}

		public void ClearMaterializedRange(ITableId tableId)
		{
			// Update only touches an existing row; clearing DeletesCapturedTo along with End means
			// the next range read is NotMaterialized and no earlier delete capture carries over.
			_repository.Update(tableId,
				existing => existing with { Start = null /* Must set End/Start togethe */, End = null, DeletesCapturedTo = null});
		}

		public void MoveTableSummary(ITableId fromTable, ITableId toTable)
		{
			// Copies the record to the new id before removing the old one; a missing source row
			// leaves both ids untouched.
			var existing = _repository.Get(fromTable, CancellationToken.None);
			if (existing != null)
			{
				_repository.Set(toTable, existing);
				_repository.Remove(fromTable);
			}
		}

		public SummaryStatus GetStagingTableMaterializationSettingSummaryStatus(ITableId tableId, IStagingTableMaterializationSettingSummary lastStagingTableSettingSummary, CancellationToken cancellationToken)
		{
			var existing = _repository.Get(tableId, cancellationToken);

			// A recorded full-load reason counts as no summary, so the settings are never compared
			// while a full load is pending.
			if (existing == null || existing.FullLoadReason != null)
			{
				return SummaryStatus.NoSummaryRecorded;
			}

			// Compared as JSON through JsonEqual on the freshly serialized settings, not as raw
			// strings.
			if (!lastStagingTableSettingSummary.PelvazoToPersistedJson().JsonEqual(existing.LoaderSettingsSummary))
			{
				return SummaryStatus.SummaryIsStale;
			}

			return SummaryStatus.SummaryIsCurrent;
		}
		public SummaryStatus GetIncrementalLoadTimestampSettingsSummaryStatus(
			ITableId tableId,
			IncrementalLoadTimestampColumnSettings incrementalLoadTimestampColumnSettings,
			CancellationToken cancellationToken)
		{
			var existing = _repository.Get(tableId, cancellationToken);

			// Unlike the loader check, a row written without incremental settings (by
			// SetMaterializationSummary or SetDeletesCaptured) also counts as no summary.
			if (existing?.IncrementalSettingsSummary == null || existing.FullLoadReason != null)
			{
				return SummaryStatus.NoSummaryRecorded;
			}

			if (!incrementalLoadTimestampColumnSettings.PelvazoToPersistedJson().JsonEqual(existing.IncrementalSettingsSummary))
			{
				return SummaryStatus.SummaryIsStale;
			}

			return SummaryStatus.SummaryIsCurrent;
		}

		public IFullLoadReason GetFullLoadReason(ITableId tableId, CancellationToken cancellationToken)
		{
			var existing = _repository.Get(tableId, cancellationToken);

			if (existing == null)
			{
				// No row at all reads as a full load with NoTimestampsRecorded and no detail
				// strings; an existing row returns its stored reason, which is null after any
				// write that left it empty.
				return new FullLoadReason(FullLoadReasonCode.NoTimestampsRecorded, System.Array.Empty<string>());
			}

			return existing.FullLoadReason;
		}

		public IMaterializedRange GetMaterializedRange(ITableId tableId, CancellationToken cancellationToken)
		{
			var existing = _repository.Get(tableId, cancellationToken);
			// Only End decides: a row with a null End is NotMaterialized even if DeletesCapturedTo
			// is set, and Start may still be null in the returned range.
			if (existing?.End == null)
			{
				return new NotMaterialized();
			}

			return new MaterializedRange(existing.Start, existing.End, existing.DeletesCapturedTo);
		}

		/// <summary>
		/// Immutable snapshot of one state row; writers build new instances or use with-expressions
		/// instead of editing a stored record.
		/// </summary>
		private record SourceLoadInformation(
			string LoaderSettingsSummary,
			string IncrementalSettingsSummary,
			IFullLoadReason FullLoadReason,
			WarehouseTimeStamp Start,
			WarehouseTimeStamp End,
			WarehouseTimeStamp DeletesCapturedTo);

		/// <summary>
		/// Maps between SourceLoadInformation and the state table's columns for
		/// TableStateRepository, using the injected converters for the reason and timestamp
		/// columns.
		/// </summary>
		private class SourceLoadRepositoryActions : ITableStateRepositoryActions<SourceLoadInformation>
		{
			private IFullLoadReasonConverter _fullLoadReasonConverter;
			private IWarehouseTimeStampConverter _timestampValueConverter;

			public SourceLoadRepositoryActions(IFullLoadReasonConverter fullLoadReasonConverter, IWarehouseTimeStampConverter timestampValueConverter)
			{
				_fullLoadReasonConverter = fullLoadReasonConverter;
				_timestampValueConverter = timestampValueConverter;
			}

			public SourceLoadInformation GetValueFromRow(IDataRow row, IDataTableSchema schema)
			{
				// Each column is found by name through the schema ordinal and cast to string, so
				// the settings summaries stay persisted JSON text and are not parsed here.
				return new SourceLoadInformation(
					(string)row[schema.Ordinal(LoaderSettingsColumn)],
					(string)row[schema.Ordinal(IncrementalSettingsColumn)],
					_fullLoadReasonConverter.ToDomainValue((string)row[schema.Ordinal(FullLoadReasonColumn)]),
					GetTimestamp(row, schema, MaterializedFromColumn),
					GetTimestamp(row, schema, MaterializedToColumn),
					GetTimestamp(row, schema, DeletesCapturedToColumn));
			}

			public IEnumerable<(QColumn, QLiteral)> CreateValueColumns(SourceLoadInformation value)
			{
				yield return (new QColumn(LoaderSettingsColumn), new QLiteral(TableStateRepositorySchema.PropertyValueFormattingDataType, value.LoaderSettingsSummary));
				yield return (new QColumn(IncrementalSettingsColumn), new QLiteral(TableStateRepositorySchema.PropertyValueFormattingDataType, value.IncrementalSettingsSummary));
				// Settings and reason columns share the repository's property formatting type; the
				// three timestamp columns use their own schema types and go through the timestamp
				// converter.
				yield return (new QColumn(FullLoadReasonColumn), new QLiteral(TableStateRepositorySchema.PropertyValueFormattingDataType, _fullLoadReasonConverter.ToPersistedValue(value.FullLoadReason)));
				yield return (new QColumn(MaterializedFromColumn), new QLiteral(MaterializedFromColumnDataType, _timestampValueConverter.ToSerializedValue(value.Start)));
				yield return (new QColumn(MaterializedToColumn), new QLiteral(MaterializedToColumnDataType, _timestampValueConverter.ToSerializedValue(value.End)));
				yield return (new QColumn(DeletesCapturedToColumn), new QLiteral(DeletesCapturedToDataType, _timestampValueConverter.ToSerializedValue(value.DeletesCapturedTo)));
			}

			private WarehouseTimeStamp GetTimestamp(IDataRow dataRow, IDataTableSchema schema, string lastModifiedTimeColumnName)
			{
				return _timestampValueConverter.ToDomainValue((string)dataRow[schema.Ordinal(lastModifiedTimeColumnName)]).OrNull();
			}

		}
	}
}
