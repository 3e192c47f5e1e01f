/*
 * Checks that one data supplier can provide a value for a loader additional key column. The
 * supplier passes if its own staging schema has the column. Otherwise it passes only if the
 * loader's type for that column has a default value.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    internal class LoaderAdditionalKeyColumnHasValueForDataSupplierValidationRule : IValidationRule
    {
        /// <summary>
        /// The key column to look up in both staging schemas.
        /// </summary>
        private readonly ColumnId _additionalKeyId;
        /// <summary>
        /// Used only to name the supplier's table and data source in the message.
        /// </summary>
        private readonly IVirtualDataSupplier _dataSupplier;
        private readonly IPipelineTableSchema _dataSupplierStagingSchema;

        public LoaderAdditionalKeyColumnHasValueForDataSupplierValidationRule(
            IValidationContext validationContext, ColumnId additionalKeyId,
            IVirtualDataSupplier dataSupplier, 
            IPipelineTableSchema dataSupplierStagingSchema)
        {
            _additionalKeyId = additionalKeyId;
            _dataSupplier = dataSupplier;
            _dataSupplierStagingSchema = dataSupplierStagingSchema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.LoaderAdditionalKeyColumnMissingInDataSupplier;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => 
            new StringFormatArguments(ValidationContext.Column.Name.Display.Value)
                .Add(_additionalKeyId.Value)
                .Add(_dataSupplier.TableId.Table)
                .Add(_dataSupplier.DataSource.Name);

        public bool? Validate()
        {
            // The supplier delivers the column itself, so no default is needed.
            if (_dataSupplierStagingSchema[_additionalKeyId] != null)
                return true;

            IColumn loaderColumn = ValidationContext.Loader.StagingSchema[_additionalKeyId];
            // If the loader has no such column either, there is no data type to take a default
            // from, and the result is left undecided as null.
            if (loaderColumn == null)
                return null;

            // A non-null default for the column's data type means missing supplier values can be
            // filled, so the supplier passes.
            return new DataTypeDefaultValueProvider().GetDefaultValue(loaderColumn.DataType) != null;
        }
    }
}
