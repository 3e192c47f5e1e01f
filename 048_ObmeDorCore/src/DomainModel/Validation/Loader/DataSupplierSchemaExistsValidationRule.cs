/*
 * Reports an error when the loader's recorded source table schemas hold none for the supplier's
 * data source and table pair. The lookup is left entirely to that schema collection.
 */
namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    using Pipelines.Loaders;

    internal class DataSupplierSchemaExistsValidationRule : IValidationRule
    {
        private readonly IFromDataSourceTableLoader _loader;
        private readonly IVirtualDataSupplier _dataSupplier;

        public DataSupplierSchemaExistsValidationRule(
            IValidationContext validationContext,
            IFromDataSourceTableLoader loader,
            IVirtualDataSupplier dataSupplier)
        {
            _loader = loader;
            _dataSupplier = dataSupplier;
            this.ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.SourceTableSchemaMissing;

        public IValidationContext ValidationContext { get;}

        public Severity Severity => Severity.Error;

        /// <summary>
        /// No arguments are passed, so the message gets no detail about the supplier.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            // Both the data source and the table id are needed, so a table of the same name under
            // another data source does not match.
            return this._loader.DataSupplierSourceTablesSchemas.HasSchema(
                _dataSupplier.DataSource,
                _dataSupplier.TableId);
        }
    }
}
