/*
 * Internal factory that builds the configure-from-data job over the given list of pipelines loaded
 * from data-source tables.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Jobs;

namespace ObmeDor.UI.Jobs
{
    internal interface IConfigurePipelinesFromDataJobFactory
    {
        IConfigurePipelinesFromDataJob CreateJob(
            IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> addedPipeline);
    }
}
