/*
 * Declares a yes/no decision on OAuth from capabilities, setting values, a stored file stream
 * provider and whether a gateway exists.
 */
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata;

public interface IIsOAuthEnabledJudge{
    bool OAuthEnabled(IDataSourceCapabilities capabilities, IDataSourceSettingCollection settings, IStoredFileStreamProvider storedFile, bool hasGateway);
}
