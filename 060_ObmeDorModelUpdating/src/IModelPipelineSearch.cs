/*
 * Declares a search that takes a configured data source and a virtual table id and returns the
 * matching existing pipelines as a sequence.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.ModelUpdating
{
    public interface IModelPipelineSearch
    {
        IEnumerable<IPipeline> FindExistingPipelines(IConfiguredDataSource dataSource, VirtualTableId tableId);
    }
}
