/*
 * Returns the pipelines for a data source id and virtual table, and the configured data source for
 * an id. That data source is nullable.
 */
using System.Collections.Generic;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.Relational
{
    public interface IFromDataSourcePipelineLookup
    {
        IEnumerable<IPipeline> GetPipelinesFromTable(DomainObjectId dataSourceId, VirtualTableId table);
        IConfiguredDataSource? GetDataSource(DomainObjectId dataSourceId);
    }
}
