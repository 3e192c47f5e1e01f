/*
 * Internal factory that creates the job updating data supplier columns for a list of pipelines
 * loaded from data-source tables.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Jobs;

namespace ObmeDor.UI.Jobs
{
    internal interface IUpdateDataSupplierColumnsJobFactory
    {
        IUpdateDataSupplierColumnsJob CreateJob(IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> pipelines);
    }
}
