/*
 * A Tableau deploy job made up of per-data-source and per-workbook deploy jobs that callers can
 * inspect.
 */
using System.Collections.Generic;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public interface IDeployToTableauJob : IJob
{
    IReadOnlyList<IDeployDatasourceToTableauJob> DeployDatasourceToTableauJobs { get; }
    IReadOnlyList<IDeployWorkbookToTableauJob> DeployWorkbookToTableauJobs { get; }
}
