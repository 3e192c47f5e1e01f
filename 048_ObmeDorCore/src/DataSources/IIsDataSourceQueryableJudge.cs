/*
 * Decides whether a data source is queryable from four inputs and returns one boolean. The inputs
 * are its capabilities, its settings collection, a stored-file stream provider, and whether a
 * gateway is present.
 */
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DataSources
{
    public interface IIsDataSourceQueryableJudge
    {
        bool IsDataSourceQueryable(IDataSourceCapabilities capabilities,
                                   IDataSourceSettingCollection settings,
                                   IStoredFileStreamProvider storedFile,
                                   bool hasGateway);
    }
}
