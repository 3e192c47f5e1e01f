/*
 * Internal factory that creates the job adding truncated date columns across a given list of
 * pipelines loaded from data-source tables.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Jobs;

namespace ObmeDor.UI.Jobs
{
    internal interface IAddAllTruncatedDateColumnsJobFactory
    {
        IAddAllTruncatedDateColumnsJob CreateJob(IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> pipelines);
    }
}
