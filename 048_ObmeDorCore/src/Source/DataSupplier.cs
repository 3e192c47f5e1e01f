/*
 * Records where a pipeline's data comes from: a configured data source, a source table id and a
 * virtual table id. It can convert itself into a virtual supplier that carries only the data
 * source and the virtual table.
 */
using Pelvazo.DataSource.Api.Common.Schema;


using ObmeDor.Core.DomainModel.Pipelines.Loaders;
namespace ObmeDor.Core.Source
{
    public class DataSupplier : IDataSupplier
    {
        public DataSupplier(IConfiguredDataSource dataSource, SourceTableId sourceTable, VirtualTableId virtualTable)
        {
            this.DataSource = dataSource;
            this.VirtualTable = virtualTable;
            this.SourceTable = sourceTable;
        }
        public IConfiguredDataSource DataSource { get; }
        public VirtualTableId VirtualTable { get; }
        public SourceTableId SourceTable { get; }
    }

    public static class DataSupplierExtensions
    {
        public static IVirtualDataSupplier ToVirtualDataSupplier(this IDataSupplier dataSupplier)
        {
            // The source table id is not carried into the virtual supplier.
            return new VirtualDataSupplier(dataSupplier.DataSource, dataSupplier.VirtualTable);
        }
    }
}
