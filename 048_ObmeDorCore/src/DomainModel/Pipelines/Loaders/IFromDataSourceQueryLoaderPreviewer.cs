/*
 * Declares a single synchronous preview call for query-based source loaders.
 */
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Source;
using System.Threading;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataSourceQueryLoaderPreviewer
{
    /// <summary>
    /// Returns preview data together with its source columns, sized by previewSize.
    /// </summary>
    DataTableWithSourceColumns Preview(
        IPipeline<IFromDataSourceQueryLoader> pipeline,
        SourcePreviewSize previewSize,
        CancellationToken cancellationToken);
}
