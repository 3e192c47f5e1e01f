/*
 * Warns that a warehouse query loader's query is stale when its current SQL text differs from the
 * statement stored in its last source schema settings summary.
 */
namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    using Pipelines.Loaders;

    internal class FromWarehouseQueryLoaderQueryIsFreshValidationRule : IValidationRule
    {
        private readonly IFromWarehouseQueryLoader _loader;

        public FromWarehouseQueryLoaderQueryIsFreshValidationRule(
            IValidationContext validationContext,
            IFromWarehouseQueryLoader loader)
        {
            _loader = loader;
            this.ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.LoaderQueryIsStale;

        public IValidationContext ValidationContext { get;}

        public Severity Severity => Severity.Warning;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        private string CurrentQuery => this._loader.SqlStatement.Statement;

        /// <summary>
        /// Null when no summary is stored, so any non-null current statement then counts as stale.
        /// </summary>
        private string LastQuery => this._loader.LastSourceSchemaSettingSummary?.Statement;

        public bool? Validate()
        {
            // Plain ordinal string equality: a change in whitespace or letter case alone counts as
            // stale.
            return
                this.CurrentQuery == this.LastQuery;
        }
    }
}
