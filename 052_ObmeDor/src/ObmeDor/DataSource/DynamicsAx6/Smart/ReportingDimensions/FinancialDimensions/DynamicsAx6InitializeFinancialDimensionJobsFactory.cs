/*
 * Builds one financial dimension initialization job per selected Dynamics AX 6 dimension for a
 * configured data source. CreateJobs first asks the version provider for the source's version and
 * picks a matching initializer, then fetches the selected dimensions and wraps each in a generic
 * DynamicsAxInitializeFinancialDimensionJob. All jobs from one call share that single initializer
 * and the injected pipeline factory. The version lookup runs before the dimensions are fetched, so
 * an unsupported version throws before any dimension query is made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.DataSource.DynamicsAx6.Smart.SourceVersion;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.Core.Source;
using ObmeDor.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsAx6.Smart.ReportingDimensions.FinancialDimensions;

public class DynamicsAx6InitializeFinancialDimensionJobsFactory
{
    private readonly IDynamicsAx6VersionProvider versionProvider;
    private readonly IDynamicsAxFinancialDimensionPipelineFactory financialDimensionPipelineFactory;
    /// <summary>
    /// Both initializers are injected up front, but each CreateJobs call uses only one of them,
    /// chosen by the data source's version.
    /// </summary>
    private readonly DynamicsAx6FinancialDimensionInitializer ax6FinancialDimensionInitializer;
    private readonly DynamicsAx6R2FinancialDimensionInitializer ax6R2FinancialDimensionInitializer;

    public DynamicsAx6InitializeFinancialDimensionJobsFactory(IDynamicsAx6VersionProvider versionProvider, 
                                                              IDynamicsAxFinancialDimensionPipelineFactory financialDimensionPipelineFactory,
                                                              DynamicsAx6FinancialDimensionInitializer ax6FinancialDimensionInitializer,
                                                              DynamicsAx6R2FinancialDimensionInitializer ax6R2FinancialDimensionInitializer)
    {
        this.versionProvider = versionProvider;
        this.financialDimensionPipelineFactory = financialDimensionPipelineFactory;
        this.ax6FinancialDimensionInitializer = ax6FinancialDimensionInitializer;
        this.ax6R2FinancialDimensionInitializer = ax6R2FinancialDimensionInitializer;
    }

    /// <summary>
    /// Returns a fully materialized list, so every job already exists when the task completes. An
    /// empty selection gives an empty list, but the version is still looked up and can still throw.
    /// </summary>
    public async Task<IReadOnlyList<IInitializeDimensionJob>> CreateJobs(IConfiguredDataSource dataSource, IDynamicsAxAppliedDimensionsProvider<DynamicsAx6Dimension> selectedDimensions, CancellationToken cancellationToken)
    {
        // Resolved once per call rather than once per dimension, so a source with five selected
        // dimensions costs one version lookup.
        IDynamicsAxFinancialDimensionInitializer<DynamicsAx6Dimension> initializer = await CreateFinancialDimensionInitializer(dataSource, cancellationToken)
                                                                              .ConfigureAwait(continueOnCapturedContext: false);
        IDynamicsAxFinancialDimensionInitializer<DynamicsAx6Dimension> financialDimensionInitializer = initializer;
        // ToList forces the Select to run immediately, so later enumerations of the result do not
        // create new job instances.
        return (await selectedDimensions.GetSelectedDimensions(dataSource, cancellationToken)
                                        .ConfigureAwait(continueOnCapturedContext: false)).Select((DynamicsAx6Dimension d) => CreateInitializeFinancialDimensionJob(dataSource, d, financialDimensionInitializer, financialDimensionPipelineFactory))
                                                                                         .ToList();
    }

    /// <summary>
    /// Maps the version reported for this data source to an initializer. RTM gets the base
    /// initializer, and R2 and R3 get the subclass that also applies the retail channel step.
    /// </summary>
    private async Task<IDynamicsAxFinancialDimensionInitializer<DynamicsAx6Dimension>> CreateFinancialDimensionInitializer(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        DynamicsAx6Version version = await versionProvider.GetVersion(dataSource, cancellationToken)
                                         .ConfigureAwait(continueOnCapturedContext: false);
        switch (version)
        {
            case DynamicsAx6Version.RTM:
                return ax6FinancialDimensionInitializer;
            // R2 and R3 fall through to the same initializer, so they are configured identically
            // here.
            case DynamicsAx6Version.R2:
            case DynamicsAx6Version.R3:
                return ax6R2FinancialDimensionInitializer;
            default:
                // Any other enum value, including one added later, fails the whole CreateJobs call
                // instead of falling back to a default initializer.
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Static and free of side effects. The dimension, the source and both shared collaborators
    /// pass straight into the job's constructor.
    /// </summary>
    private static IInitializeDimensionJob CreateInitializeFinancialDimensionJob(IConfiguredDataSource dataSource, DynamicsAx6Dimension dimension, IDynamicsAxFinancialDimensionInitializer<DynamicsAx6Dimension> financialDimensionInitializer, IDynamicsAxFinancialDimensionPipelineFactory financialDimensionPipelineFactory)
    {
        return new DynamicsAxInitializeFinancialDimensionJob<DynamicsAx6Dimension>(dimension, dataSource, financialDimensionPipelineFactory, financialDimensionInitializer);
    }
}
