/*
 * Creates one initialization job for each org hierarchy the provider reports as selected for the
 * data source. All jobs share the same data source and pipeline factory. Org hierarchies need no
 * metadata, so the metadata job it supplies does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;

public class InitializeOrgHierarchyJobsFactory : IInitializeDimensionJobsFactory
{
    private IDynamicsAxAppliedOrgHierarchiesProvider selectedOrgHierarchiesProvider;
    private IConfiguredDataSource dataSource;
    private IDynamicsAxOrgHierarchyPipelineFactory orgHierarchyPipelineFactory;

    public InitializeOrgHierarchyJobsFactory(
        IDynamicsAxAppliedOrgHierarchiesProvider selectedOrgHierarchiesProvider,
        IConfiguredDataSource dataSource,
        IDynamicsAxOrgHierarchyPipelineFactory orgHierarchyPipelineFactory)
    {
        this.selectedOrgHierarchiesProvider = selectedOrgHierarchiesProvider;
        this.dataSource = dataSource;
        this.orgHierarchyPipelineFactory = orgHierarchyPipelineFactory;
    }

    /// <summary>
    /// When no hierarchies are selected, an empty list is returned. ToList materializes the jobs
    /// once, so repeated enumeration does not create new job instances.
    /// </summary>
    public async Task<IReadOnlyList<IInitializeDimensionJob>> CreateJobs(CancellationToken cancellationToken)
    {
        var selectedOrgHierarchies = await selectedOrgHierarchiesProvider
                                           .GetSelectedOrgHierarchies(dataSource, cancellationToken)
                                           .ConfigureAwait(false);

        return selectedOrgHierarchies
               .Select(d => new InitializeOrgHierarchyJob(d, dataSource, orgHierarchyPipelineFactory))
               .ToList();
    }

    public ILoadMetadataJob CreateLoadMetadataJob() => new NoMetadataJob();

    /// <summary>
    /// PerformAction is empty and Metadata is always null, so running this job completes without
    /// producing metadata.
    /// </summary>
    private class NoMetadataJob : Job, ILoadMetadataJob
    {
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
        }

        public string? Metadata => null;
    }
}
