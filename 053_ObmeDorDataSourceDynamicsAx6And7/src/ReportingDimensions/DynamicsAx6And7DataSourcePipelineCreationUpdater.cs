// Written from its AX 7 subclass (054's DynamicsAx7DataSourcePipelineCreationUpdater: its constructor names the
// updaters) and the AX model updater that calls ConfigurePipeline: what a new AX 6/7 pipeline gets from the connector.
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.Modules;
using ObmeDor.DataSource.DynamicsAx.Smart.SourceCalendars;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.ChartOfAccounts;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions
{
    /// <summary>
    /// Generic over the dimension type so each AX version's subclass supplies its own dimension
    /// type; it keeps no state besides the read-only updater references.
    /// </summary>
    public abstract class DynamicsAx6And7DataSourcePipelineCreationUpdater<TDimension>
        where TDimension : IDynamicsAxDimension
    {
        /// <summary>
        /// The judge and the calendars updater come in by interface; the other five are concrete
        /// updater classes.
        /// </summary>
        private readonly DynamicsAx6And7FinancialDimensionsFkPipelineUpdater<TDimension> _financialDimensionsFkPipelineUpdater;
        private readonly DynamicsAx6And7ChartOfAccountsFkPipelineUpdater _chartOfAccountsFkPipelineUpdater;
        private readonly DynamicsAxOrgHierarchiesFkPipelineUpdater _orgHierarchiesFkPipelineUpdater;
        private readonly IPipelineCreatedFromTableJudge _pipelineCreatedFromTableJudge;
        private readonly DynamicsAx6And7ChartOfAccountsPipelineUpdater _chartOfAccountsPipelineUpdater;
        private readonly DynamicsAxDataSourcePipelineCreationUpdater _dataSourcePipelineCreationUpdater;
        private readonly IDynamicsAxSourceCalendarsPipelineUpdater _sourceCalendarsUpdater;

        /// <summary>
        /// Protected, so only subclasses build it, and they pass all seven updaters; none is
        /// null-checked here.
        /// </summary>
        protected DynamicsAx6And7DataSourcePipelineCreationUpdater(
            DynamicsAx6And7FinancialDimensionsFkPipelineUpdater<TDimension> financialDimensionsFkPipelineUpdater,
            DynamicsAx6And7ChartOfAccountsFkPipelineUpdater chartOfAccountsFkPipelineUpdater,
            DynamicsAxOrgHierarchiesFkPipelineUpdater orgHierarchiesFkPipelineUpdater,
            IPipelineCreatedFromTableJudge pipelineCreatedFromTableJudge,
            DynamicsAx6And7ChartOfAccountsPipelineUpdater chartOfAccountsPipelineUpdater,
            DynamicsAxDataSourcePipelineCreationUpdater dataSourcePipelineCreationUpdater,
            IDynamicsAxSourceCalendarsPipelineUpdater sourceCalendarsUpdater)
        {
            _financialDimensionsFkPipelineUpdater = financialDimensionsFkPipelineUpdater;
            _chartOfAccountsFkPipelineUpdater = chartOfAccountsFkPipelineUpdater;
            _orgHierarchiesFkPipelineUpdater = orgHierarchiesFkPipelineUpdater;
            _pipelineCreatedFromTableJudge = pipelineCreatedFromTableJudge;
            _chartOfAccountsPipelineUpdater = chartOfAccountsPipelineUpdater;
            _dataSourcePipelineCreationUpdater = dataSourcePipelineCreationUpdater;
            _sourceCalendarsUpdater = sourceCalendarsUpdater;
        }

        /// <summary>
        /// Virtual-company lookups and company column names first (the links below map company columns),
        /// then the chart of accounts / source calendars set-up of those tables, then the links to the
        /// financial dimensions, the chart of accounts and the org hierarchies already in the model.
        /// </summary>
        public async Task ConfigurePipeline(IPipeline<IFromDataSourceTableLoader> pipeline, IConfiguredDataSource dataSource,
            IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions, IDynamicsAxAppliedOrgHierarchiesProvider selectedOrgHierarchies,
            CancellationToken cancellationToken)
        {
            // Runs for every pipeline, whatever table it was made from, and is awaited before any
            // check below.
            await _dataSourcePipelineCreationUpdater.ConfigurePipeline(pipeline, dataSource, cancellationToken).ConfigureAwait(false);

            // Each table check is a separate if, so a pipeline built from neither table skips both
            // set-ups and goes on to the link steps.
            if (_pipelineCreatedFromTableJudge.IsCreatedFrom(pipeline, DynamicsAxChartOfAccountsTable.TableId, dataSource))
            {
                // The only step here that is not awaited.
                _chartOfAccountsPipelineUpdater.ConfigureChartOfAccounts(pipeline);
            }

            if (_pipelineCreatedFromTableJudge.IsCreatedFrom(pipeline, DynamicsAxSourceCalendarsTable.TableId, dataSource))
            {
                // Like the chart-of-accounts set-up, it gets only the pipeline, not the data
                // source.
                await _sourceCalendarsUpdater.ConfigureSourceCalendars(pipeline, cancellationToken).ConfigureAwait(false);
            }

            // The dimension gate is synchronous and does not see selectedDimensions; the selection
            // reaches only the link call below.
            if (_financialDimensionsFkPipelineUpdater.ShouldUpdatePipeline(pipeline, dataSource))
            {
                await _financialDimensionsFkPipelineUpdater.LinkToFinancialDimensions(pipeline, dataSource, selectedDimensions, cancellationToken).ConfigureAwait(false);
            }

            // No gate: every pipeline is passed to LinkToChartOfAccounts.
            await _chartOfAccountsFkPipelineUpdater.LinkToChartOfAccounts(pipeline, dataSource, cancellationToken).ConfigureAwait(false);

            // Unlike the dimension gate, this one is awaited and sees both the selected dimensions
            // and the selected org hierarchies.
            if (await _orgHierarchiesFkPipelineUpdater.ShouldUpdatePipeline(pipeline, dataSource, selectedDimensions, selectedOrgHierarchies, cancellationToken).ConfigureAwait(false))
            {
                // All steps share one cancellation token; if it fires partway, nothing here undoes
                // the steps already applied to the pipeline.
                await _orgHierarchiesFkPipelineUpdater.LinkToOrgHierarchies(pipeline, dataSource, selectedDimensions, selectedOrgHierarchies, cancellationToken).ConfigureAwait(false);
            }
        }
    }
}
