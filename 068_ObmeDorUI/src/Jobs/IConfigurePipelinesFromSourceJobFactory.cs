/*
 * Internal factory that creates the configure-from-source job for a list of pipelines loaded from
 * data-source tables.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Jobs;

namespace ObmeDor.UI.Jobs
{
    internal interface IConfigurePipelinesFromSourceJobFactory
    {
        IConfigurePipelinesFromSourceJob CreateJob(IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> pipelines);
    }
}
