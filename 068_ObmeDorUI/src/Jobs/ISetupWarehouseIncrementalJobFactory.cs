/*
 * Internal factory that creates the incremental warehouse setup job for a list of pipelines of any
 * loader type.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Jobs;

namespace ObmeDor.UI.Jobs
{
    internal interface ISetupWarehouseIncrementalJobFactory
    {
        ISetupWarehouseIncrementalJob CreateJob(IReadOnlyList<IPipeline> pipelines);
    }
}
