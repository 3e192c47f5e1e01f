/*
 * Reads a date settings loader pipeline's data as a streamed table.
 */
using ObmeDor.Core.Date;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDateSettingsDataProvider
{
    /// <summary>
    /// Takes a warehouse timestamp but no logger or cancellation token.
    /// </summary>
    IStreamDataTable ReadData(IPipeline<IFromDateSettingsLoader> pipeline, WarehouseTimeStamp timestamp);
}
