/*
 * Holds per-column override options for a loader and decides which source columns need data
 * validation. FromSourceLoaderOverrideSettings keys options by the column id's string value.
 * Setting options merges them onto any existing entry, and setting null removes the entry.
 * DataValidationColumnsProvider reads those overrides through ILoaderOverrideProvider: with type
 * validation enabled, every source column is validated; otherwise only columns whose override sets
 * a data type are validated.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class DataValidationColumnsProvider
    {
        private readonly ILoaderOverrideProvider _fromSourceLoaderOverrideSettings;
        private readonly IPipelineTableSchema _sourceSchema;
        private readonly bool _validateDataTypesInSourceSchema;

        public DataValidationColumnsProvider(
            ILoaderOverrideProvider fromSourceLoaderOverrideSettings,
            IPipelineTableSchema sourceSchema,
            bool validateDataTypesInSourceSchema)
        {
            _fromSourceLoaderOverrideSettings = fromSourceLoaderOverrideSettings;
            _sourceSchema = sourceSchema;
            _validateDataTypesInSourceSchema = validateDataTypesInSourceSchema;
        }

        public IReadOnlyList<ColumnId> ColumnsToValidate()
        {
            // Column ids come back in source schema order, filtered by ShouldValidate.
            return _sourceSchema.Columns
                .Where(ShouldValidate)
                .Select(c => c.Id)
                .ToList();
        }

        private bool ShouldValidate(IColumn column)
        {
            if (_validateDataTypesInSourceSchema)
            {
                return true;
            }

            // A column is selected only when an override exists and its DataType is non-null. For
            // example, an override that sets only other options, or no override at all, leaves the
            // column unvalidated.
            return _fromSourceLoaderOverrideSettings.GetOverride(column.Id)?.DataType is { };
        }
    }

    public class FromSourceLoaderOverrideSettings : ILoaderOverrideProvider
    {
        public FromSourceLoaderOverrideSettings()
        {
        }

        /// <summary>
        /// The given dictionary becomes Options itself rather than a copy, so later SetOverride
        /// calls also change the caller's dictionary.
        /// </summary>
        public FromSourceLoaderOverrideSettings(IDictionary<string, LoaderColumnUpdateOptions> options)
        {
            Options = options;
        }

        public IDictionary<string, LoaderColumnUpdateOptions> Options { get; } = new Dictionary<string, LoaderColumnUpdateOptions>();

        public void SetOverride(ColumnId columnId, LoaderColumnUpdateOptions? options)
        {
            if (options == null)
            {
                Options.Remove(columnId.Value);
                return;
            }

            UpdateOptions(columnId.Value, options);
        }

        private void UpdateOptions(string columnIdValue, LoaderColumnUpdateOptions options)
        {
            // New options are merged onto the stored ones, or onto empty options when the column
            // has none yet, and the result replaces the entry.
            Options[columnIdValue] = GetOptions(columnIdValue).Merge(options);
        }

        public LoaderColumnUpdateOptions? GetOverride(ColumnId columnId) => Options.Get(columnId.Value);

        private LoaderColumnUpdateOptions GetOptions(string columnIdValue) => Options.Get(columnIdValue) ?? new LoaderColumnUpdateOptions();
    }
}
