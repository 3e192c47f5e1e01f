/*
 * Warns that a data source query loader may need a source schema refresh. It rebuilds a settings
 * summary from the loader's current state and compares it with the summary stored on the loader.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    using System.Threading;
    using Pipelines.Loaders;

    internal class FromDataSourceQueryLoaderSourceSchemaIsFreshValidationRule : IValidationRule
    {
        private readonly IFromDataSourceQueryLoader _loader;

        public FromDataSourceQueryLoaderSourceSchemaIsFreshValidationRule(
            IValidationContext validationContext,
            IFromDataSourceQueryLoader loader)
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
            FromDataSourceQueryLoaderRefreshSchemaSettingSummary existingSummary = _loader.LastSourceSchemaSettingSummary;

            // CancellationToken.None means this build cannot be cancelled from here.
            FromDataSourceQueryLoaderRefreshSchemaSettingSummary currentSummary =
                new FromDataSourceQueryLoaderRefreshSchemaSettingSummaryBuilder()
                    .BuildSummary(_loader, CancellationToken.None);

            // The null-conditional reads give a missing summary a null query. The result is true
            // if the queries differ or if the comparer calls the summaries equal. So it is false
            // only when the queries match and the comparer finds another setting that differs.
            return
                (existingSummary?.Query != currentSummary?.Query) ||
                new FromDataSourceQueryLoaderRefreshSchemaSettingSummaryComparer(
                    new DataSourceSettingCollectionValueComparer())
                    .SummariesEqual(existingSummary, currentSummary);
        }
    }
}
