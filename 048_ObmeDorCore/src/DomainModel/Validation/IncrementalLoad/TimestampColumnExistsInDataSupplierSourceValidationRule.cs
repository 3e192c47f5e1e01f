/*
 * Checks, as a warning, that the configured incremental-load column name exists in the source
 * table behind a data supplier. Settings with no incremental-load settings or no column name make
 * Validate return null. The message names the column, the supplier's table and its data source, in
 * that order.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
    internal class TimestampColumnExistsInDataSupplierSourceValidationRule : IValidationRule
    {
        private readonly ConfiguredSourceIncrementalSettings _incrementalSettings;
        private readonly DataSupplierSourceTableSchema _dataSupplierSourceTableSchema;

        public TimestampColumnExistsInDataSupplierSourceValidationRule(
            IValidationContext validationContext,
            ConfiguredSourceIncrementalSettings incrementalSettings,
            DataSupplierSourceTableSchema dataSupplierSourceTableSchema)
        {
            _incrementalSettings = incrementalSettings;
            _dataSupplierSourceTableSchema = dataSupplierSourceTableSchema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.TimestampIncrementalLoadColumnMissingFromDataSupplierSource;

        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Warning;
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_incrementalSettings.IncrementalLoadSettings.ColumnName)
            .Add(_dataSupplierSourceTableSchema.DataSupplier.TableId.Table)
            .Add(_dataSupplierSourceTableSchema.DataSupplier.DataSource.Name);

        public bool? Validate()
        {
            // The null-conditional covers missing incremental-load settings as well as a missing
            // column name.
            var sourceColName = _incrementalSettings.IncrementalLoadSettings?.ColumnName;
            if (sourceColName == null)
            {
                return null;
            }
            // Only presence in the supplier's source table is checked, not whether staging carries
            // the column.
            return _dataSupplierSourceTableSchema.SourceTableSchema.HasColumn(sourceColName);
        }
    }
}
