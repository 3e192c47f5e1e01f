/*
 * Declares adding the data source column or the source table column to a pipeline's keys.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IDataSupplierKeyColumnsUpdater
{
    void AddDataSourceColumnToKeys(IPipeline pipeline);
    void AddSourceTableColumnToKeys(IPipeline pipeline);
}
