/*
 * Configures a loader pipeline for financial dimensions by running three injected updaters, one
 * after another, against the same pipeline, data source and selected dimensions. First the lookups
 * from analytical accounting lines are added, then the lookups for account entry lines. Only after
 * both does the foreign-key updater link the pipeline to the dimensions. The class holds no state
 * of its own beyond the three updaters it receives in its constructor.
 */
namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
    using System.Threading;
    using System.Threading.Tasks;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Loaders;
    using ObmeDor.Core.Source;

    public class SageX3FinancialDimensionsPipelineUpdater
    {
        public SageX3FinancialDimensionsPipelineUpdater(
            SageX3FinancialDimensionsFkPipelineUpdater financialDimensionsFkPipelineUpdater,
            SageX3LookupFinancialDimensionsFromAnalyticalAccountingLinesUpdater fromAnalyticalAccountingLinesUpdater,
            SageX3LookupFinancialDimensionsForAccountEntryLinesUpdater accountEntryLinesUpdater)
        {
            this.financialDimensionsFkPipelineUpdater = financialDimensionsFkPipelineUpdater;
            this.fromAnalyticalAccountingLinesUpdater = fromAnalyticalAccountingLinesUpdater;
            this.accountEntryLinesUpdater = accountEntryLinesUpdater;
        }

        /// <summary>
        /// Each step is awaited before the next one starts, so no two updaters work on the pipeline
        /// at the same time. If one step is cancelled or throws, the steps after it do not run.
        /// </summary>
        public async Task ConfigurePipeline(
            IPipeline<IFromDataSourceTableLoader> pipeline,
            IConfiguredDataSource dataSource,
            ISageX3AppliedDimensionsProvider selectedDimensions,
            CancellationToken cancellationToken)
        {
            await fromAnalyticalAccountingLinesUpdater.AddDimensionLookups(pipeline, dataSource, selectedDimensions, cancellationToken).ConfigureAwait(false);
            await accountEntryLinesUpdater.AddDimensionLookups(pipeline, dataSource, selectedDimensions, cancellationToken).ConfigureAwait(false);
            // Linking runs last, after both lookup updaters have made their changes to the
            // pipeline.
            await financialDimensionsFkPipelineUpdater.LinkToDimensions(pipeline, dataSource, selectedDimensions, cancellationToken).ConfigureAwait(false);
        }

        private SageX3FinancialDimensionsFkPipelineUpdater financialDimensionsFkPipelineUpdater;
        private SageX3LookupFinancialDimensionsFromAnalyticalAccountingLinesUpdater fromAnalyticalAccountingLinesUpdater;
        private SageX3LookupFinancialDimensionsForAccountEntryLinesUpdater accountEntryLinesUpdater;
    }
}
