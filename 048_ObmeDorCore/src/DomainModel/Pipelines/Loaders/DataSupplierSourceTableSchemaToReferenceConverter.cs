/*
 * Turns a fetched source table schema into reference state. The supplier's data source becomes a
 * reference state through the injected factory, is paired with the supplier's table id, and the
 * schema is passed along unchanged.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class DataSupplierSourceTableSchemaToReferenceConverter(
    IDataSourceReferenceStateFactory referenceProvider
) : IDataSupplierSourceTableSchemaToReferenceConverter
{
    public IDataSupplierReferenceSourceTableSchemaState Convert(
        DataSupplierSourceTableSchema dataSupplierSourceTableSchema)
    {
        return new DataSupplierReferenceSourceTableSchemaState(
            new VirtualDataSupplierReferenceState(
                referenceProvider.CreateReferenceState(
                    dataSupplierSourceTableSchema.DataSupplier.DataSource),
                dataSupplierSourceTableSchema.DataSupplier.TableId),
            dataSupplierSourceTableSchema.SourceTableSchema);
    }
}
