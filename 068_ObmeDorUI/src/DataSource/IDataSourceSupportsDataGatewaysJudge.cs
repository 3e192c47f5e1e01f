/*
 * Declares a synchronous bool decision made from data source metadata, its settings and a stored
 * file stream provider.
 */
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceSupportsDataGatewaysJudge
{
    bool SupportsDataGateways(IDataSourceMetadataModel metadata, IDataSourceSettingCollection settings, IStoredFileStreamProvider storedFile);
}
