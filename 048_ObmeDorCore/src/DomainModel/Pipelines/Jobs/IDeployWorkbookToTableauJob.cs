/*
 * A per-workbook deploy job that exposes its workbook name and an optional set of deployment
 * errors.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public interface IDeployWorkbookToTableauJob : IJob
{
    string WorkbookName { get; }

    Maybe<IEnumerable<DeployWorkbookError>> WorkbookErrors { get; }
}
