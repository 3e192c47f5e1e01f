/*
 * Checks that one data supplier yields a value for a loader primary key column. The supplier
 * passes if it stages the column itself. Otherwise it passes if the loader's data type for the
 * column has a default, and the result is null when the loader lacks the column.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    internal class LoaderPrimaryKeyColumnHasValueForDataSupplierValidationRule : IValidationRule
    {
        private readonly ColumnId _primaryKeyColumnId;
        private readonly IVirtualDataSupplier _dataSupplier;
        private readonly IPipelineTableSchema _dataSupplierStagingSchema;

        public LoaderPrimaryKeyColumnHasValueForDataSupplierValidationRule(
            IValidationContext validationContext, ColumnId primaryKeyColumnId, 
            IVirtualDataSupplier dataSupplier, 
            IPipelineTableSchema dataSupplierStagingSchema)
        {
            _primaryKeyColumnId = primaryKeyColumnId;
            _dataSupplier = dataSupplier;
            _dataSupplierStagingSchema = dataSupplierStagingSchema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.LoaderPrimaryKeyMissingInDataSupplier;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// The message names the pipeline by its default-culture display value, not by a column.
        /// </summary>
        public IStringFormatArguments MessageArguments => 
            new StringFormatArguments(ValidationContext.Pipeline.Name.Display.DefaultCultureValue)
                .Add(_primaryKeyColumnId.Value)
                .Add(_dataSupplier.TableId.Table)
                .Add(_dataSupplier.DataSource.Name);

        public bool? Validate()
        {
            // The supplier provides the key column directly, so nothing has to be filled.
            if (_dataSupplierStagingSchema[_primaryKeyColumnId] != null)
                return true;

            IColumn columnInLoader = ValidationContext.Loader.StagingSchema[_primaryKeyColumnId];
            // With no loader column there is no data type to judge, so the result stays undecided
            // as null.
            if (columnInLoader == null)
                return null;

            // Only a data type with a non-null default can fill the key for rows from this
            // supplier.
            return new DataTypeDefaultValueProvider().GetDefaultValue(columnInLoader.DataType) != null;
        }
    }
}
