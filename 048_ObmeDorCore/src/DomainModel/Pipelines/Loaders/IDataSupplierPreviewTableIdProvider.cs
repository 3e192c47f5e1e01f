/*
 * Gives the preview staging table id for a data supplier within a pipeline.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSupplierPreviewTableIdProvider
{
    DataSupplierSourcePreviewTableId GetPreviewStagingTableId(
        IDataSupplier dataSupplier,
        IPipeline pipeline
        );
}
