/*
 * Gives the staging table id for a data supplier within a pipeline.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSupplierStagingTableIdProvider
{
    DataSupplierStagingTableId GetStagingTableId(
        IDataSupplier dataSupplier,
        IPipeline pipeline
        );
}
