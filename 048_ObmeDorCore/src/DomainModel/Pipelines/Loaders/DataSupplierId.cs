#nullable enable
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Identifies which data supplier of a pipeline a staging table holds: the data source and the
/// source and virtual table (encoded ids). A query loader has only its data source; date settings
/// and data entry loaders have none (NullDataSupplier). Stored as the key columns of the published
/// staging tables, with an empty string for a missing part.
/// </summary>
public record DataSupplierId(DomainObjectId? DataSourceId, string? SourceTableId, string? VirtualTableId)
{
    public static DataSupplierId NullDataSupplier { get; } = new(null, null, null);

    public static DataSupplierId FromDataSupplier(IDataSupplier dataSupplier) =>
        new(dataSupplier.DataSource.Id, dataSupplier.SourceTable?.EncodedId, dataSupplier.VirtualTable?.EncodedId);

    public static DataSupplierId FromDataSourceQueryLoader(IFromDataSourceQueryLoader loader) =>
        new(loader.DataSource.Id, null, null);
}
