/*
 * Warns that a data source table loader's source schema may need refreshing by reporting the
 * loader's own freshness flag. When its data source is or was read-only, the rule returns null
 * instead of a verdict.
 */
namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    using Pipelines.Loaders;

    internal class FromDataSourceTableLoaderSourceSchemaIsFreshValidationRule : IValidationRule
    {
        private readonly IFromDataSourceTableLoader _loader;
        private readonly IReadOnlyDataSourceHelper _readOnlyDataSourceHelper;

        public FromDataSourceTableLoaderSourceSchemaIsFreshValidationRule(
            IValidationContext validationContext,
            IFromDataSourceTableLoader loader,
            IReadOnlyDataSourceHelper readOnlyDataSourceHelper)
        {
            this._loader = loader;
            _readOnlyDataSourceHelper = readOnlyDataSourceHelper;
            this.ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.SourceSchemaRefreshMayBeRequired;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Warning;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            if (DataSourceIsOrWasReadOnly())
            {
                // Null is distinct from both true and false, so a read-only source gives no
                // freshness verdict at all.
                return null;
            }
            
            return _loader.IsSourceSchemaFresh;
            
        }

        private bool DataSourceIsOrWasReadOnly()
        {
            // IsValid is checked first, so Resolve is only called on a valid reference. An invalid
            // one short-circuits to false, and the freshness flag then decides.
            return this._loader.DataSource.IsValid &&
                   _readOnlyDataSourceHelper.IsOrWasReadOnly(_loader.DataSource.Resolve());
        }
    }
}
