using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.FinancialDimensions;

/// <summary>
/// A connector's jobs for the dimensions the user selected, bound to its data source.
/// </summary>
public interface IInitializeDimensionJobsFactory
{
    Task<IReadOnlyList<IInitializeDimensionJob>> CreateJobs(CancellationToken cancellationToken);

    ILoadMetadataJob CreateLoadMetadataJob();
}
