/*
 * Packages a pipeline, a data source, a dimensions provider and an org hierarchies provider into
 * an IDataSourcePipelineUpdater. Callers can then run the check and the update with only a
 * cancellation token. Every wrapper forwards both calls to the single inner updater given to the
 * factory, along with the arguments captured at creation.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public class DynamicsAxOrgHierarchiesPipelineUpdaterFactory
    {
        /// <summary>
        /// One inner updater is shared by every wrapper this factory creates, so any state it holds
        /// is shared across them.
        /// </summary>
        private readonly DynamicsAxOrgHierarchiesFkPipelineUpdater m_orgHierarchiesFkPipelineUpdater;

        public DynamicsAxOrgHierarchiesPipelineUpdaterFactory(DynamicsAxOrgHierarchiesFkPipelineUpdater orgHierarchiesFkPipelineUpdater)
        {
            m_orgHierarchiesFkPipelineUpdater = orgHierarchiesFkPipelineUpdater;
        }

        /// <summary>
        /// Only stores the arguments in a new wrapper; no fetching or checking happens until the
        /// wrapper's methods are called.
        /// </summary>
        public IDataSourcePipelineUpdater Create<TDimension>(
            IPipeline pipeline,
            IConfiguredDataSource dataSource,
            IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions,
            IDynamicsAxAppliedOrgHierarchiesProvider selectedOrgHierarchies)
            where TDimension : IDynamicsAxDimension
        {
            return new UpdaterWrapper<TDimension>(
                pipeline,
                dataSource,
                selectedDimensions,
                selectedOrgHierarchies,
                m_orgHierarchiesFkPipelineUpdater);
        }

        /// <summary>
        /// Holds the captured arguments so the arguments-free IDataSourcePipelineUpdater methods
        /// can supply them to the inner updater.
        /// </summary>
        private class UpdaterWrapper<TDimension> : IDataSourcePipelineUpdater
            where TDimension : IDynamicsAxDimension
        {
            private readonly IPipeline m_pipeline;
            private readonly IConfiguredDataSource m_dataSource;
            private readonly IDynamicsAxAppliedDimensionsProvider<TDimension> m_selectedDimensions;
            private readonly IDynamicsAxAppliedOrgHierarchiesProvider m_selectedOrgHierarchies;
            private readonly DynamicsAxOrgHierarchiesFkPipelineUpdater m_innerUpdater;

            public UpdaterWrapper(
                IPipeline pipeline,
                IConfiguredDataSource dataSource,
                IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions,
                IDynamicsAxAppliedOrgHierarchiesProvider selectedOrgHierarchies,
                DynamicsAxOrgHierarchiesFkPipelineUpdater innerUpdater)
            {
                m_pipeline = pipeline;
                m_dataSource = dataSource;
                m_selectedDimensions = selectedDimensions;
                m_selectedOrgHierarchies = selectedOrgHierarchies;
                m_innerUpdater = innerUpdater;
            }

            /// <summary>
            /// Returns the inner task directly instead of awaiting it, so any exception surfaces
            /// when the caller awaits the returned task.
            /// </summary>
            public Task<bool> ShouldUpdatePipeline(CancellationToken cancellationToken)
            {
                return m_innerUpdater.ShouldUpdatePipeline(m_pipeline, m_dataSource, m_selectedDimensions, m_selectedOrgHierarchies, cancellationToken);
            }

            /// <summary>
            /// Starts the linking step with the same captured arguments the check uses. The inner
            /// task is returned without being awaited here.
            /// </summary>
            public Task Update(CancellationToken cancellationToken)
            {
                return m_innerUpdater.LinkToOrgHierarchies(m_pipeline, m_dataSource, m_selectedDimensions, m_selectedOrgHierarchies, cancellationToken);
            }
        }
    }
}
