/*
 * Warns that a warehouse query loader's source schema may need refreshing. It builds a summary
 * from the loader's current state and compares it with the summary stored from the last refresh.
 */
namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    using Pipelines.Loaders;

    internal class FromWarehouseQueryLoaderSourceSchemaIsFreshValidationRule : IValidationRule
    {
        private readonly IFromWarehouseQueryLoader _loader;

        public FromWarehouseQueryLoaderSourceSchemaIsFreshValidationRule(
            IValidationContext validationContext,
            IFromWarehouseQueryLoader loader)
        {
            _loader = loader;
            this.ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.SourceSchemaRefreshMayBeRequired;

        public IValidationContext ValidationContext { get;}

        public Severity Severity => Severity.Warning;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            FromWarehouseQueryLoaderRefreshSchemaSettingSummary existingSummary = _loader.LastSourceSchemaSettingSummary;

            FromWarehouseQueryLoaderRefreshSchemaSettingSummary currentSummary =
                new FromWarehouseQueryLoaderRefreshSchemaSettingSummaryBuilder()
                    .BuildSummary(_loader);

            // True if the statements differ or SummaryComparer calls the summaries equal, so it is
            // false only when the statements match and another setting differs. currentSummary is
            // dereferenced directly, while a missing stored summary gives a null statement.
            return
                (existingSummary?.Statement != currentSummary.Statement) ||
                SummaryComparer.SummariesEqual(existingSummary, currentSummary);
        }
    }
}
