/*
 * Declares generating a union QSelect for a data-source table loader from its preview context,
 * several per-table preview source results and a processed-data flag.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IPreviewUnionQueryGenerator
    {
        QSelect GenerateUnionQuery(
            IFromDataSourceTableLoader loader, 
            IPreviewContext previewContext, 
            IEnumerable<DataSourceTablePreviewSourceResult> previewResults,
            bool useProcessedDataIfAvailable);
    }
}
