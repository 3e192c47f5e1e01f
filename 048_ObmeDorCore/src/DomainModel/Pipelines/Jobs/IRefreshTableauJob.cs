/*
 * A Tableau refresh job that exposes its per-data-source refresh jobs.
 */
using System.Collections.Generic;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public interface IRefreshTableauJob : IJob
{
    IReadOnlyList<IRefreshTableauDatasourceJob> RefreshTableauDatasourceJobs { get; }
}
