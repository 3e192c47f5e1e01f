/*
 * Builds pipeline updaters that bind one pipeline, one data source and one set of selected
 * dimensions to three shared financial-dimension updaters. Create stores its arguments in a
 * private wrapper. Callers can then check the wrapper and later apply it without passing that
 * context again. The wrapper's check first asks the foreign-key updater asynchronously, then asks
 * the two lookup updaters synchronously, and stops at the first one that says yes. Its update runs
 * the same three steps in the same order as the standalone pipeline updater: lookups from
 * analytical accounting lines, lookups for account entry lines, then linking to dimensions.
 */
namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.Source;

    public class SageX3FinancialDimensionsPipelineUpdaterFactory
    {
        public SageX3FinancialDimensionsPipelineUpdaterFactory(
           SageX3FinancialDimensionsFkPipelineUpdater financialDimensionsFkPipelineUpdater,
           SageX3LookupFinancialDimensionsFromAnalyticalAccountingLinesUpdater fromAnalyticalAccountingLinesUpdater,
           SageX3LookupFinancialDimensionsForAccountEntryLinesUpdater accountEntryLinesUpdater)
        {
            this.financialDimensionsFkPipelineUpdater = financialDimensionsFkPipelineUpdater;
            this.fromAnalyticalAccountingLinesUpdater = fromAnalyticalAccountingLinesUpdater;
            this.accountEntryLinesUpdater = accountEntryLinesUpdater;
        }

        /// <summary>
        /// Each call returns a new wrapper. The injected updaters are shared by every wrapper this
        /// factory creates, but the pipeline, data source and dimensions belong to that one wrapper
        /// alone.
        /// </summary>
        public IDataSourcePipelineUpdater Create(
            IPipeline pipeline,
            IConfiguredDataSource dataSource,
            ISageX3AppliedDimensionsProvider selectedDimensions)
        {
            return new UpdaterWrapper(pipeline, dataSource, selectedDimensions, fromAnalyticalAccountingLinesUpdater, accountEntryLinesUpdater, financialDimensionsFkPipelineUpdater);
        }

        private SageX3FinancialDimensionsFkPipelineUpdater financialDimensionsFkPipelineUpdater;
        private SageX3LookupFinancialDimensionsFromAnalyticalAccountingLinesUpdater fromAnalyticalAccountingLinesUpdater;
        private SageX3LookupFinancialDimensionsForAccountEntryLinesUpdater accountEntryLinesUpdater;

        /// <summary>
        /// Holds one pipeline context. Its fields are assigned only in the constructor, so the
        /// context stays the same for the life of the wrapper.
        /// </summary>
        private class UpdaterWrapper : IDataSourcePipelineUpdater
        {
            public UpdaterWrapper(
                IPipeline pipeline,
                IConfiguredDataSource dataSource,
                ISageX3AppliedDimensionsProvider selectedDimensions, 
                SageX3LookupFinancialDimensionsFromAnalyticalAccountingLinesUpdater analyticalAccountingLinesUpdater,
                SageX3LookupFinancialDimensionsForAccountEntryLinesUpdater accountEntryLinesUpdater,
                SageX3FinancialDimensionsFkPipelineUpdater financialDimensionsFkPipelineUpdater)
            {
                this.pipeline = pipeline;
                this.dataSource = dataSource;
                this.selectedDimensions = selectedDimensions;
                this.analyticalAccountingLinesUpdater = analyticalAccountingLinesUpdater;
                this.accountEntryLinesUpdater = accountEntryLinesUpdater;
                this.financialDimensionsFkPipelineUpdater = financialDimensionsFkPipelineUpdater;
            }

            /// <summary>
            /// Because || short-circuits, a true result from the awaited foreign-key check skips
            /// both lookup checks. The account entry check runs before the analytical one, and the
            /// result is false only when all three return false.
            /// </summary>
            public async Task<bool> ShouldUpdatePipeline(CancellationToken cancellationToken)
            {
                // Only the foreign-key check also receives the data source and the cancellation
                // token; the two lookup checks look at the pipeline alone.
                return await financialDimensionsFkPipelineUpdater.ShouldUpdatePipeline(pipeline, dataSource, cancellationToken).ConfigureAwait(false)
                       || accountEntryLinesUpdater.ShouldUpdatePipeline(pipeline)
                       || analyticalAccountingLinesUpdater.ShouldUpdatePipeline(pipeline);
            }

            /// <summary>
            /// Update does not call ShouldUpdatePipeline itself, so it is up to the caller whether
            /// to check first.
            /// </summary>
            public async Task Update(CancellationToken cancellationToken)
            {
                await analyticalAccountingLinesUpdater.AddDimensionLookups(pipeline, dataSource, selectedDimensions, cancellationToken).ConfigureAwait(false);
                await accountEntryLinesUpdater.AddDimensionLookups(pipeline, dataSource, selectedDimensions, cancellationToken).ConfigureAwait(false);
                await financialDimensionsFkPipelineUpdater.LinkToDimensions(pipeline, dataSource, selectedDimensions, cancellationToken).ConfigureAwait(false);
            }

            private IPipeline pipeline;
            private IConfiguredDataSource dataSource;
            private ISageX3AppliedDimensionsProvider selectedDimensions;
            private SageX3LookupFinancialDimensionsFromAnalyticalAccountingLinesUpdater analyticalAccountingLinesUpdater;
            private SageX3LookupFinancialDimensionsForAccountEntryLinesUpdater accountEntryLinesUpdater;
            private SageX3FinancialDimensionsFkPipelineUpdater financialDimensionsFkPipelineUpdater;
        }
    }
}
