/*
 * Checks, as a warning, that the data source's incremental-load column is carried into the staging
 * schema. The column is first found by name in the source schema. The abstract base holds the
 * whole check, and the two subclasses differ only in code and message arguments. One serves
 * loading from a data source query; the other serves a table reached through a virtual data
 * supplier, whose data source it takes from the supplier. Validate returns null when no column is
 * configured or the source schema lacks it, so only a column dropped on the way to staging fails.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Source;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.IncrementalLoad
{
    internal abstract class DataSourceIncrementalLoadColumnIsSelectedValidationRule : IValidationRule
    {
        private readonly IConfiguredDataSource _dataSource;
        private readonly IPipelineTableSchema _sourceSchema;
        private readonly IPipelineTableSchema _stagingSchema;

        public abstract Enum Code { get; }
        public abstract IStringFormatArguments MessageArguments { get; }

        protected DataSourceIncrementalLoadColumnIsSelectedValidationRule(
            IValidationContext validationContext,
            IConfiguredDataSource dataSource,
            IPipelineTableSchema sourceSchema,
            IPipelineTableSchema stagingSchema)
        {
            _dataSource = dataSource;
            _sourceSchema = sourceSchema;
            _stagingSchema = stagingSchema;
            ValidationContext = validationContext;
        }

        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Warning;

        public bool? Validate()
        {
            var columnName = GetDataSourceIncrementalLoadColumnName();
            if (columnName == null)
            {
                // No incremental-load column configured, so the rule does not apply.
                return null;
            }
            var sourceColumn = _sourceSchema.GetColumnByName(columnName);
            if (sourceColumn == null)
            {
                // A column missing from the source is not reported by this rule.
                return null;
            }
            // Staging is searched by the source column's id, not by name, so a staging column
            // under another name still matches.
            return _stagingSchema[sourceColumn.Id] != null;
        }

        protected DatabaseName GetDataSourceIncrementalLoadColumnName()
        {
            // Validate relies on this being null when the data source has no incremental-load
            // column name.
            return SafeUtils.Safe(_dataSource.IncrementalLoadSettings.ColumnName, c => new DatabaseName(c));
        }
    }

    /// <summary>
    /// Validation rule that checks if the data source incremental load column is
    /// selected (i.e. present) in the pipeline.
    /// </summary>
    internal class FromDataSourceQueryLoaderDataSourceIncrementalLoadColumnIsSelectedValidationRule : DataSourceIncrementalLoadColumnIsSelectedValidationRule
    {
        public FromDataSourceQueryLoaderDataSourceIncrementalLoadColumnIsSelectedValidationRule(
            IValidationContext validationContext,
            IConfiguredDataSource dataSource,
            IPipelineTableSchema sourceSchema,
            IPipelineTableSchema stagingSchema)
            : base(validationContext, dataSource, sourceSchema, stagingSchema)
        {
        }

        public override Enum Code => ValidationCode.DataSourceIncrementalLoadColumnNotSelected;
        /// <summary>
        /// The single argument is the incremental-load column name.
        /// </summary>
        public override IStringFormatArguments MessageArguments => new StringFormatArguments(GetDataSourceIncrementalLoadColumnName().Value);
    }

    internal class FromDataSourceTableLoaderDataSourceIncrementalLoadColumnIsSelectedValidationRule : DataSourceIncrementalLoadColumnIsSelectedValidationRule
    {
        /// <summary>
        /// Kept for the message arguments, since the base receives only the supplier's data source.
        /// </summary>
        private readonly IVirtualDataSupplier _virtualDataSupplier;

        public FromDataSourceTableLoaderDataSourceIncrementalLoadColumnIsSelectedValidationRule(
            IValidationContext validationContext,
            IVirtualDataSupplier virtualDataSupplier,
            IPipelineTableSchema sourceSchema,
            IPipelineTableSchema stagingSchema)
            : base(validationContext, virtualDataSupplier.DataSource, sourceSchema, stagingSchema)
        {
            _virtualDataSupplier = virtualDataSupplier;
        }

        public override Enum Code => ValidationCode.DataSourceIncrementalLoadColumnNotSelectedFromDataSupplier;

        /// <summary>
        /// The arguments are, in order, the column name, the supplier's data source name and the
        /// supplier's table name.
        /// </summary>
        public override IStringFormatArguments MessageArguments => new StringFormatArguments(GetDataSourceIncrementalLoadColumnName().Value)
            .Add(_virtualDataSupplier.DataSource.Name)
            .Add(_virtualDataSupplier.TableId.Table);
    }
}
