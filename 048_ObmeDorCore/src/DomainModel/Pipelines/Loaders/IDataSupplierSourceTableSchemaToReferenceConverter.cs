/*
 * Converts a data supplier source table schema into its reference state form.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSupplierSourceTableSchemaToReferenceConverter
{
    IDataSupplierReferenceSourceTableSchemaState Convert(DataSupplierSourceTableSchema dataSupplierSourceTableSchema);
}
