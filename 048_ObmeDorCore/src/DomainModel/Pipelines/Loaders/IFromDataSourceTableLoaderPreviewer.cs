/*
 * Asynchronously previews one named table of a data source for a table loader pipeline.
 */
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.Source;
using Pelvazo.DataSource.Api.Common.Schema;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataSourceTableLoaderPreviewer
{
    /// <summary>
    /// The table is given by a data source reference and a VirtualTableId, so any table of that
    /// source can be requested. previewSize bounds the result.
    /// </summary>
    Task<DataTableWithSourceColumns> Preview(
        SourcePreviewSize previewSize, 
        IPipeline<IFromDataSourceTableLoader> pipeline,
        IDataSourceReference dataSourceReference,
        VirtualTableId tableId,
        CancellationToken cancellationToken);
}
