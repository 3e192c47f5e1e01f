/*
 * Declares adding a data source column or a source table column to a pipeline.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IDataSupplierColumnsAdder
{
    void AddDataSourceColumn(IPipeline pipeline);
    void AddSourceTableColumn(IPipeline pipeline);
}
